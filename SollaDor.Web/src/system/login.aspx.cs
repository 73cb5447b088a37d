/*
 * Admin login page using the "SnsAdminToken" cookie. With r=out, it clears the cookie's values and
 * sends the user back to this login page. On a first load with any "a" value, it sends an
 * already-expired cookie so the browser drops it, then moves the whole window to index.aspx. The
 * image button checks the fields in a fixed order, then the captcha held in Session["CheckCode"],
 * then the credentials. Each failed check puts one message in LblError.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.Manage;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.system
{
    public class login : BasePage
    {
        protected HtmlForm form1;
        protected TextBox TxtName;
        protected TextBox TxtPass;
        protected TextBox TxtVerify;
        protected ImageButton IBtnLogin;
        protected Label LblError;

        protected void Page_Load(object sender, EventArgs e)
        {
            string r = Request.QueryString["r"];
            if (r == "out")
            {
                // The cookie is read from the request and written back with no values, which
                // empties it without changing its expiry.
                HttpCookie c = this.Context.Request.Cookies["SnsAdminToken"];
                if (c != null)
                {
                    c.Values.Clear();
                    Response.SetCookie(c);
                }
                Response.Redirect(rooDir + "/system/login.aspx");
            }
            else
            {
                if (!IsPostBack)
                {
                    if (!string.IsNullOrEmpty(Request.QueryString["a"]))
                    {
                        HttpCookie c = new HttpCookie("SnsAdminToken");
                        if (c != null)
                        {
                            // An expiry date in the past makes the browser delete the cookie.
                            c.Expires = DateTime.Now.AddDays(-1);
                            Response.Cookies.Add(c);
                        }
                        // top.location replaces the whole window, which matters when this page has
                        // been loaded inside a frame.
                        Response.Write("<script>top.location.href='index.aspx';</script>");
                    }
                }
            }
        }

        protected void IBtnLogin_Click(object sender, ImageClickEventArgs e)
        {
            string _UserName = TxtName.Text;
            string _Password = TxtPass.Text;
            string _VerifyCode = TxtVerify.Text;
            if (_UserName.Trim() == string.Empty || _Password.Trim() == string.Empty)
            {
                LblError.Text = "请输入用户名和密码";
            }
            else if (_VerifyCode.Trim() == string.Empty)
            {
                LblError.Text = "请输入验证码";
            }
            else if (Session["CheckCode"] == null)
            {
                LblError.Text = "验证码超时,请重新刷新本页面";
            }
            else if (Session["CheckCode"].ToString().ToLower() != _VerifyCode.ToLower())
            {
                LblError.Text = "验证码输入错误";
            }
            else
            {
                // The code is removed once it matches, so a later login attempt needs a new
                // captcha before it can reach the credential check.
                Session.Remove("CheckCode");
                Manager _Manager = new Manager();
                // Only the MD5 form of the password is sent to Manager.Login and then stored in
                // the cookie.
                string passwordMD5 = Input.MD5(_Password, false);
                int _uid;
                string _pwd;
                // Any state without a case here leaves LblError unchanged and the login page is
                // shown again.
                switch (_Manager.Login(_UserName, passwordMD5, out _uid, out _pwd))
                {
                    case EnumLoginState.passwordError: //密码错误
                        LblError.Text = "用户名不存在或者密码错误";
                        break;
                    case EnumLoginState.LockUser: //被锁定用户
                        LblError.Text = "对不起，您的帐号已经被系统锁定";
                        break;
                    case EnumLoginState.Success: //登录成功
                        // Writes the admin cookie from the user ID and the two password values
                        // before moving on to index.aspx.
                        ManagePage.SetCookie(_uid, _pwd, passwordMD5);
                        Response.Redirect("index.aspx");
                        break;
                }
            }
        }
    }
}
