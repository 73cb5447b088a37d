namespace SollaDor.Config
{
    /// <summary>
    /// One picture size: folder (relative to the site root) and the box X by Y the picture is
    /// scaled into (0 = no limit on that side).
    /// </summary>
    public class PicConfigInfo
    {
        public string Directory;
        public int X;
        public int Y;
    }
}
