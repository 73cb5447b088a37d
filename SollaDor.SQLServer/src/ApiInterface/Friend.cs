/*
 * Reads friendship rows from the Nt_Friend table for a user through DbHelper, passing the IDs as
 * SQL parameters. Get and GetAppUsers read FriendID values from a reader into an int array that
 * grows by one element per row, so a user with no matching rows gets an empty array rather than
 * null. AreFriends counts matching rows instead of reading them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Factory.ApiInterface;
using SollaDor.Profile;

namespace SollaDor.SQLServer.ApiInterface
{
    public class Friend : DbBase, IFriend
    {

        #region IFriend 成员

        public int[] Get(int UserID)
        {
            int[] result = new int[0];
            SqlParameter UserID1 = new SqlParameter("@UserID", UserID);
            string sql = "Select FriendID From Nt_Friend where UserID=@UserID";
            using (IDataReader IDR = DbHelper.ExecuteReader(CommandType.Text, sql, UserID1))
            {
                int index = 0;
                while (IDR.Read())
                {
                    index++;
                    // The array grows one slot per row. For three rows its length goes 1, 2, 3,
                    // and each value is written to the last slot, index - 1.
                    Array.Resize<int>(ref result, index);
                    result[index - 1] = Convert.ToInt32(IDR[0]);
                }
            }
            return result;
        }

        public bool AreFriends(int UserID, int FriendID)
        {
            SqlParameter[] parm = new SqlParameter[] { 
                new SqlParameter("@UserID",UserID),
                new SqlParameter("@FriendID",FriendID)
            };
            string sql = "Select Count(*) from Nt_Friend where UserID=@UserID and FriendID=@FriendID";
            int result = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, parm));
            // Any count above zero means friends, including when the same pair has duplicate rows.
            if (result > 0) { return true; } else { return false; }            
        }

        public int[] GetAppUsers(int UserID,int AppID)
        {
            int[] result = new int[0];
            SqlParameter[] parm = new SqlParameter[] { 
                new SqlParameter("@UserID",UserID),
                new SqlParameter("@AppID",AppID)
            };
            // A friend is kept only when that friend's own ID has an App_UserApp row for the given
            // AppID. The friendship is read in one direction, from UserID to FriendID.
            string sql = "Select FriendID From Nt_Friend A where UserID=@UserID and Exists(Select AppID from App_UserApp where UserID=A.FriendID and AppID=@AppID)";
            using (IDataReader IDR = DbHelper.ExecuteReader(CommandType.Text, sql, parm))
            {
                int index = 0;
                while (IDR.Read())
                {
                    index++;
                    Array.Resize<int>(ref result, index);
                    result[index - 1] = Convert.ToInt32(IDR[0]);
                }
            }
            return result;
        }
        #endregion
    }
}
