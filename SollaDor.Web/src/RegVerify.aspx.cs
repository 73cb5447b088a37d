/*
 * Confirms a new account from a link whose query string carries r (the code) and e (the email).
 * RegisterConfirm's result code picks the branch. On success it also returns the user id, name and
 * sex that UserPage.SetCookie uses to sign the user in before redirecting. Every error branch
 * writes a message into LtrTitle instead. The work runs only when the page is first requested, not
 * on postbacks.
 */
using System;
using SollaDor.UI.Page;
using SollaDor.Home;
using SollaDor.Model;

namespace SollaDor.Web
{
    public class RegVerify : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.WebControls.Literal LtrTitle;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string code = Request.QueryString["r"];
                string email = Request.QueryString["e"];
                // A missing or empty code or email stops here, and RegisterConfirm is never
                // called.
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(code))
                {
                    LtrTitle.Text = "<div class=\"msg-error\">错误的参数。</div>";
                }
                else
                {
                    int userid;
                    string username;
                    string sex;
                    User o = new User();
                    // The cases handle 0 and -1 to -3; there is no default case, so any other
                    // result leaves LtrTitle unchanged and the page renders without a message.
                    switch (o.RegisterConfirm(code, email, out userid, out username, out sex))
                    {
                        case 0:
                            UserPage.SetCookie(userid, username, sex, string.Empty, false);
                            UserInfo p = new UserInfo();
                            p = o.GetUserInfo(userid);
                            int times = p.LoginTimes;
                            // A user with no recorded logins and no head image path is treated as
                            // first-time: GetInvReg runs, 100 goes to updateinte, and the user is
                            // sent to the profile editor with f=1. Otherwise 200 is passed and the
                            // user goes to the home page.
                            if (times < 1 && string.IsNullOrEmpty(base.GetHeadPath(userid)))
                            {
                                o.GetInvReg(userid);
                                o.updateinte(userid, 100, 0, 0, "注册会员");
                              
                                  Response.Redirect(rooDir+"/home/space/edit.aspx?f=1");
                                
                            }
                            else
                            {
                                o.updateinte(userid, 200, 0, 0, "验证邮件");
                                Response.Redirect(rooDir + "/home");
                            }
                            break;
                        case -1:
                            LtrTitle.Text = "<div class=\"msg-error\">验证码或者电子邮件不正确。</div>";
                            break;
                        case -2:
                            LtrTitle.Text = "<div class=\"msg-error\">该用户已通过验证。无需验证！</div>";
                            break;
                        case -3:
                            LtrTitle.Text = "<div class=\"msg-error\">数据修改失败。</div>";
                            break;
                    }
                }
            }
        }
    }
}
