/*
 * Loads the secret section of site.config once, when the class is first touched, and exposes the
 * key, IV and separator of each of the four token kinds as static fields.
 */
using System.Collections.Generic;

namespace SollaDor.Config
{
    /// <summary>
    /// DES keys and IVs (8 characters each) and separators of the user, admin, user-app and invite
    /// tokens, from config/base/site.config, section secret.
    /// </summary>
    public static class SecretConfig
    {
        /// <summary>
        /// Declared before the fields that read it, because static initializers run in text order;
        /// a later declaration would still be null when they run.
        /// </summary>
        private static readonly Dictionary<string, string> secret = ConfigFile.Read("config/base/site.config", "/site/secret");

        public static readonly string UserKey = ConfigFile.Get(secret, "UserKey");
        public static readonly string UserIV = ConfigFile.Get(secret, "UserIV");
        /// <summary>
        /// Takes the first character of the setting. A missing key (null) or an empty value throws
        /// during type initialization, after which every use of SecretConfig fails.
        /// </summary>
        public static readonly char UserSeparator = ConfigFile.Get(secret, "UserSeparator")[0];
        public static readonly string AdminKey = ConfigFile.Get(secret, "AdminKey");
        public static readonly string AdminIV = ConfigFile.Get(secret, "AdminIV");
        public static readonly char AdminSeparator = ConfigFile.Get(secret, "AdminSeparator")[0];
        public static readonly string UserAppKey = ConfigFile.Get(secret, "UserAppKey");
        public static readonly string UserAppIV = ConfigFile.Get(secret, "UserAppIV");
        public static readonly char UserAppSeparator = ConfigFile.Get(secret, "UserAppSeparator")[0];
        public static readonly string InviteKey = ConfigFile.Get(secret, "InviteKey");
        public static readonly string InviteIV = ConfigFile.Get(secret, "InviteIV");
        public static readonly char InviteSeparator = ConfigFile.Get(secret, "InviteSeparator")[0];
    }
}
