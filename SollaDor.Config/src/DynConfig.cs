using System.Collections.Generic;

namespace SollaDor.Config
{
    /// <summary>
    /// Templates of the activity feed, one per dyn type (ParseUserLog method name, any case),
    /// from config/base/dyn.config.
    /// </summary>
    public static class DynConfig
    {
        public static readonly Dictionary<string, string> Config = ConfigFile.Read("config/base/dyn.config", "/dyn");
    }
}
