/*
 * Edits an existing administrator through the shared Manager instance MG. On the first load, a
 * numeric ID query value loads LoginName, TrueName, the stored Password value and AdminID into the
 * form. The password and id go into hidden fields, and the login name is made read-only.
 * BtnSave_Click reads those hidden fields back and calls updateAdmin, then redirects to the list
 * when the result is 1.
 */
using System;
using System.Data;
using SollaDor.Common;
using SollaDor.Manage;
using SollaDor.UI.Page;

namespace SollaDor.Web.system.admin
{
    public class adminEdit : ManagePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlGenericControl giftClass;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox TxtUserName;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox TxtTrueName;
        protected System.Web.UI.WebControls.TextBox TxtPassword;
        protected System.Web.UI.WebControls.CheckBox isLock;
        protected System.Web.UI.WebControls.Button BtnSave;
        protected System.Web.UI.WebControls.HiddenField AdminID;
        protected System.Web.UI.WebControls.HiddenField Password;
        Manager MG  = new Manager();
        protected string sort = "admin";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string ID = Request.QueryString["ID"];
                // A non-integer or missing ID skips loading, which leaves the AdminID hidden field
                // empty for the save handler.
                if (Input.IsInteger(ID))
                {
                  DataTable dt = MG.GetAdminInfo(Convert.ToInt32(ID));
                  if (dt != null && dt.Rows.Count > 0) 
                  {
                      TxtUserName.Text = dt.Rows[0]["LoginName"].ToString();
                      TxtTrueName.Text = dt.Rows[0]["TrueName"].ToString();
                      TxtUserName.ReadOnly = true;
                      // The stored password value is kept in a hidden field so that a save with an
                      // empty password box can send it back unchanged.
                      Password.Value = dt.Rows[0]["Password"].ToString();
                      AdminID.Value = dt.Rows[0]["AdminID"].ToString();
                  }
                  dt.Clear();
                  dt.Dispose();
                }
             }
        }

        protected void BtnSave_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                string UserName = TxtUserName.Text;
                // Convert.ToInt32 of an empty hidden-field value throws, so saving depends on the
                // load step having filled AdminID.
                int iAdminID = Convert.ToInt32(this.AdminID.Value);
                string Password=string.Empty;
                // A typed password is hashed with Input.MD5 before saving; an empty box reuses the
                // previous value from the hidden field.
                if (!string.IsNullOrEmpty(TxtPassword.Text))
                {
                    Password = Input.MD5(TxtPassword.Text, false);
                }
                else
                {
                    Password = this.Password.Value;
                }
                string TrueName = TxtTrueName.Text;
                int AdminID = Convert.ToInt32(this.AdminID.Value);
                // The lock value sent to updateAdmin is 1 when the box is checked and 5 otherwise.
                int isLock = 5;
                if (this.isLock.Checked)
                {
                    isLock = 1;
                }
                // Only a result of exactly 1 counts as success; any other value shows the failure
                // message and links to add.aspx.
                int result=MG.updateAdmin(UserName,Password,TrueName,isLock,iAdminID);
                if (result == 1)
                {
                    //返回列表
                    Response.Redirect("list.aspx");
                }
                else
                {
                    base.PageError("添加失败。", "add.aspx");
                }
            }
        }
    }
}
