/*
 * Shared base for the SQL Server data classes. It supplies parameter helpers and four insert
 * helpers: feed entries (NT_Dyn), notices, requests and the admin log. Each helper takes the
 * caller's SqlTransaction, so a caller such as Friend.Response can commit or roll them back
 * together with its own writes. CheckPrivacy decides whether one user may see another's content
 * and runs its count query on a connection the caller has already opened.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Base of the data classes: feed, notices, requests, admin log and the privacy check.
    /// </summary>
    public abstract class DbBase : ICommon, IDbLog
    {
        protected static SqlParameter P(string name, SqlDbType type, object value)
        {
            return new SqlParameter(name, type) { Value = value };
        }

        /// <summary>
        /// Turns a scalar result into an int. Null and DBNull both become 0, so a missing row or a
        /// NULL column reads as 0; any other value goes through Convert.ToInt32.
        /// </summary>
        protected static int Int(object o)
        {
            return o == null || o == DBNull.Value ? 0 : Convert.ToInt32(o);
        }

        /// <summary>
        /// Writes one NT_Dyn feed row inside trans, stamped with server time, and returns its new
        /// identity.
        /// </summary>
        public int UserDyn(SqlTransaction trans, int ID, int appID, string dynType, int UserID, int bUserID, int cID, string Descript, string infoarr)
        {
            SqlParameter[] parm = {
                new SqlParameter("@UserID", SqlDbType.Int) { Value = UserID },
                new SqlParameter("@bUserID", SqlDbType.Int) { Value = bUserID },
                new SqlParameter("@cID", SqlDbType.Int) { Value = cID },
                new SqlParameter("@dynType", SqlDbType.VarChar, 50) { Value = dynType },
                new SqlParameter("@Descript", SqlDbType.NVarChar, 500) { Value = Descript },
                new SqlParameter("@infoarr", SqlDbType.NVarChar, 100) { Value = infoarr },
                new SqlParameter("@AppID", SqlDbType.Int) { Value = appID }
            };
            string sql = "insert into NT_Dyn (UserID,bUserID,cID,dynType,CreatTime,Descript,infoarr,AppID) values (@UserID,@bUserID,@cID,@dynType,getdate(),@Descript,@infoarr,@AppID);select @@IDENTITY";
            return Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.Text, sql, parm));
        }

        public int Notify(SqlTransaction trans, EnumNotifyType notifytype, int sender, int receiver, string notice, params int[] correspondid)
        {
            // A null notice is stored as an empty string. Only correspondid[0] is kept, and it
            // becomes NULL when none is given: Notify(t, type, 3, 4, "x", 7, 9) stores 7.
            SqlParameter[] parm = {
                new SqlParameter("@Sender", SqlDbType.Int) { Value = sender },
                new SqlParameter("@Receiver", SqlDbType.Int) { Value = receiver },
                new SqlParameter("@Content", SqlDbType.NVarChar, 200) { Value = notice ?? "" },
                new SqlParameter("@Correspond", SqlDbType.Int) { Value = correspondid != null && correspondid.Length > 0 ? (object)correspondid[0] : DBNull.Value },
                new SqlParameter("@PostIP", SqlDbType.NVarChar, 18) { Value = Public.GetClientIP() },
                new SqlParameter("@MsgType", SqlDbType.Int) { Value = (int)notifytype }
            };
            // New notices start unlocked, undeleted and unread.
            string sql = "insert into NT_Notice (Sender,Receiver,Content,Correspond,PostTime,PostIP,MsgType,IsLock,IsDel,IsRead) values (@Sender,@Receiver,@Content,@Correspond,getdate(),@PostIP,@MsgType,0,0,0);select @@IDENTITY";
            return Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.Text, sql, parm));
        }

        public int SendRequest(SqlTransaction trans, EnumRequestType reqtype, int sender, int receiver, params int[] correspondid)
        {
            // As in Notify, only the first correspondid is stored, or NULL when none is given.
            // ReplyResult starts at 0, which Friend.Response and GetRelation treat as pending.
            SqlParameter[] parm = {
                new SqlParameter("@RequestType", SqlDbType.Int) { Value = (int)reqtype },
                new SqlParameter("@Sender", SqlDbType.Int) { Value = sender },
                new SqlParameter("@Receiver", SqlDbType.Int) { Value = receiver },
                new SqlParameter("@CorrespondInfo", SqlDbType.Int) { Value = correspondid != null && correspondid.Length > 0 ? (object)correspondid[0] : DBNull.Value }
            };
            string sql = "insert into NT_Request (RequestType,Sender,Receiver,CorrespondInfo,isLock,isDel,ReplyResult,PostTime) values (@RequestType,@Sender,@Receiver,@CorrespondInfo,0,0,0,getdate());select @@IDENTITY";
            return Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.Text, sql, parm));
        }

        public int AdminLog(SqlTransaction trans, EnumAdminAction action)
        {
            SqlParameter[] parm = {
                new SqlParameter("@Action", SqlDbType.Int) { Value = (int)action },
                new SqlParameter("@PostIP", SqlDbType.VarChar, 15) { Value = Public.GetClientIP() }
            };
            // Logs the action with the client IP and server time; returns rows affected.
            return DbHelper.ExecuteNonQuery(trans, CommandType.Text, "insert into NT_AdminLog (Action,PostTime,PostIP) values (@Action,getdate(),@PostIP)", parm);
        }

        /// <summary>
        /// Owner and public: allowed; friends-only: allowed when NT_Friend links them; friends-and-network: also the same
        /// province; anything else: denied. Runs on cn.
        /// </summary>
        public bool CheckPrivacy(SqlConnection cn, EnumPrivacy privacy, int guestId, int masterId)
        {
            // The owner always sees their own content, and Public allows everyone, before any
            // query runs.
            if (guestId == masterId || privacy == EnumPrivacy.Public) return true;
            // Every level other than OnlyFriend and FriendAndNetwork is denied without touching
            // the database.
            if (privacy != EnumPrivacy.OnlyFriend && privacy != EnumPrivacy.FriendAndNetwork) return false;
            SqlParameter[] parm = {
                new SqlParameter("@UserID", SqlDbType.Int) { Value = masterId },
                new SqlParameter("@FriendID", SqlDbType.Int) { Value = guestId }
            };
            // Counts the NT_Friend row owned by the master that lists the guest, so only that
            // direction is checked.
            string sql = "select (select count(*) from NT_Friend where UserID=@UserID and FriendID=@FriendID)";
            // For FriendAndNetwork, adds the same-province count, so either link makes the sum
            // positive. For example, not friends (0) but the same province (1) gives 1, which is
            // allowed.
            if (privacy == EnumPrivacy.FriendAndNetwork)
                sql += "+(select count(*) from NT_User a inner join NT_User b on a.Province=b.Province where a.UserID=@UserID and b.UserID=@FriendID)";
            // Runs on the caller's cn without opening or closing it.
            return Convert.ToInt32(DbHelper.ExecuteScalar(cn, CommandType.Text, sql, parm)) > 0;
        }
    }
}
