using System.Collections.Generic;

namespace SollaDor.Config
{
    /// <summary>
    /// Settings of the application API from config/base/site.config: app types (section
    /// userapi/appType, key = type number, value = display name) and the user fields apps may read
    /// and write (section userapi/sys: AllFields, WriteFields, comma-separated).
    /// </summary>
    public static class UserApiConfig
    {
        public static readonly List<KeyValuePair<int, string>> AppType = new List<KeyValuePair<int, string>>();
        public static readonly Dictionary<string, string> SysConfig = ConfigFile.Read("config/base/site.config", "/site/userapi/sys");

        static UserApiConfig()
        {
            foreach (KeyValuePair<string, string> kv in ConfigFile.Read("config/base/site.config", "/site/userapi/appType"))
            {
                AppType.Add(new KeyValuePair<int, string>(int.Parse(kv.Key), kv.Value));
            }
        }

        /// <summary>
        /// Display name of an app type, "" for an unknown type.
        /// </summary>
        public static string GetType(int type)
        {
            foreach (KeyValuePair<int, string> kv in AppType)
            {
                if (kv.Key == type) return kv.Value;
            }
            return "";
        }
    }
}
