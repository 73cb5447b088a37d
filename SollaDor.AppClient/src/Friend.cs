/*
 * Queries friend relations on the server. Overloads without a user id use the logged-in user from
 * session. Id lists arrive as comma-separated text and are parsed into int arrays.
 */
using System;

namespace SollaDor.AppClient
{
    public class Friend
    {
        public static int[] Get(int UserID)
        {
            AppRequest req = new AppRequest("Friend", "Get", UserID.ToString());
            // Empty entries are dropped, so "3,,8," gives [3, 8] and an empty reply gives an empty
            // array.
            string[] str = req.Result.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            int[] FriendList = new int[0];
            foreach (string fid in str)
            {
                i++;
                // The array grows by one slot per entry. An entry that is not an integer becomes 0
                // rather than being skipped.
                Array.Resize<int>(ref FriendList, i);
                int.TryParse(fid, out FriendList[i-1]);
            }
            return FriendList;
        }

        public static int[] Get()
        {
            return Get(User.UserID);
        }

        public static bool IsFriends(int UserID,int FriendID)
        {
            AppRequest req = new AppRequest("Friend", "AreFriends", UserID.ToString() + "," + FriendID);
            string str = req.Result;
            int result = 0;
            int.TryParse(str, out result);
            // Only a reply that parses to exactly 1 counts as friends. Any other number, or
            // non-numeric text, gives false.
            if (result == 1)
            {
                return true;
            }
            return false;
        }

        public static bool IsFriends(int FriendID)
        {
            return IsFriends(User.UserID, FriendID);
        }

        public static int[] GetAppUsers(int UserID)
        {
            AppRequest req = new AppRequest("Friend", "GetAppUsers", UserID.ToString());
            // Unlike Get, empty entries are kept: an empty reply yields the single id 0, and
            // "3,,8" gives [3, 0, 8]. Split always returns at least one piece, so the first resize
            // replaces the starting size of one.
            string[] str = req.Result.Split(',');
            int i = 0;
            int[] FriendList = new int[1];
            foreach (string fid in str)
            {
                i++;
                Array.Resize<int>(ref FriendList, i);
                int.TryParse(fid, out FriendList[i-1]);
            }
            return FriendList;
        }
        public static int[] GetAppUsers()
        {
            return GetAppUsers(User.UserID);
        }
    }
}
