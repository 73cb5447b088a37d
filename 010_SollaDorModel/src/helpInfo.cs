namespace SollaDor.Model
{
    public class helpInfo
    {
    }
}
