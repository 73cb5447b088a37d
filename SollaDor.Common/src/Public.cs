using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Caching;
using System.Xml;
using SollaDor.Config;

namespace SollaDor.Common
{
    /// <summary>
    /// Helpers shared by every layer: site settings, links, picture paths, times and files.
    /// </summary>
    public static class Public
    {
        private const string SiteSettingsFile = "config/sys/juSite.config";
        private static Dictionary<string, string> siteSettings;
        private static DateTime siteSettingsTime;

        private static readonly string[] pokeActions = { "向你打了个招呼", "拥抱了你", "对你微笑", "和你握了握手", "送给你一朵花", "拍了拍你的肩膀" };

        /// <summary>
        /// Virtual root of the site without a trailing slash ("" at the server root).
        /// </summary>
        public static string rootDir
        {
            get { return HttpRuntime.AppDomainAppVirtualPath == "/" ? "" : HttpRuntime.AppDomainAppVirtualPath; }
        }

        #region 设置
        /// <summary>
        /// A value of config/sys/juSite.config (appSettings), "" when absent. The file is read again
        /// after it changes.
        /// </summary>
        public static string GetXMLValue(string key)
        {
            DateTime time = File.GetLastWriteTimeUtc(Path.Combine(ConfigFile.Root, SiteSettingsFile));
            if (siteSettings == null || time != siteSettingsTime)
            {
                siteSettings = ConfigFile.Read(SiteSettingsFile, "/configuration/appSettings");
                siteSettingsTime = time;
            }
            string value;
            return siteSettings.TryGetValue(key, out value) ? value : string.Empty;
        }

        /// <summary>
        /// Per-user settings file (virtual path, &lt;config&gt;&lt;key&gt;value&lt;/key&gt;&lt;/config&gt;):
        /// mode 1 reads key (value when absent); any other mode stores value under key and returns it.
        /// </summary>
        public static string getXML(string file, string key, string value, int mode)
        {
            string path = HttpContext.Current.Server.MapPath(file);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (File.Exists(path))
            {
                doc.Load(path);
            }
            else
            {
                doc.LoadXml("<config />");
            }
            XmlNode node = doc.DocumentElement.SelectSingleNode(key);
            if (mode == 1)
            {
                return node == null ? value : node.InnerText;
            }
            if (node == null)
            {
                node = doc.DocumentElement.AppendChild(doc.CreateElement(key));
            }
            node.InnerText = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            doc.Save(path);
            return value;
        }

        /// <summary>
        /// Content of a template file (virtual path); cached until the file changes when cache is
        /// true.
        /// </summary>
        public static string GetTempleContent(string file, bool cache)
        {
            string path = HttpContext.Current.Server.MapPath(file);
            string content = cache ? HttpRuntime.Cache[path] as string : null;
            if (content == null)
            {
                content = File.ReadAllText(path);
                if (cache)
                {
                    HttpRuntime.Cache.Insert(path, content, new CacheDependency(path));
                }
            }
            return content;
        }

        public static string GetTempleContent(string file)
        {
            return GetTempleContent(file, true);
        }

        /// <summary>
        /// Replaces the site-wide tags of a template.
        /// </summary>
        public static string ReplacePublic(string content)
        {
            return content.Replace("{RootDir}", rootDir)
                .Replace("{SiteName}", UiConfig.SiteName)
                .Replace("{PageTitle}", UiConfig.PageTitle)
                .Replace("{SkinStyle}", UiConfig.SkinStyle)
                .Replace("{Version}", UiConfig.version)
                .Replace("{Domain}", UiConfig.Domain)
                .Replace("{gName}", UiConfig.gName);
        }
        #endregion

        #region 用户
        /// <summary>
        /// Client address of the current request.
        /// </summary>
        public static string GetClientIP()
        {
            return HttpContext.Current.Request.UserHostAddress;
        }

