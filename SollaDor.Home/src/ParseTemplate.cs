/*
 * Expands {Name} placeholders in the shared HTML template fragments into per-request markup.
 * replaceTemplate reads a fragment, matches every brace-wrapped word and builds a new
 * ParseTemplate for each match. The constructor strips the braces, finds a non-public instance
 * method with that name (case ignored) by reflection, and stores its string output in Result. Tag
 * methods read the user id captured at construction, the current HttpContext or configuration
 * values, so instances only make sense inside a web request. A tag with no matching method, or
 * whose method throws, expands to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Reflection;

using SollaDor.Common;
using SollaDor.Model;
using SollaDor.Config;
using SollaDor.ApiInterface;
using SollaDor.Model.ApiInterface;

namespace SollaDor.Home
{
    /// <summary>
    /// 解析个人空间下各个模板中的标签
    /// </summary>
    public class ParseTemplate
    {
        #region 变量
        /// <summary>
        /// Raw tag text; after the constructor runs it holds the bare method name, e.g.
        /// "{SiteName}" becomes "SiteName".
        /// </summary>
        private string _tag;
        private string _Result;
        /// <summary>
        /// Id of the current user, read once in the constructor and shared by every tag method that
        /// builds user-specific links or lists.
        /// </summary>
        private int _UserID;
        #endregion

        #region 属性
        /// <summary>
        /// 解析的结果
        /// </summary>
        public string Result
        {
            get { return _Result; }
        }
        #endregion

        #region 静态调用
        /// <summary>
        /// 读取 ~/template/inc/{tempname}.html 并解析其中的标签
        /// </summary>
        public static string replaceTemplate(string tempname)
        {
            // The name is wrapped as ~/template/inc/{name}.html, so "header" maps to
            // ~/template/inc/header.html, and the file is read as UTF-8 on every call. The pattern
            // \{\w+\} matches only letters, digits and underscores between braces, so text like {a
            // b} or CSS blocks with spaces is left as is. Output of the second pass is not scanned
            // again, so a placeholder produced by that pass stays literal.
            string content = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath("~/template/inc/" + tempname + ".html"), Encoding.UTF8);
            // 第二遍解析标签输出中留下的 {RootDir}
            for (int i = 0; i < 2; i++)
                content = System.Text.RegularExpressions.Regex.Replace(content, @"\{\w+\}", m => new ParseTemplate(m.Value).Result);
            return content;
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tag"></param>
        public ParseTemplate(string tag)
        {
            _tag = tag;
            // Both braces are removed anywhere in the string, not only at its ends.
            _tag = _tag.Replace("{", "");
            _tag = _tag.Replace("}", "");
            // Must be set before the reflective call below, because the tag methods read _UserID.
            _UserID = Public.GetUserID();
            // The flags limit the lookup to non-public instance methods, so the protected tag
            // methods are found while public members such as Result are not; IgnoreCase lets
            // {rootdir} and {RootDir} resolve to the same method.
            MethodInfo reflect = this.GetType().GetMethod(_tag, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // Empty default covers unknown tags: when no method matches, reflect is null, the call
            // below throws, and the empty catch leaves this value in place.
            object text = string.Empty;
            try
            {
                // Tag methods take no parameters, hence the null argument array.
                text = reflect.Invoke(this, null);
            }
            catch
            {
            }
            _Result = text.ToString();
        }
        #endregion

        

        #region 私有函数

        /// <summary>
        /// Root path prefix used by the other tags when building links, and the value substituted
        /// for {RootDir} on replaceTemplate's second pass.
        /// </summary>
        protected string RootDir()
        {
            return Public.rootDir;
        }
        /// <summary>
        /// 空间
        /// </summary>
        /// <returns></returns>
        protected string UserSpace()
        {
            return Public.GetSpaceLink(_UserID);
        }
        /// <summary>
        /// 当前访问地址
        /// </summary>
        /// <returns></returns>
        protected string ReURL()
        {
            // Ampersands are turned into "-----" before HTML encoding, so /a.aspx?x=1&y=2 becomes
            // /a.aspx?x=1-----y=2 and can be carried as one value.
            return HttpUtility.HtmlEncode(HttpContext.Current.Request.Url.ToString().Replace("&", "-----"));
        }
        /// <summary>
        /// 用户空间
        /// </summary>
        /// <returns></returns>
        protected string MySpaceLink()
        {
            return Public.GetSpaceLink(_UserID);
        }
        /// <summary>
        /// 用户ID
        /// </summary>
        /// <returns></returns>
        protected string UserID()
        {
            string a = _UserID.ToString();
            return a;
        }
        /// <summary>
        /// 用户名称
        /// </summary>
        /// <returns></returns>
        protected string gName()
        {
            string a = UiConfig.gName;
            return a;
        }
        /// <summary>
        /// 我的应用
        /// </summary>
        /// <returns></returns>
        protected string APPServer()
        {
            string html = string.Empty;
            StringBuilder sb = new StringBuilder();
            List<AppInfo> list = UtilUser.GetUserApp(_UserID);
            foreach (AppInfo model in list)
            {
                string url = HttpUtility.UrlEncode(model.Url + "?u=" + SecretUser.EncryptUserID(_UserID.ToString()));
                sb.Append("<li><span style=\"float:left;\"><a href=\"");
                // Each app links to the site's /app/frame page by app id; with AppID 7 the link
                // ends in /app/frame?id=7.
                sb.Append(Public.rootDir + "/app/frame?id=" + model.AppID);
                sb.Append("\"><img src=\"" + Public.GetAppIcon(model.Icon) + "\" style=\"width:16px;height:16px;\" align=\"absmiddle\" /> ");
                sb.Append(model.AppName);
                sb.Append("</a></span></li>");
            }
            html = sb.ToString();
            return html;
        }
        /// <summary>
        /// 菜单应用
        /// </summary>
        /// <returns></returns>
        protected string MenuAppList()
        {
            string html = string.Empty;
            StringBuilder sb = new StringBuilder();
            List<AppInfo> list = UtilUser.GetUserApp(_UserID);
            foreach (AppInfo model in list)
            {
                string url = HttpUtility.UrlEncode(model.Url + "?u=" + SecretUser.EncryptUserID(_UserID.ToString()));
                // Same user app list as APPServer, but with the icon placed before the link
                // instead of inside it.
                sb.Append("<li><span><img src=\"" + Public.GetAppIcon(model.Icon) + "\" style=\"width:16px;height:16px;\" align=\"absmiddle\" /> <a href=\"");
                sb.Append(Public.rootDir + "/app/frame?id=" + model.AppID);
                sb.Append("\"> " + model.AppName + "</a></span></li>");
            }
            html = sb.ToString();
            return html;
        }
        /// <summary>
        /// 皮肤样式
        /// </summary>
        /// <returns></returns>
        protected string SkinStyle()
        {
            string a = UiConfig.SkinStyle;
            return a;
        }
        /// <summary>
        /// 系统版本
        /// </summary>
        /// <returns></returns>
        protected string SNSVersion()
        {
            string a = UiConfig.version;
            return a;
        }
        /// <summary>
        /// 网站名称
        /// </summary>
        /// <returns></returns>
        protected string SiteName()
        {
            string a = UiConfig.SiteName;
            return a;
        }
        /// <summary>
        /// 登录账号名称
        /// </summary>
        /// <returns></returns>
        protected string loginName()
        {
            // The label follows the isRegMobile setting: "1" means mobile or email login, any
            // other value means email only.
            if (Public.GetXMLValue("isRegMobile") == "1")
            {
                return "手机或邮件";
            }
            else
            {
                return "电子邮件";
            }

        }
        /// <summary>
        /// 登录验证码
        /// </summary>
        /// <returns></returns>
        protected string loginCode()
        {
            string a = string.Empty;
            // Captcha markup is emitted only when the loginCode setting is "1"; otherwise the tag
            // expands to an empty string. The image URL inside contains {RootDir}, which
            // replaceTemplate's second pass fills in, and the random k value added by the script
            // makes each image URL differ.
            if (Public.GetXMLValue("loginCode") == "1")
            {
                a = a + "<div> 请输入下面4位随机字符:</div>";
                string b = "<script type=\"text/javascript\" language=\"JavaScript\">var numkey = Math.random();numkey = Math.round(numkey*10000);document.write(\"<img src='{RootDir}/Image.aspx?k='+ numkey +'' width='70' onClick='this.src+=Math.random()' alt='图片看不清？点击重新得到验证码' style='cursor:pointer;' height='23' hspace='4' align='absmiddle' />\");</script>";
                a = a + "<div><input type=\"text\" name=\"TxtLogCode\" id=\"TxtLogCode\" class=\"f-text s30\" maxlength=\"6\" /> " + b + "</div>";
            }
            return a;
        }
        /// <summary>
        /// 网站地址
        /// </summary>
        /// <returns></returns>
        protected string URL()
        {
            string a = UiConfig.URL;
            return a;
        }
        /// <summary>
        /// 设置导航菜单
        /// </summary>
        /// <returns></returns>
        protected string SolladorMenu()
        {
            string a = string.Empty;
            System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
            // With no resolver the loader does not fetch external DTDs or entities referenced by
            // the config file.
            xd.XmlResolver = null;
            xd.Load(System.Web.HttpContext.Current.Server.MapPath("~/config/base/url.config"));
            System.Xml.XmlNodeList nodelist = xd.SelectNodes("/config/add");
            //结束标识
            bool isread2end = false;
            //菜单字符
            string str = string.Empty;
            string _title = string.Empty;
            //while的第几次循环
            int k = 0;
            foreach (System.Xml.XmlNode node in nodelist)
            {
                System.Xml.XmlAttributeCollection att = node.Attributes;
                try
                {
                    // A node with a missing attribute or a non-numeric key throws here and is
                    // skipped by the empty catch, but it still sets isread2end below.
                    int intkey = Int32.Parse(att["key"].Value);
                    //解析节点值
                    string value = att["value"].Value;
                    //解析内容值
                    string more = att["more"].Value;
                    // Key 0 marks the menu title rather than an item, and continue skips the
                    // isread2end assignment, so a file with only a title node yields no menu.
                    // Example: nodes (0,"Links") and (1,"Docs","d") give the title "Links" and one
                    // item pointing to RootDir + "/home/url.aspx?url=d".
                    if (intkey == 0)
                    {
                        _title = value;
                        continue;
                    }
                    else//获取菜单集合
                    {
                        str = str + "<li><a href=\"" + RootDir() + "/home/url.aspx?url=" + more + "\">" + value + "</a></li>";
                    }
                }
                catch
                {
                }
                //结束循环
                isread2end = true;
            }
            //数据存在才显示菜单
            if (isread2end)
            {
                // The hidden span holds the item list; the anchor after it shows it on hover
                // through the page's showSetMenu and delayhidemenu scripts.
                a += "<span onmouseover=\"clearhidemenu()\" onmouseout=\"delayhidemenu('linkToURL')\" class=\"divstyle-jusnsmenu\" style=\"display: none;\"  id=\"linkToURL\"><ul>" + str + "</ul></span>";
                a += "<a class=\"hn-apps\" href=\"javascript:void(0);\" onmouseover=\"showSetMenu('linkToURL');\" onmouseout=\"delayhidemenu('linkToURL')\">" + _title + "</a>";
            }
            return a;
        }
    
        /// <summary>
        /// SNS版本
        /// </summary>
        /// <returns></returns>
        protected string Version()
        {
            string a = UiConfig.version;
            return a;
        }
        /// <summary>
        /// 网页标题
        /// </summary>
        /// <returns></returns>
        protected string PageTitle()
        {
            string a = UiConfig.PageTitle;
            return a;
        }
        /// <summary>
        /// 站点域名
        /// </summary>
        /// <returns></returns>
        protected string Domain()
        {
            string a = UiConfig.Domain;
            return a;
        }
        /// <summary>
        /// 通知
        /// </summary>
        /// <returns></returns>
        protected string NoteStr()
        {
            // Default markup shows a zero count and is returned unchanged when the user has no new
            // notices.
            string html = "<span id=\"notinumber\"><a href=\"" + Public.rootDir + "/home/mail/notice.aspx\">通知<span  class=\"font11\">(0)</span></a></span>";
            JUser user = new JUser();
            int info = user.NoticeInfo(_UserID);
            // A positive count, e.g. 3, swaps in a notifications span titled with that number and
            // calls the page's newnote() script.
            if (info > 0)
            {
                html = "<span id=\"notifications\"><a href=\"" + Public.rootDir + "/home/mail/notice.aspx\" title=\"你有" + info + "个新通知\"><span>" + info + "</span></a><script>newnote();</script></span>";
            }
            return html;
        }
        #endregion
    }

}
