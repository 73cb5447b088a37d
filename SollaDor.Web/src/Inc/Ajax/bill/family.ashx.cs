/*
 * Manages a signed-in user's bill families. The "a" query parameter chooses between adding a
 * family name, renaming one by fid, or, for any other value, filling the float_bill_familyID
 * drop-down from the user's rows. The add and edit branches answer with short text and end the
 * response, so only the list branch goes on to render the page. All three paths use the same Bill
 * instance and the current UserID.
 */
using System;
using System.Web;
using System.Web.SessionState;
using SollaDor.UI.Handle;

using System.Data;
using System.Data.SqlClient;
using SollaDor.UI.Page;
using SollaDor.Home;

namespace SollaDor.Web.inc.Ajax.bill
{
    public class family : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.DropDownList float_bill_familyID;
        Bill bll = new Bill();
        protected string root = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            root = rooDir;
            if (Request.QueryString["a"] == "add")
            {
                // An empty or missing name answers "error" without calling the data layer.
                string c = Request.QueryString["cna"];
                if (string.IsNullOrEmpty(c))
                {
                    Response.Write("error");
                    Response.End();
                }
                else
                {
                    if (bll.addbillfamily(UserID, c) > 0)
                    {
                        Response.Write("succ");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("error");
                        Response.End();
                    }
                }
            }
            else if (Request.QueryString["a"] == "edit")
            {
                string c = Request.QueryString["cna"];
                if (string.IsNullOrEmpty(c))
                {
                    Response.Write("名称不能为空！");
                    Response.End();
                }
                else
                {
                    // fid goes through Convert.ToInt32, so a missing value becomes 0. A result of
                    // zero affected rows is reported as record not found.
                    if ((bll.EditbillFamily(UserID, c, Convert.ToInt32(Request.QueryString["fid"]))) > 0)
                    {
                        Response.Write("succ");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("找不到记录!");
                        Response.End();
                    }
                }
            }
            else
            {
                // Passing "0" preselects only an item whose ID string is exactly "0", if one
                // exists.
                GetFamilyList("0");
            }
        }
        /// <summary>
        /// Each reader row becomes one list item with ID as value and fName as text, and the item
        /// whose ID string equals the given ID is marked selected.
        /// </summary>
        public void GetFamilyList(string ID)
        {
            IDataReader dr = bll.GetFamilyList(UserID);
            while (dr.Read())
            {
                System.Web.UI.WebControls.ListItem myitem = new System.Web.UI.WebControls.ListItem();
                string tmpch = "";
                myitem.Value = dr["ID"].ToString();
                myitem.Text = tmpch + dr["fName"].ToString();
                if (ID == dr["ID"].ToString())
                {
                    myitem.Selected = true;
                }
                float_bill_familyID.Items.Add(myitem);
            }
            // The reader is closed only after the loop has read every row.
            dr.Close();
        }
    }
}