        /// <summary>
        /// False when the client address is in the list ('|' or ',' separated; an entry ending in
        /// '*' matches every address that starts with the rest).
        /// </summary>
        public static bool ValidateIP(string forbidden)
        {
            string ip = GetClientIP();
            foreach (string entry in (forbidden ?? "").Split(new char[] { '|', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string e = entry.Trim();
                if (e.EndsWith("*") ? ip.StartsWith(e.TrimEnd('*')) : ip == e)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// User ID of the login cookie (SNSUserPassPort token bound to the client address), or 0.
        /// </summary>
        public static int GetUserID()
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies["SNSUserPassPort"];
            if (cookie == null || string.IsNullOrEmpty(cookie["token"]))
            {
                return 0;
            }
            string[] token = DES.Decrypt(cookie["token"], SecretConfig.UserKey, SecretConfig.UserIV).Split(SecretConfig.UserSeparator);
            int uid;
            if (token.Length == 3 && token[2] == GetClientIP() && int.TryParse(token[0], out uid))
            {
                return uid;
            }
            return 0;
        }

        /// <summary>
        /// True when the site does not ask for a head picture in this area (0 space, 1 photos,
        /// 2 groups, 3 blog): the areas that ask are listed in the HeadLimite setting.
        /// </summary>
        public static bool GetHeadLimite(int area)
        {
            return ("," + GetXMLValue("HeadLimite") + ",").IndexOf("," + area + ",") == -1;
        }
        #endregion

        #region 链接
        /// <summary>
        /// Link to a page with one query value: URLWrite("", "r", "5") gives "?r=5".
        /// </summary>
        public static string URLWrite(string page, string key, string value)
        {
            return page + "?" + key + "=" + value;
        }

        public static string GetSpaceLink(int userID)
        {
            return UiConfig.spaceDir + "/" + URLWrite("", "r", userID.ToString());
        }
        #endregion

        #region 图片
        // A path that already is a URL (site-rooted or absolute) is used as it is.
        private static bool IsUrl(string path)
        {
            return path.StartsWith("/") || path.Contains("://");
        }

        // Folder URL of a head-picture folder; ProtraitServer "~" is this site.
        private static string HeadUrl(string dir)
        {
            return (PicConfig.ProtraitServer == "~" ? rootDir : PicConfig.ProtraitServer) + "/" + dir + "/";
        }

        /// <summary>
        /// Original of an album photo (FilePath = file name).
        /// </summary>
        public static string GetOrgPic(string fileName)
        {
            return IsUrl(fileName) ? fileName : rootDir + "/" + PicConfig.ProtraitRoot + "/" + fileName;
        }

        /// <summary>
        /// Album photo in one of the sizes of pic.config (0, 1, 2, 6).
        /// </summary>
        public static string GetSmallPic(string fileName, int size)
        {
            return IsUrl(fileName) ? fileName : rootDir + "/" + PicConfig.Photo[size.ToString()].Directory + "/" + fileName;
        }

        /// <summary>
        /// Original of a head picture.
        /// </summary>
        public static string GetOrgHeadPic(string fileName)
        {
            return HeadUrl(PicConfig.ProtraitRoot) + fileName;
        }

        /// <summary>
        /// Head picture in size 1 (48x48) to 4; without one, the default picture of that size
        /// (template/images/head/default_N.gif).
        /// </summary>
        public static string GetSmallHeadPic(string fileName, int size)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return rootDir + "/template/images/head/default_" + size + ".gif";
            }
            return HeadUrl(PicConfig.Portrait[size.ToString()].Directory) + fileName;
        }

        public static string GetSmallHeadPic(object fileName, int size)
        {
            return GetSmallHeadPic(Convert.ToString(fileName), size);
        }

        /// <summary>
        /// Group picture (path relative to the site root), or the default one.
        /// </summary>
        public static string GetGroupHead(object fileName, int size)
        {
            string file = Convert.ToString(fileName);
            if (string.IsNullOrEmpty(file))
            {
                return rootDir + "/template/images/group/grouppic.jpg";
            }
            return IsUrl(file) ? file : rootDir + "/" + file;
        }

        /// <summary>
        /// Icon of an application (URL or path relative to the site root), or the default one.
        /// </summary>
        public static string GetAppIcon(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return rootDir + "/template/images/app/default.gif";
            }
            return IsUrl(fileName) ? fileName : rootDir + "/" + fileName;
        }

