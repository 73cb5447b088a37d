namespace SollaDor.Model
{
    public class FriendInfo
    {
    }
}
