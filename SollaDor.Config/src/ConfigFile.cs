using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml;

namespace SollaDor.Config
{
    /// <summary>
    /// Reads the site's settings files under config/ (paths relative to the site root).
    /// </summary>
    public static class ConfigFile
    {
        /// <summary>
        /// Physical root of the site with a trailing separator; outside ASP.NET (unit tests) the
        /// program's folder.
        /// </summary>
        public static string Root
        {
            get
            {
                string root = HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory;
                return root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            }
        }

        public static XmlDocument Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(Path.Combine(Root, file));
            return doc;
        }

        /// <summary>
        /// The &lt;add key="" value=""/&gt; entries under xpath; an entry without a value attribute
        /// gives its inner text (CDATA for HTML). Keys ignore case.
        /// </summary>
        public static Dictionary<string, string> Read(string file, string xpath)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (XmlElement el in Load(file).SelectNodes(xpath + "/add"))
            {
                dict[el.GetAttribute("key")] = el.HasAttribute("value") ? el.GetAttribute("value") : el.InnerText;
            }
            return dict;
        }

        internal static string Get(Dictionary<string, string> dict, string key)
        {
            string value;
            return dict.TryGetValue(key, out value) ? value : null;
        }
    }
}
