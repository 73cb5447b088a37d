/*
 * Lets a user ask for an account activation email. On first load the email box is filled from the
 * email query value, or, when only r is given, from the email of the user whose numeric ID is in
 * r. The button then checks that the address is present and registered, calls us.EmailActive, and
 * turns its result code into a success or error message in LtrMsg.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Page;
using SollaDor.Config;

namespace SollaDor.Web
{
    public partial class EmailActive : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.WebControls.Literal LtrMsg;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox Email;
        protected System.Web.UI.WebControls.Button Button1;

        /// <summary>
        /// Page_Load and Button1_Click both use this instance for the user lookups and the
        /// activation call.
        /// </summary>
        User us = new User();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Button1.Attributes.Add("onclick","return checkfrm();");
                // r is looked up only when email is missing and r is present, and r must parse as
                // an integer or Convert.ToInt32 throws. In every other case, including when both
                // are absent, the box gets the raw email value, which may be null.
                if (string.IsNullOrEmpty(Request.QueryString["email"]) && !string.IsNullOrEmpty(Request.QueryString["r"]))
                {
                    //如果没有传递邮箱账号并且传递了userid
                    UserInfo info=new UserInfo();
                    info = us.GetUserInfo(Convert.ToInt32(Request.QueryString["r"]));
                    Email.Text = info.Email;
                }
                else
                {
                    Email.Text = Request.QueryString["email"];
                }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                string email = Email.Text;
                if (string.IsNullOrEmpty(email))
                {
                    LtrMsg.Text = "<div class=\"msg-error\">电子邮件不能为空！</div>";
                    return;
                }
                //验证邮箱账号是否存在
                if (!us.IsExist(email))
                {
                    LtrMsg.Text = "<div class=\"msg-error\">电子邮件不存在！</div>";
                    return;
                }
                UserInfo info = new UserInfo();
                info.Email = email;
                // The code shows 0 as sent and 2 as already active; any other value is shown as a
                // failure to send.
                int result = us.EmailActive(email,info);
                if (result == 0)
                {
                    // The link target comes from EmailConfig.GetEmailLoginUrl for the entered
                    // address and opens in a new window.
                    LtrMsg.Text =
                        "<div class=\"msg-succ\">一封邮件已经发送到您的电子邮件：" + email +
                        "，请去查收。<a href=\"" + EmailConfig.GetEmailLoginUrl(email) +
                        "\" target=\"_blank\">点这里登录您的邮箱</a></div>";
                    return;
                }
                else if (result == 2)
                {
                    LtrMsg.Text = "<div class=\"msg-error\">此帐号为激活状态，无需激活！</div>";
                    return;
                }
                else
                {
                    LtrMsg.Text = "<div class=\"msg-error\">发送激活电子邮件失败！请与系统管理员联系。</div>";
                    return;
                }
            }
        }
    }
}
