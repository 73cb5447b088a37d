/*
 * A base page for the member site that checks a passport cookie on load, enforces the visited
 * user's privacy setting and records the visitor as online on unload. CheckLogin decrypts the
 * token written by SetCookie, requires the same client IP and verifies the id and password with
 * User. It also sends users without a head photo to the profile edit page. Derived pages that set
 * VisitedUserID and Enum_Privacy_Type before the load handler runs get the privacy check.
 */
using System;
using System.Web;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.Config;
namespace SollaDor.UI.Page
{
    /// <summary>
    /// 功能：前台页面母版
    /// </summary>
    public class UserPage : BasePage
    {

        protected EnumPrivacyType Enum_Privacy_Type;
        protected override void Logout()
        {
            base.Logout();
            this.Context.Response.End();
        }
        private static string loginUrl = "/";
        private bool _UserCertificate = true; //是否用户验证

        public UserPage()
        {
            this.Load += new EventHandler(UserPage_Load);
            this.Unload += new EventHandler(UserPage_Unload);
        }

        protected int VisitedUserID = 0;
        private void UserPage_Load(object sender, EventArgs e)
        {
            CheckLogin();

            // Zero means no particular user's content is being viewed, so the privacy check is
            // skipped.
            if (VisitedUserID != 0)
            {
                
                // The logged-in UserID is checked against the visited user under the page's
                // privacy type; a refusal reports the error with the current raw URL.
                if (!PrivacyAvailable(Enum_Privacy_Type, UserID, VisitedUserID))
                {
                    PageError("当前用户隐私设置不允许您查看", Request.RawUrl);
                }

            }
        }

        //记录在线用户（页面输出之后）
        private void UserPage_Unload(object sender, EventArgs e)
        {
            // Visitors without a positive UserID are not tracked.
            if (UserID <= 0) return;
            SollaDor.Home.OnlineUser online = new SollaDor.Home.OnlineUser();
            OnlineUserInfo info = new OnlineUserInfo();
            info.UserID = UserID;
            info.UserName = UserName;
            info.LastIP = Public.GetClientIP();
            info.LastURL = Request.RawUrl;
            info.LastTime = DateTime.Now;
            // An existing entry for this user and IP is updated, otherwise a new one is added;
            // expired entries are then purged on every tracked request.
            if (online.CheckOnline(UserID, info.LastIP)) online.Update(info); else online.Add(info);
            online.DeleteExpires();
        }

        //前台页面验证
        protected override void CheckLogin()
        {
            this.SNSToKenCookie = this.Context.Request.Cookies["SNSUserPassPort"];
            // An empty token counts as not logged in, just like a missing cookie.
            if (SNSToKenCookie == null || SNSToKenCookie["token"] == null || SNSToKenCookie["token"] == string.Empty)
            {
                this.CheckResultShow(EnumLoginState.NotLogin, loginUrl);
            }

            string token = SNSToKenCookie["token"];
            // The portrait and name come from the cookie's plain fields, not from the encrypted
            // token.
            UserPortrait = SNSToKenCookie["headpic"];
            UserName = Input.URLDecode(SNSToKenCookie["username"]);
            string UserData = DES.Decrypt(token, SecretConfig.UserKey, SecretConfig.UserIV);
            string[] tokenArray = UserData.Split(SecretConfig.UserSeparator);

            EnumLoginState loginState = EnumLoginState.NotLogin;
            int errorTime = 0;

            if (tokenArray.Length == 3)
            {
                UserID = int.Parse(tokenArray[0]);
                string pwd = tokenArray[1];
                string bindIP = tokenArray[2];

                if (bindIP != Public.GetClientIP())
                {
                    loginState = EnumLoginState.NotLogin;
                }
                else
                {
                    SollaDor.Home.User u = new SollaDor.Home.User();
                    // The check fills errorTime, and the head-photo redirect below applies only
                    // while that value is under 2.
                    loginState = u.CheckLogin(UserID, pwd, out errorTime);
                    //判断当前是否是地址编辑页面和头像一次等页面
                    string reqstr = Request.Url.ToString().ToLower();
                    // The edit and head-photo pages are excluded, so the redirect cannot point
                    // back at the page it sends users to.
                    if (reqstr.IndexOf("/home/space/edit.aspx") == -1 &&
                        reqstr.IndexOf("/home/space/edit-link.aspx") == -1 &&
                        reqstr.IndexOf("/home/space/userheadphoto.aspx") == -1 &&
                        reqstr.IndexOf("/home/space/userheadphoto1.aspx") == -1)
                    {
                        // For example, a user with no head photo path and an errorTime of 0 who
                        // visits /home is sent to edit.aspx?f=1.
                        if (errorTime < 2 && string.IsNullOrEmpty(GetHeadPath(UserID)))
                        {
                            Response.Redirect(rooDir + "/home/space/edit.aspx?f=1");
                        }
                    }
                }
            }
            //如果未登录跳转
            if (loginState != EnumLoginState.LoginOK)
            {
                // Any failure, including an IP mismatch or a bad token shape, is handled with
                // rooDir + "/home" as the target.
                this.CheckResultShow(loginState, rooDir + "/home");
            }
        }

        protected bool UserCertificate
        {
            set
            {
                this._UserCertificate = value;
            }
        }

        /// <summary>
        /// 记录主页登录状态
        /// </summary>
        public static void SetCookie(int userId, string userName, string Password, string userPortrait, bool isAlways)
        {
            HttpCookie myHttpCookie = new HttpCookie("SNSUserPassPort");
            // The id, password and IP are in the order that CheckLogin splits back into three
            // parts.
            string userData = userId.ToString() + SecretConfig.UserSeparator + Password + SecretConfig.UserSeparator + Public.GetClientIP();
            myHttpCookie["token"] = DES.Encrypt(userData, SecretConfig.UserKey, SecretConfig.UserIV);
            myHttpCookie["headpic"] = userPortrait;
            myHttpCookie["username"] = Input.URLEncode(userName);

            myHttpCookie.Domain = SollaDor.Config.UiConfig.CookieDomain;
            myHttpCookie.Secure = false;
            // Without isAlways no expiry is set, so the cookie lasts only for the browser session;
            // with it, the cookie lasts one year.
            if (isAlways)
            {
                myHttpCookie.Expires = DateTime.Now.AddYears(1);
            }
            HttpContext.Current.Response.AppendCookie(myHttpCookie);
        }
    }
}
