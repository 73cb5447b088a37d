using System.Collections.Generic;
using System.Xml;

namespace SollaDor.Config
{
    /// <summary>
    /// Picture folders and sizes from config/base/pic.config. The originals of all photos (album
    /// and head pictures) are in ProtraitServer/ProtraitRoot ("~" = this site); head-picture sizes
    /// Portrait["1".."4"] (1 = 48x48 … 4 = the picture that is cut), album sizes
    /// Photo["0","1","2","6"]. Every album photo also gets the head sizes, so it can become the
    /// head picture.
    /// </summary>
    public static class PicConfig
    {
        private static readonly XmlDocument doc = ConfigFile.Load("config/base/pic.config");

        public static readonly string ProtraitServer = ((XmlElement)doc.SelectSingleNode("/pic/portrait")).GetAttribute("server");
        public static readonly string ProtraitRoot = ((XmlElement)doc.SelectSingleNode("/pic/portrait")).GetAttribute("root");
        public static readonly Dictionary<string, PicConfigInfo> Portrait = Sizes("/pic/portrait/add");
        public static readonly Dictionary<string, PicConfigInfo> Photo = Sizes("/pic/photo/add");
        /// <summary>URL prefix of blog pictures.</summary>
        public static readonly string BlogOrigDir = ((XmlElement)doc.SelectSingleNode("/pic/blog")).GetAttribute("dir");

        private static Dictionary<string, PicConfigInfo> Sizes(string xpath)
        {
            Dictionary<string, PicConfigInfo> sizes = new Dictionary<string, PicConfigInfo>();
            foreach (XmlElement el in doc.SelectNodes(xpath))
            {
                PicConfigInfo info = new PicConfigInfo();
                info.Directory = el.GetAttribute("directory");
                info.X = int.Parse(el.GetAttribute("x"));
                info.Y = int.Parse(el.GetAttribute("y"));
                sizes[el.GetAttribute("key")] = info;
            }
            return sizes;
        }
    }
}
