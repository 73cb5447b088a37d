namespace SollaDor.Config
{
    /// <summary>
    /// Template of the notice mail, from config/email/emailset.config (&lt;emailset&gt;&lt;letter&gt;CDATA).
    /// </summary>
    public static class emailsetConfig
    {
        public static string letter = Read();

        public static void Reload()
        {
            letter = Read();
        }

        private static string Read()
        {
            return ConfigFile.Load("config/email/emailset.config").SelectSingleNode("/emailset/letter").InnerText;
        }
    }
}
