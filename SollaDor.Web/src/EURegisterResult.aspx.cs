/*
 * Builds the confirmation shown after registration. It takes the email address from the query
 * string and writes it HTML-encoded into the message. A button opens the login page of that
 * address's mail provider. The message also names the configured address that users can write to
 * if the verification mail never arrives. The whole block is assigned to ResultDiv in one step.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.UI;
using SollaDor.UI.Page;

namespace SollaDor.Web
{
    public class EURegisterResult : BasePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl ResultDiv;

        protected void Page_Load(object sender, EventArgs e)
        {
            string _email = Request.QueryString["email"];

            string _content = string.Empty;
            _content += "<h3>\r\n验证你的 Email 地址</h3>\r\n";
            _content += "<p>\r\n";
            _content += "谢谢你的注册！我们给你发送了一封验证邮件到 <strong>";
            _content += HttpUtility.HtmlEncode(_email);
            _content += "</strong>，请查收该邮件完成注册。</p>\r\n";            
            _content += "<p style=\"font-size: 14px;\">";
            // The mailbox URL is escaped by Input.JsAttr because it sits inside a single-quoted
            // JavaScript string inside a double-quoted onclick attribute.
            _content += "<button class=\"f-button\" onclick=\"window.open('" + Input.JsAttr(SollaDor.Config.EmailConfig.GetEmailLoginUrl(_email)) + "')\">";
            _content += " 点击这里登录你的邮箱</button></p>\r\n";
            
            // The contact address comes from the configuration value "isEmailReturn" and is
            // inserted as it is, without encoding.
            _content += "<p style=\"color: #800;\">如果你长时间没有收到验证邮件，请看看是否在垃圾箱里</p><p style=\"margin-top:8px;\">如果确实没有收到验证邮件。请用你的注册邮箱给 " + Public.GetXMLValue("isEmailReturn") + " 发一封标题为“验证”的邮件，管理员将协助你激活帐号。</p>\r\n";
            _content += "\r\n";
            ResultDiv.InnerHtml = _content;
        }
    }
}
