namespace SollaDor.Model
{
    public class GBookInfo
    {
    }
}
