namespace SollaDor.Common
{
    public static class ServerInfo
    {
        /// <summary>
        /// Physical root folder of the site, with a trailing separator.
        /// </summary>
        public static string GetRootPath()
        {
            return SollaDor.Config.ConfigFile.Root;
        }
    }
}
