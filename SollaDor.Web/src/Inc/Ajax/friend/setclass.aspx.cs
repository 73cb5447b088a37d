/*
 * Handles friend-category AJAX calls for the current user. With action=update it moves a friend
 * into a category and writes "1" when the update affects a row. Any other action builds a select
 * list of the user's categories and places it in SetclassDiv.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Enum;
using SollaDor.UI.Page;

namespace SollaDor.Web.inc.Ajax.friend
{
    public class setclass : UserPage 
    {
        protected HtmlForm form1;
        protected HtmlGenericControl SetclassDiv;

        /// <summary>
        /// Shared by both branches.
        /// </summary>
        private Friend frd = new Friend();
        /// <summary>
        /// Page_Load事件加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            string action = Request.QueryString["action"];
            if (action == "update")
            {
                // A missing cid or fid converts to 0. If the result is not positive, no "1" is
                // written and the page carries on rendering.
                if (frd.SetFriendClassID(UserID, Convert.ToInt32(Request.QueryString["cid"]), Convert.ToInt32(Request.QueryString["fid"])) > 0)
                {
                    Response.Write("1");
                    Response.End();
                }
            }
            else
            {
                //构造分类下拉框
                string strDropList = "选择分类：<select id=\"getSetProClassID\">";
                // Value 0 stands for friends with no category.
                strDropList += "<option value=\"0\">未分类</option>";
                IDataReader dtclass = frd.GetFriendClass(this.UserID);
                while (dtclass.Read())
                {
                    // Category names are HTML-encoded, and IDs are written as they are.
                    strDropList += "<option value=\"" + dtclass["ID"].ToString() + "\">" + HttpUtility.HtmlEncode(dtclass["CName"].ToString()) + "</option>";
                }
                strDropList += "</select>";
                // The reader is closed once every row has been read.
                dtclass.Close();

                this.SetclassDiv.InnerHtml=strDropList;
            }

        }
    }
}
