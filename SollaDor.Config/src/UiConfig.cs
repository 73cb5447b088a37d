using System.Collections.Generic;

namespace SollaDor.Config
{
    /// <summary>
    /// Site settings from config/base/site.config, section ui.
    /// </summary>
    public static class UiConfig
    {
        private static readonly Dictionary<string, string> ui = ConfigFile.Read("config/base/site.config", "/site/ui");

        /// <summary>Assembly of the data layer that the factory loads (SollaDor.SQLServer).</summary>
        public static readonly string WebDAL = ConfigFile.Get(ui, "WebDAL");
        public static readonly string SiteName = ConfigFile.Get(ui, "SiteName");
        public static readonly string PageTitle = ConfigFile.Get(ui, "PageTitle");
        public static readonly string SkinStyle = ConfigFile.Get(ui, "SkinStyle");
        public static readonly string version = ConfigFile.Get(ui, "version");
        /// <summary>Name of the second points currency.</summary>
        public static readonly string gName = ConfigFile.Get(ui, "gName");
        /// <summary>"http://host[:port]", no trailing slash.</summary>
        public static readonly string RootUrl = ConfigFile.Get(ui, "RootUrl");
        /// <summary>"host[:port]" without scheme.</summary>
        public static readonly string URL = ConfigFile.Get(ui, "URL");
        public static readonly string Domain = ConfigFile.Get(ui, "Domain");
        /// <summary>Empty means host-only cookies (null).</summary>
        public static readonly string CookieDomain = string.IsNullOrEmpty(ConfigFile.Get(ui, "CookieDomain")) ? null : ConfigFile.Get(ui, "CookieDomain");
        /// <summary>URL of the personal space page, no trailing slash.</summary>
        public static readonly string spaceDir = ConfigFile.Get(ui, "spaceDir");
        /// <summary>"1": pages that need a head picture send the user to upload one first.</summary>
        public static readonly string isUpHeadPic = ConfigFile.Get(ui, "isUpHeadPic");
        public static readonly string isShortmenu = ConfigFile.Get(ui, "isShortmenu");
        /// <summary>Days of guest-book messages counted as new (integer).</summary>
        public static readonly string noteDate = ConfigFile.Get(ui, "noteDate");
    }
}
