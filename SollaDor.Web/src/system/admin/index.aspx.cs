/*
 * Lets a logged-in administrator change their own password. BtnSave_Click acts only when the page
 * validators pass. It hands the current UserID and the old and new passwords to
 * Manager.ChangePasswrod and maps the returned code to a message page.
 */
using System;
using SollaDor.Common;
using SollaDor.UI.Control;
using SollaDor.Config;
using SollaDor.UI.Page;
using SollaDor.Model;
using SollaDor.Manage;

namespace SollaDor.Web.system.admin
{
    public partial class index : ManagePage
    {

        protected string sort = "admin";
        protected void Page_Load(object sender, EventArgs e)
        {
        }


        protected void BtnSave_Click(object sender, EventArgs e)
        {
            if (this.Page.IsValid)
            {
                string npwd = TxtPassword.Text, opwd = TxtOldPass.Text;
                Manager me = new Manager();
                // Codes are 0 for success, 1 for an unknown administrator id and 2 for a wrong old
                // password; anything else is reported as an unexpected error. Every outcome
                // returns to index.aspx.
                switch (me.ChangePasswrod(UserID, opwd, npwd))
                {  
                    case 0: PageRight( "密码修改成功", "index.aspx"); break;
                    case 1: PageError( "该管理员ID不存在", "index.aspx"); break;
                    case 2: PageError( "旧密码错误", "index.aspx"); break;
                    default: PageError( "修改密码时发生意外错误", "index.aspx"); break;
                }
            }
        }
    }
}
