using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace SollaDor.Common
{
    /// <summary>
    /// Checks and conversions of user input and stored text.
    /// </summary>
    public static class Input
    {
        /// <summary>
        /// Doubles single quotes, for a value written into SQL between quotes.
        /// </summary>
        public static string Filter(string str)
        {
            return string.IsNullOrEmpty(str) ? str : str.Replace("'", "''");
        }

        /// <summary>
        /// Removes scripts, frames, embedded objects, event attributes and javascript: links,
        /// keeping the rest of the HTML.
        /// </summary>
        public static string FilterHTML(string html)
        {
            if (string.IsNullOrEmpty(html)) return html;
            html = Regex.Replace(html, @"<(script|style|iframe|frame|frameset|object|embed|applet)\b[\s\S]*?(</\1\s*>|$)", "", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"</?(script|style|iframe|frame|frameset|object|embed|applet|meta|link|base)\b[^>]*>", "", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"\son\w+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]*)", "", RegexOptions.IgnoreCase);
            return Regex.Replace(html, @"(java|vb)script\s*:", "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Text of a blog entry for its summary: no tags, no &amp;nbsp;.
        /// </summary>
        public static string FilterLogHTML(string html)
        {
            return LostHTML(html).Replace("&nbsp;", " ");
        }

        /// <summary>
        /// Removes every tag.
        /// </summary>
        public static string LostHTML(string html)
        {
            return string.IsNullOrEmpty(html) ? html : Regex.Replace(html, "<[^>]*>", "");
        }

        /// <summary>
        /// HTML line breaks and &amp;nbsp; back to plain text.
        /// </summary>
        public static string ForTXT(string html)
        {
            return string.IsNullOrEmpty(html) ? html : Regex.Replace(html, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase).Replace("&nbsp;", " ");
        }

        /// <summary>
        /// Line breaks of a text as &lt;br /&gt;.
        /// </summary>
        public static string Htmls(string str)
        {
            return string.IsNullOrEmpty(str) ? str : str.Replace("\r\n", "\n").Replace("\n", "<br />");
        }

        /// <summary>
        /// Plain text as HTML: encoded, line breaks kept.
        /// </summary>
        public static string ToHtml(string str)
        {
            return Htmls(HtmlEncode(str));
        }

        /// <summary>
        /// Stored (encoded) content back to HTML with line breaks as text.
        /// </summary>
        public static string ToshowTxt(string str)
        {
            return HtmlDecode(ForTXT(str));
        }

        /// <summary>
        /// Splits HTML into its &lt;img&gt; tags and the rest.
        /// </summary>
        public static void splitImgAndText(string html, out string img, out string text)
        {
            StringBuilder imgs = new StringBuilder();
            foreach (Match m in Regex.Matches(html ?? "", @"<img\b[^>]*>", RegexOptions.IgnoreCase))
            {
                imgs.Append(m.Value);
            }
            img = imgs.ToString();
            text = Regex.Replace(html ?? "", @"<img\b[^>]*>", "", RegexOptions.IgnoreCase);
        }

        public static string HtmlEncode(string str)
        {
            return HttpUtility.HtmlEncode(str);
        }

        /// <summary>
        /// Text as the content of a JavaScript string in an HTML attribute, as in onclick="f('...')".
        /// </summary>
        public static string JsAttr(string str)
        {
            return HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(str));
        }

        public static string HtmlDecode(string str)
        {
            return HttpUtility.HtmlDecode(str);
        }

        public static string URLEncode(string str)
        {
            return HttpUtility.UrlEncode(str);
        }

        public static string URLDecode(string str)
        {
            return HttpUtility.UrlDecode(str);
        }

        /// <summary>
        /// The first length characters.
        /// </summary>
        public static string GetSubString(string str, int length)
        {
            if (str == null) return string.Empty;
            return str.Length > length ? str.Substring(0, length) : str;
        }

        /// <summary>
        /// An Int32, optionally signed.
        /// </summary>
        public static bool IsInteger(string str)
        {
            return IsInteger(str, true);
        }

        public static bool IsInteger(string str, bool signed)
        {
            int n;
            return int.TryParse(str, signed ? NumberStyles.AllowLeadingSign : NumberStyles.None, CultureInfo.InvariantCulture, out n);
        }

        public static bool IsDate(string str)
        {
            DateTime d;
            return DateTime.TryParse(str, out d);
        }

        /// <summary>
        /// MD5 of the UTF-8 text as lower-case hex: 32 characters, or the middle 16 when short is
        /// true. Null gives null.
        /// </summary>
        public static string MD5(string str, bool shortHash)
        {
            if (str == null) return null;
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                string hex = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(str))).Replace("-", "").ToLower();
                return shortHash ? hex.Substring(8, 16) : hex;
            }
        }

        /// <summary>
        /// Saves an uploaded file into folder (relative to the site root) under a new unique name.
        /// </summary>
        public static void UploadFile(HttpPostedFile file, string folder, out string fileName)
        {
            UploadFile(file, false, folder, out fileName);
        }

        /// <summary>
        /// Saves an uploaded file into folder (relative to the site root), under its own name when
        /// keepName is true.
        /// </summary>
        public static void UploadFile(HttpPostedFile file, bool keepName, string folder, out string fileName)
        {
            string dir = Path.Combine(ServerInfo.GetRootPath(), folder);
            Directory.CreateDirectory(dir);
            fileName = keepName ? Path.GetFileName(file.FileName) : DateTime.Now.ToString("yyyyMMddHHmmssfff") + Rand.Str(4) + Path.GetExtension(file.FileName).ToLower();
            file.SaveAs(Path.Combine(dir, fileName));
        }
    }
}