        /// <summary>
        /// Deletes a file given by physical path, "~/" path or path relative to the request.
        /// </summary>
        public static void DelFile(string file)
        {
            if (file.StartsWith("~") || file.StartsWith("."))
            {
                file = HttpContext.Current.Server.MapPath(file);
            }
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Deletes a photo with all its sizes: type 1 an album photo (album and head sizes), 0 a head
        /// picture (head sizes).
        /// </summary>
        public static void DelFile(string fileName, int type)
        {
            string root = ServerInfo.GetRootPath();
            DelFile(Path.Combine(root, PicConfig.ProtraitRoot, fileName));
            List<PicConfigInfo> sizes = new List<PicConfigInfo>(PicConfig.Portrait.Values);
            if (type == 1)
            {
                sizes.AddRange(PicConfig.Photo.Values);
            }
            foreach (PicConfigInfo size in sizes)
            {
                DelFile(Path.Combine(root, size.Directory, fileName));
            }
        }
        #endregion

        #region 文字
        /// <summary>
        /// The first filtered word (true) or forbidden user name (false) found in the text, or "".
        /// </summary>
        public static string CheckKey(string text, bool keyWord)
        {
            foreach (string key in (keyWord ? SysConfig.KeyWord : SysConfig.UserName).Split('|'))
            {
                if (key.Length > 0 && text.Contains(key))
                {
                    return key;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Smiley codes [em:N] as the pictures template/images/face/N.gif.
        /// </summary>
        public static string CheckSma(string str)
        {
            return Regex.Replace(str, @"\[em:(\d+)\]", "<img src=\"" + rootDir + "/template/images/face/$1.gif\" align=\"absmiddle\" />");
        }

        public static string ReplaceSpace(string str)
        {
            return str.Replace(" ", "&nbsp;");
        }

        /// <summary>
        /// A list without its leading and trailing commas.
        /// </summary>
        public static string LostDot(string str)
        {
            return str.Trim(',');
        }

        /// <summary>
        /// Text of a poke: a fixed action by type, or for type -1 the sender's own words around
        /// "你"; "1" speaks to the receiver ("你"), anything else of them ("TA").
        /// </summary>
        public static string GetAction(int type, string before, string after, string toReceiver)
        {
            string action = type == -1 ? before + "你" + after : pokeActions[type];
            return toReceiver == "1" ? action : action.Replace("你", "TA");
        }

        /// <summary>
        /// Friendship degree as one to five hearts (one more per 20 points).
        /// </summary>
        public static string ShowDfe(int degree)
        {
            return "<span class=\"dfe\">" + new string('♥', Math.Min(Math.Max(degree, 0) / 20 + 1, 5)) + "</span>";
        }
        #endregion

        #region 时间
        /// <summary>
        /// "刚刚", "N分钟前", "N小时前", "N天前" within 30 days, then the date.
        /// </summary>
        public static string getTimeSpan(DateTime time)
        {
            TimeSpan span = DateTime.Now - time;
            if (span.TotalMinutes < 1) return "刚刚";
            if (span.TotalHours < 1) return (int)span.TotalMinutes + "分钟前";
            if (span.TotalDays < 1) return (int)span.TotalHours + "小时前";
            if (span.TotalDays < 30) return (int)span.TotalDays + "天前";
            return time.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Like getTimeSpan within a day, then month, day and time.
        /// </summary>
        public static string getTimeEXSpan(DateTime time)
        {
            return (DateTime.Now - time).TotalDays < 1 ? getTimeSpan(time) : time.ToString("M月d日 HH:mm");
        }

        /// <summary>
        /// "今天 HH:mm", "昨天 HH:mm", else date and time.
        /// </summary>
        public static string getTimeEXPINSpan(DateTime time)
        {
            if (time.Date == DateTime.Today) return "今天 " + time.ToString("HH:mm");
            if (time.Date == DateTime.Today.AddDays(-1)) return "昨天 " + time.ToString("HH:mm");
            return time.ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>
        /// Whole days since the time.
        /// </summary>
        public static string getDaySpan(DateTime time)
        {
            return (DateTime.Today - time.Date).Days.ToString();
        }
        #endregion
    }
}
