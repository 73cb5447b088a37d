/*
 * Loads key/value settings from App.config in the web app and exposes ServerURL and AppKey. The
 * static constructor fills the shared dictionary once per app domain on first use. Because the
 * path is mapped through the current HttpContext, that first use must happen inside a request.
 */
using System.Collections.Generic;

namespace SollaDor.AppClient
{
    public class Config
    {
        static readonly string path = "App.config";

        
        private static Dictionary<string, string> _Config = new Dictionary<string, string>();
        private static Dictionary<string, string> config
        {
            get { return Config._Config; }
        }
        public static string ServerUrl
        {
            // Indexing throws KeyNotFoundException when App.config has no ServerURL entry, and
            // keys match case-sensitively.
            get { return config["ServerURL"]; }
        }
        public static string AppKey
        {
            get { return config["AppKey"]; }
        }
        static Config()
        {
            reload();
        }

        public static void reload()
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            // MapPath resolves App.config against the current request, so this must run while a
            // request is active.
            doc.Load(System.Web.HttpContext.Current.Server.MapPath(path));
            System.Xml.XmlNodeList nodelst = doc.SelectNodes("/configuration/appSettings/add");
            for (int i = 0; i < nodelst.Count; i++)
            {
                System.Xml.XmlNode nd = nodelst[i];
                string key = string.Empty;
                string value = string.Empty;
                // An entry that lacks a key or value attribute, or repeats a loaded key, throws
                // here and is skipped, so the first value wins. Calling reload again therefore
                // adds only new keys and keeps existing values.
                try
                {
                    key = nd.Attributes["key"].InnerText;
                    value = nd.Attributes["value"].InnerText;
                    _Config.Add(key, value);
                }
                catch
                {
                }
            }
        }
    }
}
