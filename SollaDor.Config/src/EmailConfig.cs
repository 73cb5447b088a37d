using System.Collections.Generic;

namespace SollaDor.Config
{
    /// <summary>
    /// Mail settings from config/email/email.config: the sender address (settings/from) and the
    /// web-mail login page per mail domain (login, key = domain).
    /// </summary>
    public static class EmailConfig
    {
        public static readonly string from = ConfigFile.Get(ConfigFile.Read("config/email/email.config", "/email/settings"), "from");
        private static readonly Dictionary<string, string> loginUrls = ConfigFile.Read("config/email/email.config", "/email/login");

        /// <summary>
        /// Web-mail login page for the domain of the address, or "".
        /// </summary>
        public static string GetEmailLoginUrl(string email)
        {
            string domain = email == null ? "" : email.Substring(email.LastIndexOf('@') + 1);
            return ConfigFile.Get(loginUrls, domain) ?? "";
        }
    }
}
