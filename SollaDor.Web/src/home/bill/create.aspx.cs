/*
 * Creates or edits one bill entry of the current user. On first load with a=edit and an integer r,
 * the entry is read with GetBillInfo, and its values, class, family member, visibility and type
 * are placed in the form. Otherwise the class and family lists are filled with ID "0" preselected
 * and today's date is shown. bID carries the entry number across the postback, 0 for a new entry,
 * and send_Click passes it with the form values to addBill.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SollaDor.Common;
using SollaDor.Home;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.bill
{
    public partial class create : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl pNames;
        protected System.Web.UI.HtmlControls.HtmlGenericControl FriendBill;
        protected System.Web.UI.HtmlControls.HtmlGenericControl MyBill;
        protected System.Web.UI.HtmlControls.HtmlGenericControl AllBill;
        protected System.Web.UI.HtmlControls.HtmlGenericControl succ_div;
        protected System.Web.UI.HtmlControls.HtmlGenericControl eorror_div;
        protected System.Web.UI.WebControls.DropDownList btype;
        protected System.Web.UI.WebControls.HiddenField bID;
        protected System.Web.UI.WebControls.TextBox bName;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.TextBox bmoney;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.TextBox b_BillTime;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.DropDownList classID;
        protected System.Web.UI.WebControls.DropDownList fid;
        protected System.Web.UI.WebControls.TextBox content;
        protected System.Web.UI.WebControls.DropDownList isPub;
        protected System.Web.UI.WebControls.Button send;
        protected string r = string.Empty;
        Bill bll = new Bill();
        protected void Page_Load(object sender, EventArgs e)
        {
            // GetIsNotEmail is called on every request, postbacks included, before the form is
            // prepared.
            GetIsNotEmail();
            if (!IsPostBack)
            {
                r = Request.QueryString["r"];
                string _action = Request.QueryString["a"];
                if (_action == "edit")
                {
                    // r must be an integer before it is converted; otherwise PageError is called
                    // with the user's bill list address.
                    if (!Input.IsInteger(r))
                    {
                        PageError("错误的参数", rooDir + "/home/bill/?r=my");
                    }
                    // The current UserID is passed with the entry ID. When no row comes back, the
                    // form stays empty and the lists unfilled, yet bID is still set to r.
                    IDataReader dr = bll.GetBillInfo(UserID, Convert.ToInt32(r));
                    if (dr.Read())
                    {
                        bName.Text = dr["bName"].ToString();
                        // The amount goes through double before display, so a stored 12.50, for
                        // example, shows as 12.5.
                        bmoney.Text = Convert.ToDouble(dr["bmoney"].ToString()).ToString();
                        b_BillTime.Text = DateTime.Parse(dr["BillTime"].ToString()).ToString("yyyy-MM-dd");
                        content.Text = dr["content"].ToString();
                        // Both lists are filled here only in edit mode, with the stored ID
                        // preselected.
                        GetClassList(dr["classID"].ToString());
                        GetFamilyList(dr["fid"].ToString());
                        isp = dr["isPub"].ToString();
                        // The stored isPub value, also kept in isp, is matched against each item's
                        // value to select the visibility.
                        for (int i = 0; i < isPub.Items.Count; i++)
                        {
                            if (isPub.Items[i].Value == isp)
                            {
                                isPub.Items[i].Selected = true;
                            }
                        }
                        string _btype = dr["btype"].ToString();
                        for (int i = 0; i < btype.Items.Count; i++)
                        {
                            if (btype.Items[i].Value == _btype)
                            {
                                btype.Items[i].Selected = true;
                            }
                        }
                    }

                    dr.Close();
                    bID.Value = r;
                }
                else
                {
                    // For a new entry, ID "0" is preselected in both lists, which matches an item
                    // only if some row has ID 0.
                    GetClassList("0");
                    GetFamilyList("0");
                    // ToShortDateString follows the server culture, while edit mode uses
                    // yyyy-MM-dd; send_Click checks whichever text arrives with Input.IsDate.
                    b_BillTime.Text = DateTime.Now.ToShortDateString();
                    bID.Value = "0";//写入记账编号
                }
            }
        }
        protected string isp = string.Empty;
        /// <summary>
        /// Appends one item per class row of the current user, with ID as value and className as
        /// text. The row whose ID equals the given string is selected, and items are added after
        /// any already in the list.
        /// </summary>
        public void GetClassList(string ID)
        {
            IDataReader dr = bll.GetClassList(UserID);

            while (dr.Read())
            {
                ListItem item = new ListItem();
                string a = "";
                item.Value = dr["ID"].ToString();
                item.Text = a + dr["className"].ToString();
                if (ID == dr["ID"].ToString())
                {
                    item.Selected = true;
                }
                classID.Items.Add(item);
            }
            dr.Close();
        }
        /// <summary>
        /// Does the same for the user's family rows, using fName as the text and filling fid.
        /// </summary>
        public void GetFamilyList(string ID)
        {
            IDataReader dr = bll.GetFamilyList(UserID);

            while (dr.Read())
            {
                ListItem item = new ListItem();
                string a = "";
                item.Value = dr["ID"].ToString();
                item.Text = a + dr["fName"].ToString();
                if (ID == dr["ID"].ToString())
                {
                    item.Selected = true;
                }
                fid.Items.Add(item);
            }
            dr.Close();
        }

        protected void send_Click(object sender, EventArgs e)
        {

            if (Page.IsValid)
            {
                // bID holds 0 for a new entry or the edited entry's ID, and addBill receives it
                // first.
                int _bID = Convert.ToInt32(bID.Value);
                string _bName = bName.Text;
                // btype and isPub are read with Convert.ToInt16 and widened to int.
                int _btype = Convert.ToInt16(btype.SelectedValue);
                double _b_money = Convert.ToDouble(bmoney.Text);
                // The class comes from the raw posted classID value, not from the control's
                // SelectedValue.
                int _classID = Convert.ToInt32(Request.Form["classID"]);
                int _FID = Convert.ToInt32(fid.SelectedValue);
                string _content = content.Text;
                int _isPub = Convert.ToInt16(isPub.SelectedValue);
                // This value is always replaced below, because an invalid date returns before
                // addBill is reached.
                DateTime _BillTime = System.DateTime.Now;
                if (!Input.IsDate(b_BillTime.Text))
                {
                    succ_div.Visible = false;
                    eorror_div.Visible = true;
                    eorror_div.InnerHtml = "收入或支出时间必须为正确的日期格式！格式为：2008-10-10";
                    return;
                }
                else
                {
                    _BillTime = DateTime.Parse(b_BillTime.Text);
                }
                // A result above zero counts as saved, and PageRight leads to the user's bill
                // list; zero or less shows the error box.
                if (bll.addBill(_bID, UserID, _bName, _btype, _b_money, _BillTime, _classID, _FID, _content, _isPub) > 0)
                {
                    PageRight("保存记账成功！", rooDir + "/home/bill/?r=my");
                }
                else
                {
                    succ_div.Visible = false;
                    eorror_div.Visible = true;
                    eorror_div.InnerHtml = "保存记账发生错误！";
                }
            }
        }
    }
}
