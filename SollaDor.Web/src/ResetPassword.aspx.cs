/*
 * Sets a new password from a mailed reset link: the code and email must match a reset record or
 * the page errors out to getPassword.aspx, and a submit with a non-empty password resets it, sets
 * the login cookie and goes to /home/.
 */
using System;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.UI.Page;

namespace SollaDor.Web
{
    /// <summary>
    /// New password from the link that getPassword.aspx mails (r = code, e = email); then logged in.
    /// </summary>
    public class ResetPassword : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected string code, email, errmsg = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            code = Request["r"];
            email = Request["e"];
            User u = new User();
            // The link is checked on every request, the submit included.
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(email) || !u.getRestPwdRecord(code, email))
            {
                PageError("找回密码的链接无效或已经用过", rooDir + "/getPassword.aspx", true);
            }
            if (Request.Form["HidAction"] == "Submit")
            {
                string password = Request.Form["TxtPassword"];
                if (string.IsNullOrEmpty(password))
                {
                    // An empty password only sets errmsg, and the form is shown again.
                    errmsg = "请填写新密码";
                }
                else
                {
                    int userId;
                    string userName, portrait;
                    u.ResetPwd(email, password, code, out userId, out userName, out portrait);
                    // The cookie takes the MD5 of the new password together with the ID, name and
                    // portrait that ResetPwd gives back.
                    UserPage.SetCookie(userId, userName, Input.MD5(password, false), portrait, false);
                    Response.Redirect(rooDir + "/home/");
                }
            }
            // Reached on the first view and after an empty submit; a good submit has already
            // redirected.
            DataBind();
        }
    }
}
