/*
 * Base class for the site's user pages. In Load it stops clients outside the configured IP range
 * and keeps the first line of js/public.js holding the site root. In LoadComplete it appends the
 * site title and shows or hides the message blocks named in the query string. The current user is
 * found by decrypting a cookie and re-checking the login on each call. PageError and PageRight
 * fill shared templates and end the response, and CheckResultShow maps login states onto them.
 * rooDir is only set in Load, so the link-building helpers need Load to have run first.
 */
using System;
using System.Collections.Generic;

using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;
namespace SollaDor.UI.Page
{
    /// <summary>
    /// 客户端用户页面基类
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        /// <summary>
        /// Default page size for paged lists: 20 records per page.
        /// </summary>
        protected const int PAGESZ = 20;//默认一页20条记录
        /// <summary>
        /// 项目根目录
        /// </summary>
        protected string rooDir;

        /// <summary>
        /// Filled in LoadComplete from the "sucmsg" and "errmsg" query values, so they are empty or
        /// null before that event.
        /// </summary>
        protected string SucMsg = String.Empty;
        protected string ErrMsg = String.Empty;
        protected int UserID;
        protected string UserName;
        protected string UserEmail;
        protected HttpCookie SNSToKenCookie;
        protected HttpCookie skinStyle;
        protected string UserPortrait;
        /// <summary>
        /// The raw request path plus query, taken from the current Request on each read.
        /// </summary>
        protected string RawUrl { get { return Request.RawUrl; } }
        /// <summary>
        /// 页面基础构造函数
        /// </summary>
        public BasePage()
            : base()
        {
            // The handlers are wired in the constructor so every derived page runs the IP check
            // and the script update in Load, and the message handling in LoadComplete, without
            // calling them itself.
            this.Load += new EventHandler(BasePage_Load);
            this.LoadComplete += new EventHandler(BasePage_LoadComplete);
        }

        #region 系统事件

        /// <summary>
        /// Load页面
        /// </summary>
        private void BasePage_Load(object sender, EventArgs e)
        {
            // 检查IP段是否合法
            string IP = Common.Public.GetXMLValue("ValidateIP");
            // The allowed range comes from the "ValidateIP" config value. A rejected client gets
            // only the message with its own IP, and the request stops there.
            if (!Common.Public.ValidateIP(IP))
            {
                Response.Write("你所在的IP段(" + Common.Public.GetClientIP() + ")已经被限制！");
                // Response.End stops the request here, so rooDir is not set and public.js is not
                // touched for a blocked client.
                Response.End();
            }



            // Must come before AddRootToJs, which writes this value into the script, and before
            // any helper that builds links from rooDir.
            rooDir = Common.Public.rootDir;
            AddRootToJs();
        }

        /// <summary>
        /// Keeps the first line of js/public.js as "var RootDir='&lt;root&gt;';" so client script
        /// knows the site root. It reads the file on every Load and writes only when that line is
        /// missing or holds a different root.
        /// </summary>
        private void AddRootToJs()
        {
            StreamReader sr = new StreamReader(Server.MapPath("~/js/public.js"));
            string firstLine = String.Empty;
            string content = String.Empty;
            // The first line is read apart from the rest because only that line is checked and
            // possibly replaced; srport keeps everything after it unchanged.
            firstLine = sr.ReadLine();
            string srport = sr.ReadToEnd();
            // ReadLine drops the line break, so it is added back here to rebuild the whole file
            // for the prepend case.
            content = firstLine + "\r\n" + srport;
            sr.Dispose();



            StreamWriter sw;
            // No RootDir line yet: a new first line is written ahead of the full old content.
            if (firstLine.IndexOf("RootDir=") == -1)
            {
                // FileMode.Open writes from the start without truncating. That works here because
                // the new text is the old text with a line in front, so it is longer and covers
                // every old byte.
                sw = new StreamWriter(new FileStream(Server.MapPath("~/js/public.js"), FileMode.Open), Encoding.UTF8);
                sw.WriteLine("var RootDir='" + rooDir + "';");
                sw.Write(content);
                sw.Close();
                sw.Dispose();
            }
            else if (firstLine.IndexOf("RootDir='" + rooDir + "';") == -1)
            {

                // The regex swaps everything from "RootDir=" to the end of the line. Example: with
                // rooDir "/sns", "var RootDir='/old';" becomes "var RootDir='/sns';" and the
                // leading "var " is kept.
                firstLine = System.Text.RegularExpressions.Regex.Replace(firstLine, @"RootDir=(\S*)$", "RootDir='" + rooDir + "';");
                // FileMode.Create truncates the file, since the new first line may be shorter than
                // the old one.
                sw = new StreamWriter(new FileStream(Server.MapPath("~/js/public.js"), FileMode.Create), Encoding.UTF8);
                sw.WriteLine(firstLine);
                sw.Write(srport);
                sw.Close();
                sw.Dispose();
            }
        }

