/*
 * Declares friend lookups by user ID, returning user ID arrays or a pair check.
 */
namespace SollaDor.Factory.ApiInterface
{
   public interface IFriend
    {
       int[] Get(int UserID);
       bool AreFriends(int UserID, int FriendID);
       int[] GetAppUsers(int UserID, int AppID);
    }
}
