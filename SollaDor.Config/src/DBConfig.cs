using System.Configuration;

namespace SollaDor.Config
{
    public static class DBConfig
    {
        /// <summary>
        /// Connection string "SollaDor" from the site's Web.config connectionStrings (null when absent).
        /// </summary>
        public static readonly string CnString = ConfigurationManager.ConnectionStrings["SollaDor"] == null ? null : ConfigurationManager.ConnectionStrings["SollaDor"].ConnectionString;
    }
}