        /// <summary>
        /// 在载入完成后做几件事：
        /// 显示错误信息
        /// 显示成功信息
        /// 变更页面标题
        /// </summary>
        private void BasePage_LoadComplete(object sender, EventArgs e)
        {
            //设置标题
            HtmlGenericControl ptitle = (HtmlGenericControl)this.FindControl("ptitle");
            // Pages without a control named "ptitle" keep their title as is. When found, it must
            // be an HtmlGenericControl or the cast above throws.
            if (ptitle != null)
            {
                // Example: a title "Photos" with PageTitle "MySite" becomes "Photos - MySite".
                ptitle.InnerText = ptitle.InnerText + " - " + Config.UiConfig.PageTitle;
            }

            //成功信息
            SucMsg = Request.QueryString["sucmsg"];
            // Both messages come from the query string, so a page can redirect with ?errmsg=... or
            // ?sucmsg=... to show a message after the redirect.
            ErrMsg = Request.QueryString["errmsg"];

            System.Web.UI.Control abc;
            // The error block is shown only when a control named "errmsg" exists and the query
            // gave a non-empty message. Otherwise an existing control is hidden.
            abc = FindControl("errmsg");
            if (abc != null && !string.IsNullOrEmpty(ErrMsg))
            {
                // The cast goes through object to HtmlGenericControl, so the "errmsg" control must
                // be that type or this throws.
                ptitle = (HtmlGenericControl)(object)abc;
                // The message replaces the content only when the control already has some. A
                // control with empty content is made visible with nothing written into it.
                if (!string.IsNullOrEmpty(ptitle.InnerHtml))
                {
                    ptitle.InnerText = ErrMsg;
                }
                ptitle.Visible = true;
            }
            else
            {
                if (abc != null) abc.Visible = false;
            }
            System.Web.UI.Control abccc;
            // Same rule as the error block, for the control named "sucmsg" and the "sucmsg" query
            // value.
            abccc = FindControl("sucmsg");
            if (abccc != null && !string.IsNullOrEmpty(SucMsg))
            {
                ptitle = (HtmlGenericControl)(object)abccc;

                
                // As with the error block, the text is written only when the control already has
                // content. InnerText encodes it, so query text shows as plain text.
                if (!string.IsNullOrEmpty(ptitle.InnerHtml))
                {
                    ptitle.InnerText = SucMsg;
                }
                ptitle.Visible = true;
            }
            else
            {
                if (abccc != null) abccc.Visible = false;
            }
        }


        #endregion

        #region 页面相关操作的方法

        //---------------页面相关操作的方法-----------------

        /// <summary>
        /// 获取当前用户ID
        /// </summary>
        protected int GetUserID()
        {
            // Each call goes through GetCUserID again, which decrypts the cookie and runs a login
            // check. Nothing is cached per request.
            return GetCUserID();
        }

        protected void PageError(string ErrMsg, string Url)
        {
            // Shows the error page with no redirect: RetrunUrl is false, so Url is ignored.
            PageError(ErrMsg, Url, false);
        }
        /// <summary>
        /// 页面错误提示
        /// </summary>
        protected void PageError(string ErrMsg, string Url, bool RetrunUrl)
        {
            string Error = "Error";
            // Loads the template named "Error" and fills its placeholders. ErrMsg is put in as raw
            // HTML, so callers may pass markup such as links.
            string myStringW = SollaDor.Home.ParseTemplate.replaceTemplate(Error);
            myStringW = myStringW.Replace("[@MSGStr]", ErrMsg);
            myStringW = myStringW.Replace("[@GetHtmlHead]", GetHtmlHead());
            myStringW = myStringW.Replace("[@GetHtmlFoot]", GetHtmlFoot());
            myStringW = myStringW.Replace("[@GetHtmlShort]", GetHtmlShort());
            myStringW = myStringW.Replace("[@GetHtmlLeft]", GetHtmlLeft());
            // With RetrunUrl the page refreshes to Url after 8 seconds and shows a link. Without
            // it both placeholders are cleared.
            if (RetrunUrl)
            {
                myStringW = myStringW.Replace("[@Refresh]", "<meta http-equiv=\"Refresh\" content=\"8;URL=" + Url + "\" />\r\n");
                // The link text turns "-----" back into "&". CheckResultShow encodes "&" that way
                // inside its urls query, so a user sees "a.aspx?x=1&y=2" rather than
                // "a.aspx?x=1-----y=2".
                myStringW = myStringW.Replace("[@IsReturn]", "<div>8秒后自动转到：<a href=\"" + Url + "\">" + Url.Replace("-----", "&") + "</a></div>\r\n");
            }
            else
            {
                myStringW = myStringW.Replace("[@Refresh]", String.Empty);
                myStringW = myStringW.Replace("[@IsReturn]", String.Empty);
            }
            HttpContext.Current.Response.Write(myStringW);
            // Response.End stops the request, so no code after a PageError call runs and the
            // page's normal output never renders.
            HttpContext.Current.Response.End();
        }
        /// <summary>
        /// 正确提示(8秒后)
        /// </summary>
        /// <param name="MSG"></param>
        /// <param name="URL"></param>
        protected void PageRight(string MSG, string URL)
        {
            string Error = "Right";
            // Same flow as PageError but with the "Right" template. The redirect is chosen by a
            // non-empty URL instead of a flag.
            string myStringW = SollaDor.Home.ParseTemplate.replaceTemplate(Error);
            myStringW = myStringW.Replace("[@MSGStr]", MSG);
            myStringW = myStringW.Replace("[@GetHtmlHead]", GetHtmlHead());
            myStringW = myStringW.Replace("[@GetHtmlFoot]", GetHtmlFoot());
            myStringW = myStringW.Replace("[@GetHtmlShort]", GetHtmlShort());
            myStringW = myStringW.Replace("[@GetHtmlLeft]", GetHtmlLeft());
            if (!string.IsNullOrEmpty(URL))
            {
                myStringW = myStringW.Replace("[@Refresh]", "<meta http-equiv=\"Refresh\" content=\"8;URL=" + URL + "\" />\r\n");
                // As in PageError, "-----" is turned back into "&" in the visible link text only;
                // the href keeps the encoded form.
                myStringW = myStringW.Replace("[@IsReturn]", "<div>8秒后自动转到：<a href=\"" + URL + "\">" + URL.Replace("-----", "&") + "</a></div>\r\n");
            }
            else
            {
                myStringW = myStringW.Replace("[@Refresh]", String.Empty);
                myStringW = myStringW.Replace("[@IsReturn]", String.Empty);
            }
            HttpContext.Current.Response.Write(myStringW);
            // Ends the request like PageError, so nothing after a PageRight call runs.
            HttpContext.Current.Response.End();
        }
        /// <summary>
        /// 退出登录
        /// </summary>
        protected virtual void Logout()
        {
            // Only the "SITEINFO" session entry is removed; the login cookie read by GetCUserID is
            // left alone here. Derived pages can override this to do more.
            this.Context.Session.Remove("SITEINFO");

        }

