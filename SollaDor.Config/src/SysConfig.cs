using System.Xml;

namespace SollaDor.Config
{
    /// <summary>
    /// Filtered words and forbidden user names from config/sys/system.config
    /// (&lt;system&gt;&lt;filter&gt;&lt;keyword/&gt;…&lt;/filter&gt;&lt;forbid&gt;&lt;username/&gt;…&lt;/forbid&gt;&lt;/system&gt;),
    /// each joined with '|'.
    /// </summary>
    public static class SysConfig
    {
        public static string KeyWord = Read("/system/filter/keyword");
        public static string UserName = Read("/system/forbid/username");

        /// <summary>
        /// Reads the file again: the forbidden names when true, the filtered words when false.
        /// </summary>
        public static void Reload(bool userName)
        {
            if (userName)
            {
                UserName = Read("/system/forbid/username");
            }
            else
            {
                KeyWord = Read("/system/filter/keyword");
            }
        }

        private static string Read(string xpath)
        {
            string str = string.Empty;
            foreach (XmlNode node in ConfigFile.Load("config/sys/system.config").SelectNodes(xpath))
            {
                str += (str.Length == 0 ? "" : "|") + node.InnerText;
            }
            return str;
        }
    }
}
