/*
 * Stores comments on shares in NT_ShareComment and keeps related counters, activity rows and
 * points in step. Add first checks the share's privacy against the commenter. It then bumps the
 * share's Comments count, inserts the comment, records activity and notifies the share owner in
 * one transaction, and awards points after the commit. Both Del overloads delete a comment
 * together with its 'commentShare' rows in NT_Dyn in one transaction. Each write opens its own
 * connection and closes it in a finally block.
 */
namespace SollaDor.SQLServer
{
    using SollaDor.Factory;
    using SollaDor.Model;
    using SollaDor.Profile;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using SollaDor.Config;

    public class ShareComment : DbBase, IShareComment
    {
        /// <summary>
        /// Returns the new comment ID, or 0 when the privacy check refuses.
        /// </summary>
        public int Add(ShareCommentInfo Info)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                Share info1 = new Share();
                // The share's Privacy and its owner's UserID, loaded here, drive the privacy
                // check.
                ShareInfo info = info1.Info(Info.ShareID);
                // A privacy refusal returns 0 before anything is written. The check runs on conn
                // before the transaction starts.
                if (!this.CheckPrivacy(conn, info.Privacy, Info.UserID, info.UserID))
                {
                    return 0;
                }
                SqlTransaction transaction = conn.BeginTransaction();
                try
                {
                    // The count increment and the insert share the transaction, so a rollback also
                    // undoes the increment.
                    string commandText = "Update [NT_Share] Set [Comments]=[Comments]+1 Where [ID]=" + Info.ShareID;
                    DbHelper.ExecuteScalar(transaction, CommandType.Text, commandText, new SqlParameter[0]);
                    SqlParameter[] param = this.getParameters(Info);
                    commandText = "Insert Into [NT_ShareComment]([ShareID],[UserID],[Content],[PostTime],[PostIP],[IsLock]) Values(@ShareID,@UserID,@Content,@PostTime,@PostIP,@IsLock);Select @@IDENTITY";
                    int num = Convert.ToInt32(DbHelper.ExecuteScalar(transaction, CommandType.Text, commandText, param));
                    string str2 = "select UserID from NT_share where ID=" + Info.ShareID;
                    // The share owner, read inside the transaction, is the recipient of Notify.
                    int num2 = Convert.ToInt32(DbHelper.ExecuteScalar(transaction, CommandType.Text, str2, new SqlParameter[0]));
                    JUser user = new JUser();
                    if (user.CheckPrivacyInfo(transaction, Info.UserID, "ActShareComment"))
                    {
                        // The activity row stores the comment ID num as its key. Both Del
                        // overloads later match on that key with dynType 'commentShare'.
                        this.UserDyn(transaction, 0, 0, "commentShare", Info.UserID, 0, num, "分享评论", info.ID.ToString());
                    }
                    // The notification is sent on every successful add, including when commenters
                    // comment on their own share.
                    this.Notify(transaction, EnumNotifyType.ShareComment, Info.UserID, num2, "评论了你的分享", new int[] { info.ID });
                    transaction.Commit();
                    // The one-point award runs after Commit, so an exception from it comes after
                    // the comment is already stored.
                    User user2 = new User();
                    user2.updateinte(Info.UserID, 1, 0, 0, "评论了分享");
                    return num;
                }
                catch (SqlException exception)
                {
                    transaction.Rollback();
                    throw exception;
                }
            }
            finally
            {
                // The outer finally also covers the early return of 0 taken when the privacy check
                // refuses.
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }

        /// <summary>
        /// Deletes a comment regardless of who wrote it and returns the number of comment rows
        /// removed. The matching activity rows go in the same transaction.
        /// </summary>
        public int Del(int ID)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction transaction = conn.BeginTransaction();
            try
            {
                string commandText = "Delete From [NT_ShareComment] Where [ID]=" + ID;
                int num = DbHelper.ExecuteNonQuery(transaction, CommandType.Text, commandText, new SqlParameter[0]);
                commandText = "delete from NT_Dyn where cID=" + ID + " and dynType='commentShare'";
                DbHelper.ExecuteNonQuery(transaction, CommandType.Text, commandText, new SqlParameter[0]);
                transaction.Commit();
                return num;
            }
            catch (SqlException exception)
            {
                transaction.Rollback();
                throw exception;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }

        /// <summary>
        /// Deletes only when the comment belongs to UserID, and limits the activity cleanup to that
        /// user. updateinte runs after the commit, even when num is 0 and nothing was deleted.
        /// </summary>
        public int Del(int ID, int UserID)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction transaction = conn.BeginTransaction();
            try
            {
                string commandText = "Delete From [NT_ShareComment] Where [UserID]=" + UserID + " And [ID]=" + ID;
                int num = DbHelper.ExecuteNonQuery(transaction, CommandType.Text, commandText, new SqlParameter[0]);
                commandText = "delete from NT_Dyn where cID=" + ID + " and UserID=" + UserID + " and dynType='commentShare'";
                DbHelper.ExecuteNonQuery(transaction, CommandType.Text, commandText, new SqlParameter[0]);
                transaction.Commit();
                User user = new User();
                user.updateinte(UserID, 1, 0, 1, "删除了分享评论");
                return num;
            }
            catch (SqlException exception)
            {
                transaction.Rollback();
                throw exception;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }

        /// <summary>
        /// Returns an unfilled ShareCommentInfo when no row matches. Each value passes through its
        /// string form before conversion, and PostTime is parsed under the current culture.
        /// </summary>
        public ShareCommentInfo Info(int ID)
        {
            ShareCommentInfo info = new ShareCommentInfo();
            string commandText = "Select [ID],[ShareID],[UserID],[Content],[PostTime],[PostIP],[IsLock] From [NT_ShareComment] Where [ID]=" + ID;
            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, commandText, new SqlParameter[0]);
            if (reader.Read())
            {
                info.ID = Convert.ToInt32(reader["ID"].ToString());
                info.ShareID = Convert.ToInt32(reader["ShareID"].ToString());
                info.UserID = Convert.ToInt32(reader["UserID"].ToString());
                if (reader["Content"] != DBNull.Value)
                {
                    info.Content = reader["Content"].ToString();
                }
                info.PostTime = Convert.ToDateTime(reader["PostTime"].ToString());
                if (reader["PostIP"] != DBNull.Value)
                {
                    info.PostIP = reader["PostIP"].ToString();
                }
                info.IsLock = (EnumIsLock) Convert.ToInt32(reader["IsLock"].ToString());
            }
            reader.Close();
            return info;
        }

        private SqlParameter[] getParameters(ShareCommentInfo Info)
        {
            // Content is sent as NVarChar 0xff and PostIP as VarChar 15, which fits a dotted IPv4
            // address such as 255.255.255.255.
            return new SqlParameter[] { new SqlParameter("@ID", SqlDbType.Int, 4) { Value = Info.ID }, new SqlParameter("@ShareID", SqlDbType.Int, 4) { Value = Info.ShareID }, new SqlParameter("@UserID", SqlDbType.Int, 4) { Value = Info.UserID }, new SqlParameter("@Content", SqlDbType.NVarChar, 0xff) { Value = Info.Content }, new SqlParameter("@PostTime", SqlDbType.DateTime, 8) { Value = Info.PostTime }, new SqlParameter("@PostIP", SqlDbType.VarChar, 15) { Value = Info.PostIP }, new SqlParameter("@IsLock", SqlDbType.Bit) { Value = Info.IsLock } };
        }
    }
}