        /// <summary>
        /// 后台执行一段JavaScript语句。
        /// </summary>
        /// <param name="sentence">一句可在IE中执行的JavaScript语句</param>
        protected void ExecuteJs(string sentence)
        {
            // Response.Write during event handling goes into the output ahead of the rendered page
            // markup, so the script runs before the page body loads.
            this.Context.Response.Write("<script language=\"javascript\" type=\"text/javascript\">");
            this.Context.Response.Write(sentence);
            this.Context.Response.Write("</script>");
        }

        /// <summary>
        /// 检测用户登录状态
        /// </summary>
        protected virtual void CheckLogin()
        {
        }

        #endregion

        /// <summary>
        /// 是否需要验证用户信息. 是否会话过期
        /// </summary>
        /// <returns></returns>
        public bool isTimeOut()
        {
            // A zero ID means any of these: no cookie, an empty token, a token without three
            // parts, or a login check that did not return OK.
            if (GetUserID() == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取当前用户ID
        /// </summary>
        public static int GetCUserID()
        {
            // Starts at 0, which callers treat as "not logged in".
            int uid = 0;    //用户ID
            string tempstr, strToken;    //临时的字符

            // The "SNSUserPassPort" cookie holds a "token" subkey. A missing cookie or an empty or
            // missing token gives 0 right away.
            HttpCookie userHttp = HttpContext.Current.Request.Cookies["SNSUserPassPort"];
            if (userHttp == null || userHttp["token"] == null || userHttp["token"] == "")        //如果cookie为空
            {
                return uid; //返回空值
            }
            tempstr = userHttp["token"];

            // The token is DES-decrypted with the configured user key and IV, and the plain text
            // holds fields joined by the configured separator.
            strToken = Common.DES.Decrypt(tempstr, Config.SecretConfig.UserKey, Config.SecretConfig.UserIV);

            string[] userInfo = strToken.Split(Config.SecretConfig.UserSeparator);
            // Starts at the enum's zero value. Only a token that splits into exactly three parts
            // gets a real CheckLogin call.
            Model.EnumLoginState loginState = 0;
            if (userInfo.Length == 3)
            {
                // The first field is the user ID and must be a decimal integer, since int.Parse
                // throws on anything else. The second is passed to CheckLogin as the password. The
                // third is not read here.
                uid = int.Parse(userInfo[0]);

                string password = userInfo[1];
                SollaDor.Home.User userStatic = new SollaDor.Home.User();
                loginState = userStatic.CheckLogin(uid, password);
            }

            // The ID is returned only when CheckLogin reports OK, so a locked or otherwise refused
            // user counts as logged out (0).
            if (loginState == Model.EnumLoginState.OK)
            {
                return uid;
            }
            else
            {
                return 0;
            }
        }

        protected string ReturnIsNotEmail()
        {
            // Active only when the "isNotEmail" config value is "1". Then any user whose state is
            // not Normal gets "NotEmail"; otherwise the result is empty.
            if (Common.Public.GetXMLValue("isNotEmail") == "1")
            {

                SollaDor.Home.User userStatic = new SollaDor.Home.User();
                Model.UserInfo user = new Model.UserInfo();
                // Looks up the user in the UserID field, so that field must hold the current user
                // before this is called.
                user = userStatic.GetUserInfo(UserID);
                if (user.State != Model.EnumUserState.Normal)
                {
                    return "NotEmail";
                }

            }

            return string.Empty;
        }
        protected void GetIsNotEmail()
        {
            // Same check as ReturnIsNotEmail, but instead of returning a marker it shows the error
            // page with an activation link and ends the request.
            if (Common.Public.GetXMLValue("isNotEmail") == "1")
            {

                SollaDor.Home.User userStatic = new SollaDor.Home.User();
                Model.UserInfo user = new Model.UserInfo();
                user = userStatic.GetUserInfo(UserID);
                if (user.State != Model.EnumUserState.Normal)
                {
                    // The activation link passes UserID as "r", and the page's return target is
                    // rooDir + "/home". PageError is called without a redirect, so that URL is not
                    // used.
                    PageError("<span class=\"font14\">您需要激活电子邮件后才能进行此操作。</span><a href=\"" + rooDir + "/EmailActive.aspx?r=" + UserID + "\">点这里激活邮箱</a>", rooDir + "/home");
                }

            }
        }


        /// <summary>
        /// 检查未登录类型
        /// </summary>
        protected void CheckResultShow(Model.EnumLoginState loginState, string backUrl)
        {
            // Turns a login state into a message and a handling mode. loginthing 1 sends the
            // parent frame to the login page; 0 and 2 both show the error page with an 8-second
            // return link.
            string errMsg = string.Empty;
            int loginthing = 0;
            switch (loginState)
            {
                case Model.EnumLoginState.IPNotAllow:   //IP被限制
                    errMsg = "您的IP[" + Common.Public.GetClientIP() + "]被限制，不能登陆！";
                    loginthing = 2;
                    break;

                case Model.EnumLoginState.UIDIsLockHard: //帐户被永久锁定
                    errMsg = "您已经被锁定！";
                    loginthing = 0;
                    break;
                case Model.EnumLoginState.UIDIsLock:
                    errMsg = "您已经被锁定！";
                    loginthing = 2;
                    break;
                case Model.EnumLoginState.NotEmail:
                    errMsg = "您还没通过电子邮件激活，不能登陆本系统！";
                    loginthing = 0;
                    break;
                case Model.EnumLoginState.NoCookies:
                    errMsg = "你访问的页面需要登录后才能查看";
                    loginthing = 0;
                    break;
                case Model.EnumLoginState.NoLogin:
                    errMsg = "你访问的页面需要登录后才能查看";
                    loginthing = 1;
                    break;
                case Model.EnumLoginState.NoRight:
                    errMsg = "您没有此项的操作权限！";
                    loginthing = 1;
                    break;
                case Model.EnumLoginState.NoConnectDatabase:
                    errMsg = "系统错误。出错原因可能是：<br />1.与数据库服务器的通信失败；<br />2.数据库连接字符串不正确；<br />3.数据库发生异常。";
                    loginthing = 2;
                    break;
                case Model.EnumLoginState.NoLoginMuchFaield:
                    errMsg = "连续错误登陆，您已经被锁定！";
                    loginthing = 0;
                    break;
                case Model.EnumLoginState.NoLoginNone:
                    errMsg = "用户名不存在或者密码错误";
                    loginthing = 2;
                    break;
                case Model.EnumLoginState.NoActive: //帐户过期
                    errMsg = "您的帐号已过期";
                    loginthing = 0;
                    break;
                case Model.EnumLoginState.IPRecord: //后台日志记录
                    errMsg = "抱歉，您不是管理员。您的操作已经记录！<br />您的IP：[" + Common.Public.GetClientIP() + "]已被记录";
                    loginthing = 1;
                    break;
                // OK returns before any output, so callers can pass any state and only failures
                // stop the page.
                case Model.EnumLoginState.OK:   //正确
                    return;
                default:
                    // Any state not listed shows its enum name after the "异常错误：" prefix.
                    errMsg = "异常错误：" + loginState;
                    loginthing = 2;
                    break;
            }
            // Mode 1 writes a script that sends window.parent to the login page, so a page shown
            // inside a frame replaces the whole frameset.
            if (loginthing == 1)
            {
                this.Context.Response.Write("<script language=\"javascript\">window.parent.location.href=\"" + rooDir + "/system/login.aspx\";</script>");
            }
            else
            {
                PageError(errMsg, HttpUtility.HtmlEncode(rooDir + "/?urls=" + Request.Url.ToString().Replace("&", "-----")), true);
            }
            // PageError already ends the response, so this End matters for the mode-1 script
            // branch.
            this.Context.Response.End();
        }

        /// <summary>
        /// True when the request names a page of another host as its referrer.
        /// </summary>
        protected bool FromOtherSite()
        {
            Uri referrer = Request.UrlReferrer;
            // Uri.Host holds no port, so a referrer on the same host with another port counts as
            // the same site. Hosts are compared case-insensitively. A request with no referrer
            // returns false.
            return referrer != null && !string.Equals(referrer.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        }

        protected void ShowErr(string ErrInfo, HtmlContainerControl DivID)
        {
            // Setting "display:" with no value clears any inline display:none, so the element
            // shows with its default display.
            DivID.Style.Value = "display:";
            // InnerHtml is set as given and is not encoded, so markup in ErrInfo is rendered.
            DivID.InnerHtml = ErrInfo;
        }
        protected void ShowSuc(string SucInfo, HtmlContainerControl DivID)
        {
            DivID.Style.Value = "display:";
            // Same as ShowErr: shows the container and puts SucInfo in as raw HTML.
            DivID.InnerHtml = SucInfo;
        }

        protected string GetOrgPic(string filename)
        {
            return SollaDor.Common.Public.GetOrgPic(filename);
        }
        protected string GetOrgHeadPic(string filename)
        {
            return SollaDor.Common.Public.GetOrgHeadPic(filename);
        }

        protected string GetSmallPic(string orgPicPath, int size)
        {
            return SollaDor.Common.Public.GetSmallPic(orgPicPath, size);
        }
        /// <summary>
        /// 获取头像的路径
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="size">3=大图，2=中图　1=小图</param>
        /// <returns></returns>
        protected string GetHeadImage(int userid, int size)
        {
            SollaDor.Home.User user = new Home.User();
            string img = user.GetUserHeadPic(userid);

            // The size code follows the existing doc: 3 large, 2 medium, 1 small. It is passed
            // straight to GetSmallHeadPic, which turns the stored picture name into a path of that
            // size.
            string headimgpath = Common.Public.GetSmallHeadPic(img, size);

            //没有设置男女头像的
            int sex = user.GetUserSex(userid);
            // When the user's sex value is 0 and the path is a default image, "default" is
            // replaced with "default_w". For example, ".../default.gif" becomes
            // ".../default_w.gif". Paths to uploaded pictures are left as they are.
            if (sex == 0 && headimgpath.IndexOf("default") != -1)
            {
                headimgpath = headimgpath.Replace("default", "default_w");
            }
            return headimgpath;
        }

        protected string GetHeadImage(object userid, object size)
        {
            // Unboxing casts: both arguments must be boxed int values, as from a data-bound row,
            // or an InvalidCastException is thrown.
            return GetHeadImage((int)userid, (int)size);
        }
        protected string GetHeadImage(int userid)
        {
            // Defaults to size 1, the small head picture.
            return GetHeadImage(userid, 1);
        }
        protected string GetHeadImage(object userid)
        {
            return GetHeadImage((int)userid);
        }
        protected string GetHeadImage()
        {
            // Uses the UserID field as the user, at small size.
            return GetHeadImage(UserID, 1);
        }

        protected string GetHeadPath(int userid)
        {
            SollaDor.Home.User user = new Home.User();
            // The user's Portrait value is used as the key of a photo record, and that photo's
            // FilePath is returned.
            SollaDor.Model.UserInfo userinfo = user.GetUserInfo(userid);
            SollaDor.Home.Photo photoc = new SollaDor.Home.Photo();
            SollaDor.Model.PhotoInfo photoinfo = photoc.Info(userinfo.Portrait);
            return photoinfo.FilePath;
        }
        #region 群组
        protected string GetGroupHead(object filename, int n)
        {
            return Common.Public.GetGroupHead(filename, n);
        }
        protected string GetGroupHead(object filename)
        {
            // Uses size code 4 when none is given.
            return GetGroupHead(filename, 4);
        }
        #endregion
        #region 用户
        protected string GetUserName(object UserID)
        {
            // Unboxing cast: UserID must be a boxed int.
            return GetUserName((int)UserID);
        }
        protected string GetUserName(int UserID)
        {
            SollaDor.Home.User user = new Home.User();
            return user.GetUserName(UserID);
        }
        #endregion
        #region 应用
        protected string GetAppIcon(string filename)
        {
            return SollaDor.Common.Public.GetAppIcon(filename);
        }
        protected string GetAppIcon(object filename)
        {
            // Convert.ToString turns null into an empty string, so bound null values reach
            // GetAppIcon as "".
            return SollaDor.Common.Public.GetAppIcon(Convert.ToString(filename));
        }
        #endregion
        #region 空间


        protected string GetSpaceLink(object UserID)
        {
            // Unboxing cast: UserID must be a boxed int.
            return Common.Public.GetSpaceLink((int)UserID);
        }
        #endregion 空间
        #region 首页
        protected string GetHtmlShort()
        {
            // Num 0 means the bar shows only when the isShortmenu setting is "1"; the ad block is
            // returned either way.
            return GetHtmlShort(0, string.Empty);
        }
        protected string GetHtmlShort(int Num, string URL)
        {
            string filter_s = string.Empty;
            // Num 1 forces the bar on no matter what the setting says and adds the share link and
            // back links for URL.
            if (Config.UiConfig.isShortmenu == "1" || Num == 1)
            {
                string searchstr = string.Empty;


                string a = Request.QueryString["namekey"];
                if (string.IsNullOrEmpty(a))
                {
                    // With no "namekey" in the query, the search box shows a hint text that is
                    // cleared on click. Either value is HTML-encoded into the value attribute.
                    a = "姓名、邮件...";
                }
                searchstr += "<input type=\"text\" name=\"s_keyt\"  id=\"s_keyt\" maxlength=\"20\" class=\"f-search c999\" value=\"" + HttpUtility.HtmlEncode(a) + "\" onclick=\"this.value=''\" />\r\n";
                searchstr += "<a href=\"javascript:Tolsearch();\"><img class=\"cnViSearchSubmit\" src=\"" + rooDir + "/template/" + Config.UiConfig.SkinStyle + "/images/site/zoom.gif\" align=\"absmiddle\" /></a>\r\n";
                searchstr += "<a href=\"" + rooDir + "/home/network?s=ram&f=0\"  target=\"_top\">同地区</a>&nbsp; \r\n";
                searchstr += "<a href=\"" + rooDir + "/home/ram\"  target=\"_top\">同城</a>&nbsp; \r\n";

                // When the current URL contains "/home/utop.aspx?url=", advanced search is a plain
                // link to the search page. Otherwise it calls showSearch() in the page.
                if (Request.Url.ToString().IndexOf("/home/utop.aspx?url=") > -1)
                {
                    searchstr += "<a href=\"" + rooDir + "/home/search\"  target=\"_top\" title=\"通过高级搜索找朋友\">高级查找</a>\r\n";
                }
                else
                {
                    searchstr += "<a href=\"javascript:void(0);\" onclick=\"showSearch();\"  target=\"_top\" title=\"通过高级搜索找朋友\">高级查找</a>\r\n";
                }

                string shareurl = string.Empty;
                string backIndex = string.Empty;
                string foot = string.Empty;
                if (Num == 1)
                {
                    shareurl += "<a href=\"" + rooDir + "/home/share/postshare.aspx?action=newurl&url=" + URL + "&desc=\" target=\"_top\"><img src=\"" + rooDir + "/template/" + Config.UiConfig.SkinStyle + "/images/share.gif\" align=\"absmiddle\" />分享此网页</a>";
                    // Shows URL shortened by GetSubString to 30 characters as the link text, with
                    // the full URL as the target.
                    shareurl += "&nbsp; <img src=\"" + rooDir + "/template/" + Config.UiConfig.SkinStyle + "/images/network.gif\" align=\"absmiddle\" /> <a href=\"" + URL + "\" target=\"_blank\">" + Common.Input.GetSubString(URL, 30) + "</a>";
                    foot = "返回";
                    backIndex = "<a href=\"javascript:history.back();\"  target=\"_top\">返回上一页</a><span class=\"pike\">|</span><a href=\"" + rooDir + "/home\"  target=\"_top\">返回首页</a><span class=\"pike\">|</span>";
                }
                filter_s += "<div id=\"divshort\">";
                // GetUserID runs twice here, each time decrypting the cookie and re-checking the
                // login. The "getsysMessage" span starts as "loading..." and SysMessage() is
                // called from inline script right after it.
                filter_s += "<div class=\"nl\">" + backIndex + "<a  target=\"_top\" href=\"" + rooDir + "/user/" + Common.Public.URLWrite("", "r", GetUserID().ToString()) + "\"><a  target=\"_top\"  title=\"访问我的空间\" href=\"" + rooDir + "/user/" + Common.Public.URLWrite("", "r", GetUserID().ToString()) + "\">我的空间</a> " + shareurl + " <span class=\"pike\">|</span> <a href=\"" + rooDir + "/home/friend/invite.aspx\"  target=\"_top\">邀请好友</a> <span class=\"pike\">|</span> 找朋友：" + searchstr + "</div> <div class=\"nr\"><span id=\"getsysMessage\" class=\"sysmessage\">loading...</span><script>SysMessage();</script><span id=\"onlinediv\"></span></div>";
                filter_s += "</div>";
            }
            // The ad script block is added whether or not the bar was built, so the result is
            // never empty.
            string adds = "<div class=\"adscss\"><script type=\"text/javascript\" src=\"" + rooDir + "/js/ads/top.js\"></script></div>";
            return filter_s + adds;
        }
        #endregion
        #region 头尾

        protected string GetHtmlHead()
        {

            string page = "HtmlHead";
            // Logged-out visitors, as judged by isTimeOut, get the "NoLoginHtmlHead" template
            // instead of "HtmlHead".
            if (isTimeOut()) page = "NoLoginHtmlHead";
            string myStringW = SollaDor.Home.ParseTemplate.replaceTemplate(page);
            return myStringW;
        }

        protected string GetHtmlLeft()
        {
            string page = "menu";

            // Logged-out visitors get "NoLoginMenu" instead of "menu".
            if (isTimeOut())
            {
                page = "NoLoginMenu";
            }
            string myStringW = SollaDor.Home.ParseTemplate.replaceTemplate(page);
            // [@URLs] is filled by the first match in this order: the "u" query value, then
            // "urls", then the full current URL. All are HTML-encoded.
            if (!string.IsNullOrEmpty(Request.QueryString["u"]))
            {
                myStringW = myStringW.Replace("[@URLs]", HttpUtility.HtmlEncode(Request.QueryString["u"]));
            }
            else if (!string.IsNullOrEmpty(Request.QueryString["urls"]))
            {
                myStringW = myStringW.Replace("[@URLs]", HttpUtility.HtmlEncode(Request.QueryString["urls"]));
            }
            else
            {
                myStringW = myStringW.Replace("[@URLs]", HttpUtility.HtmlEncode(Request.Url.ToString()));
            }
            // [@Email] takes the "email" query value, HTML-encoded. A missing value gives an empty
            // string.
            myStringW = myStringW.Replace("[@Email]", HttpUtility.HtmlEncode(Request.QueryString["email"]));
            return myStringW;
        }

        protected string GetHtmlAdvs()
        {
            string page = "advs";

            string myStringW = SollaDor.Home.ParseTemplate.replaceTemplate(page);
            return myStringW;
        }
        protected string GetHtmlFoot()
        {
            string page = "foot";

            string myStringW = SollaDor.Home.ParseTemplate.replaceTemplate(page);
            return myStringW;
        }
        #endregion
        #region app

        protected string app()
        {

            string str = string.Empty;
            StringBuilder sb = new StringBuilder();
            // Loads the apps for the UserID field, so that field must already hold the current
            // user.
            List<Model.ApiInterface.AppInfo> list = SollaDor.ApiInterface.UtilUser.GetUserApp(UserID);



            foreach (Model.ApiInterface.AppInfo model in list)
            {
                string Url = System.Web.HttpUtility.UrlEncode(model.Url + "?u=" + SollaDor.ApiInterface.SecretUser.EncryptUserID(UserID.ToString()));
                sb.Append("<li><span><img src=\"" + SollaDor.Common.Public.GetAppIcon(model.Icon) + "\" style=\"width:16px;height:16px;\" align=\"absmiddle\" /> <a href=\"");
                // Each entry links to the local frame page by AppID, built with the shared root
                // directory.
                sb.Append(Common.Public.rootDir + "/app/frame?id=" + model.AppID);
                sb.Append("\"> ");
                // AppName is appended as it is, without HTML encoding.
                sb.Append(model.AppName);
                sb.Append("</a></span></li>");
            }
            str = sb.ToString();
            return str;
        }

        #endregion
       
        #region 常用操作的兼容方法
        protected string ReplaceSpace(object str)
        {
            // Null and DBNull both give "", so bound database fields can be passed straight in.
            if (str == null || str == DBNull.Value)
                return "";
            else
                return SollaDor.Common.Public.ReplaceSpace(str.ToString());
        }


        /// <summary>
        /// 删除应用的图标
        /// </summary>
        /// <param name="filename">要删除的图片</param>
        protected void DeleteAppIcon(object filename)
        {
            string icon = System.Convert.ToString(filename);
        }

        protected bool IsAdmin()
        {
            return false;
        }

        /// <summary>
        /// 切换
        /// </summary>
        /// <param name="ept"></param>
        /// <param name="userid"></param>
        /// <param name="visitUserid"></param>
        /// <returns></returns>
        protected bool PrivacyAvailable(Model.EnumPrivacyType ept, int userid, int visitUserid)
        {
            // The viewer is always allowed to see their own data, whatever the setting says.
            if (IsAdmin()) return true;
            if (userid == visitUserid)
            {
                return true;
            }
            SollaDor.Home.User user = new Home.User();
            SollaDor.Home.Friend friend = new Home.Friend();
            // Loads the privacy settings of visitUserid. The switch below picks that user's
            // setting for the requested category and checks it against userid.
            Model.PrivacyInfo privacy = user.GetPrivacy(visitUserid);

            // Each category applies the same rule to its own setting. OnlyFriend needs IsFriends,
            // FriendAndNetwork needs IsInSameNetwork, and Public always passes. Any other value,
            // or an unknown category, gives false.
            switch (ept)
            {
                case Model.EnumPrivacyType.Educate:
                    switch (privacy.PrivacyEducate)
                    {
                        case Model.EnumPrivacy.OnlyFriend:
                            if (friend.IsFriends(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.FriendAndNetwork:
                            // In this branch only IsInSameNetwork is checked; IsFriends is not
                            // called.
                            if (friend.IsInSameNetwork(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.OnlyMySelf:
                            // Equal IDs already returned true above, so OnlyMySelf reaches false
                            // at this point.
                            if (userid == visitUserid)
                                return true;
                            break;
                        case Model.EnumPrivacy.Public:
                            return true;
                        default:
                            break;
                    }
                    break;
                case Model.EnumPrivacyType.Favourite:
                    switch (privacy.PrivacyFavourite)
                    {
                        case Model.EnumPrivacy.OnlyFriend:
                            if (friend.IsFriends(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.FriendAndNetwork:
                            if (friend.IsInSameNetwork(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.OnlyMySelf:
                            if (userid == visitUserid)
                                return true;
                            break;
                        case Model.EnumPrivacy.Public:
                            return true;
                        default:
                            break;
                    }
                    break;
                case Model.EnumPrivacyType.Friends:
                    switch (privacy.PrivacyFriends)
                    {
                        case Model.EnumPrivacy.OnlyFriend:
                            if (friend.IsFriends(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.FriendAndNetwork:
                            if (friend.IsInSameNetwork(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.OnlyMySelf:
                            if (userid == visitUserid)
                                return true;
                            break;
                        case Model.EnumPrivacy.Public:
                            return true;
                        default:
                            break;
                    }
                    break;
                case Model.EnumPrivacyType.Group:
                    switch (privacy.PrivacyGroup)
                    {
                        case Model.EnumPrivacy.OnlyFriend:
                            if (friend.IsFriends(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.FriendAndNetwork:
                            if (friend.IsInSameNetwork(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.OnlyMySelf:
                            if (userid == visitUserid)
                                return true;
                            break;
                        case Model.EnumPrivacy.Public:
                            return true;
                        default:
                            break;
                    }
                    break;
                case Model.EnumPrivacyType.Lasso:
                    switch (privacy.PrivacyLasso)
                    {
                        case Model.EnumPrivacy.OnlyFriend:
                            if (friend.IsFriends(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.FriendAndNetwork:
                            if (friend.IsInSameNetwork(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.OnlyMySelf:
                            if (userid == visitUserid)
                                return true;
                            break;
                        case Model.EnumPrivacy.Public:
                            return true;
                        default:
                            break;
                    }
                    break;
                case Model.EnumPrivacyType.LeaveWord:
                    switch (privacy.PrivacyLeaveWord)
                    {
                        case Model.EnumPrivacy.OnlyFriend:
                            if (friend.IsFriends(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.FriendAndNetwork:
                            if (friend.IsInSameNetwork(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.OnlyMySelf:
                            if (userid == visitUserid)
                                return true;
                            break;
                        case Model.EnumPrivacy.Public:
                            return true;
                        default:
                            break;
                    }
                    break;
                case Model.EnumPrivacyType.MiniBlog:
                    switch (privacy.PrivacyMiniBlog)
                    {
                        case Model.EnumPrivacy.OnlyFriend:
                            if (friend.IsFriends(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.FriendAndNetwork:
                            if (friend.IsInSameNetwork(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.OnlyMySelf:
                            if (userid == visitUserid)
                                return true;
                            break;
                        case Model.EnumPrivacy.Public:
                            return true;
                        default:
                            break;
                    }
                    break;
                case Model.EnumPrivacyType.Movies:
                    switch (privacy.PrivacyMovies)
                    {
                        case Model.EnumPrivacy.OnlyFriend:
                            if (friend.IsFriends(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.FriendAndNetwork:
                            if (friend.IsInSameNetwork(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.OnlyMySelf:
                            if (userid == visitUserid)
                                return true;
                            break;
                        case Model.EnumPrivacy.Public:
                            return true;
                        default:
                            break;
                    }
                    break;
                case Model.EnumPrivacyType.Share:
                    switch (privacy.PrivacyShare)
                    {
                        case Model.EnumPrivacy.OnlyFriend:
                            if (friend.IsFriends(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.FriendAndNetwork:
                            if (friend.IsInSameNetwork(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.OnlyMySelf:
                            if (userid == visitUserid)
                                return true;
                            break;
                        case Model.EnumPrivacy.Public:
                            return true;
                        default:
                            break;
                    }
                    break;
                case Model.EnumPrivacyType.Space:
                    switch (privacy.PrivacySpace)
                    {
                        case Model.EnumPrivacy.OnlyFriend:
                            if (friend.IsFriends(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.FriendAndNetwork:
                            if (friend.IsInSameNetwork(userid, visitUserid))
                                return true;
                            break;
                        case Model.EnumPrivacy.OnlyMySelf:
                            if (userid == visitUserid)
                                return true;
                            break;
                        case Model.EnumPrivacy.Public:
                            return true;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            // Reached when the setting's condition is not met or the category is not listed:
            // access is denied.
            return false;
        }
        /// <summary>
        /// Same rule as the category overload, but the privacy level is given directly, so no
        /// settings are loaded.
        /// </summary>
        protected bool PrivacyAvailable(Model.EnumPrivacy ep, int userid, int visitUserid)
        {
            if (IsAdmin()) return true;
            if (userid == visitUserid)
            {
                return true;
            }
            SollaDor.Home.User user = new Home.User();
            SollaDor.Home.Friend friend = new Home.Friend();


            // OnlyFriend needs IsFriends, FriendAndNetwork needs IsInSameNetwork, and Public
            // always passes. OnlyMySelf gives false here, since equal IDs already returned true.
            switch (ep)
            {
                case Model.EnumPrivacy.OnlyFriend:
                    if (friend.IsFriends(userid, visitUserid))
                        return true;
                    break;
                case Model.EnumPrivacy.FriendAndNetwork:
                    if (friend.IsInSameNetwork(userid, visitUserid))
                        return true;
                    break;
                case Model.EnumPrivacy.OnlyMySelf:
                    if (userid == visitUserid)
                        return true;
                    break;
                case Model.EnumPrivacy.Public:
                    return true;
                default:
                    break;
            }

            return false;


        }
        protected bool PrivacyAvailable(Model.EnumPrivacy ep, int visitUserid)
        {
            if (IsAdmin()) return true;
            // Uses the UserID field as the viewer, so it must hold the current user before this is
            // called.
            return PrivacyAvailable(ep, UserID, visitUserid);
        }
        #endregion
    }
}
