/*
 * A base page for the admin area that checks an encrypted admin cookie on every load and builds
 * the admin menu. SetCookie writes the token as the DES-encrypted id, password and client IP,
 * joined by a configured separator. CheckAdminAuthority splits the token back apart, requires the
 * same IP and asks Manager to verify the id and password. On success the cookie is appended to the
 * response again; otherwise CheckResultShow receives the failure state and a login URL.
 */
using System;
using System.Web;
using SollaDor.Manage;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Model;
namespace SollaDor.UI.Page
{
    /// <summary>
    /// ManagePage 的摘要说明。
    /// </summary>
    public class ManagePage : BasePage
    {
        /// <summary>
        /// This is used only when the cookie or its token is missing; the later failure path builds
        /// its own URL prefixed with rooDir.
        /// </summary>
        private string loginUrl = "/system/login.aspx";
        private string _Authority_Code = string.Empty;

        public ManagePage()
        {
            this.Load += new EventHandler(ManagePage_Load);
        }

        /// <summary>
        /// 系统菜单
        /// </summary>
        /// <returns></returns>
        protected string GetSystemMenu(string sort)
        {
            // Each item is one li element ending in CRLF, with links rooted at rooDir; for
            // example, a rooDir of "/app" gives "/app/system/blog".
            string menu = string.Empty;
            menu += "<li><a href=\"http://www.social-vendor.example\" target=\"_blank\" title=\"访问社交软件官方站\"><img border=\"0\" src=\"" + rooDir + "/system/images/skin/logo.gif\" /></a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/album\">相册</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/mood\">心情</a></li>\r\n"; //心情
            menu += "<li><a href=\"" + rooDir + "/system/blog\">日志</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/news\">热文</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/group\">群组</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/gift\">礼物</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/movie\">电影</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/sys/gbook.aspx\">留言</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/user\">会员</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/ask\">问答</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/app\">应用</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/ads\">广告</a></li>\r\n"; //广告
            menu += "<li><a href=\"" + rooDir + "/system/sys\">系统</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/start\">初始化</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/help\">帮助</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/admin\">账户</a></li>\r\n";
            menu += "<li><a href=\"" + rooDir + "/system/login.aspx?r=out\" title=\"退出登录\">注销</a></li>\r\n";
            menu += "<li style=\"font-weight:normal;font-size:10px;font-family:'lucida grande', tahoma, arial, 'bitstream vera sans', helvetica, sans-serif;\">" + SollaDor.Config.UiConfig.version + "</li>\r\n";

            return menu;
        }

        protected void CheckAdminAuthority()
        {
            // The cookie is kept on the page so the same object can be appended to the response
            // after a successful check.
            this.SNSToKenCookie = this.Context.Request.Cookies["SnsAdminToken"];
            if (SNSToKenCookie == null || SNSToKenCookie["token"] == null)
                this.CheckResultShow(EnumLoginState.LoginError, loginUrl);

            string token = SNSToKenCookie["token"];
            UserName = Input.URLDecode(SNSToKenCookie["username"]);
            // The plain text is the id, password and IP written by SetCookie with the same key and
            // IV.
            string UserData = DES.Decrypt(token, SecretConfig.AdminKey, SecretConfig.AdminIV);
            string[] tokenArray = UserData.Split(SecretConfig.AdminSeparator);
            EnumLoginState loginState = EnumLoginState.LoginError;

            if (tokenArray.Length == 3)
            {
                UserID = int.Parse(tokenArray[0]);
                string pwd = tokenArray[1];
                string bindIP = tokenArray[2];

                // The token is bound to the IP that logged in, so a request from another address
                // fails even with a valid password.
                if (bindIP != Public.GetClientIP())
                {
                    loginState = EnumLoginState.LoginError;
                }
                else
                {
                    Manager u = new Manager();
                    loginState = u.CheckLogin(UserID, pwd);
                }

            }
            // Appending the cookie again sends it back on every successful admin request.
            if (loginState == EnumLoginState.LoginOK)
            {
                //后台其他页面请求失败会强制用户退出
                this.Context.Response.AppendCookie(SNSToKenCookie);
            }
            else
            {                
                // The state passed on is LoginError for a bad token shape or IP mismatch, or else
                // the result from Manager.
                CheckResultShow(loginState, rooDir + "/system/login.aspx");
            }
        }

        /// <summary>
        /// 记录后台登录状态
        /// </summary>
        public static void SetCookie(int adminId, string trueName, string Password)
        {
            HttpCookie myHttpCookie = new HttpCookie("SnsAdminToken");
            // The parts are in the order CheckAdminAuthority expects: the id first so it parses as
            // an int, then the password, then the client IP.
            string userData = adminId.ToString() + SecretConfig.AdminSeparator + Password + SecretConfig.AdminSeparator + Public.GetClientIP();
            myHttpCookie["token"] = DES.Encrypt(userData, SecretConfig.AdminKey, SecretConfig.AdminIV);
            myHttpCookie["username"] = Input.URLEncode(trueName);

            // No Expires is set, so browsers keep this as a session cookie.
            HttpContext.Current.Response.AppendCookie(myHttpCookie);
        }

        private void ManagePage_Load(object sender, EventArgs e)
        {
            CheckAdminAuthority();
        }

        protected override void Logout()
        {
            base.Logout();
            // The response ends after the base logout, so nothing more of the page is sent.
            this.Context.Response.End();
        }

        protected string Authority_Code
        {
            set
            {
                _Authority_Code = value;
            }
        }

    }
}
