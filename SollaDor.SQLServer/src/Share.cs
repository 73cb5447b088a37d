/*
 * Handles shares, their comments and album photo lookups as SQL run through DbHelper. Add, both
 * Del overloads and PostComment each open their own connection and transaction. They pass that
 * transaction to every DbHelper call and to UserDyn, Notify and JUser.CheckPrivacyInfo, and on a
 * SqlException they roll back and rethrow. Add and PostComment write an activity entry only when
 * the ActShareComment privacy check passes. Add and Del(ID, UserID) call User.updateinte after the
 * commit, outside the transaction. The other methods are single statements or reads.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Profile;
using SollaDor.Common;
using SollaDor.Factory;
using SollaDor.Model;
namespace SollaDor.SQLServer
{
    public class Share:DbBase,IShare
    {
        /// <summary>
        /// Writes three linked rows in one transaction: the share, a mail row pointing back at it,
        /// and an outbox row for the sender. Returns the outbox insert's row count, not the new
        /// share ID.
        /// </summary>
        public int Add(ShareInfo Info)
        {
            SqlConnection cn = new SqlConnection(SollaDor.Config.DBConfig.CnString);
            cn.Open();
            SqlTransaction Transaction = cn.BeginTransaction();
            try
            {
                SqlParameter[] prams = getParameters(Info);
                // The trailing Select @@IDENTITY makes ExecuteScalar return the new share's ID,
                // which the mail insert then stores as RelativeID.
                string sql = "Insert Into [NT_Share]([UserID],[Title],[Description],[ShareType],[URL],[CaseID],[IsLock],[PostTime],[PostIP],[Comments],[Privacy],[FriendIDGroup]) Values(@UserID,@Title,@Description,@ShareType,@URL,@CaseID,@IsLock,@PostTime,@PostIP,@Comments,@Privacy,@FriendIDGroup);Select @@IDENTITY";

                int id = Convert.ToInt32(DbHelper.ExecuteScalar(Transaction, CommandType.Text, sql, prams));

                // The same parameter array is reused, and this statement reads only UserID, Title,
                // Description, PostTime and PostIP from it. Receiver is fixed at 0 and LtType at
                // 1.
                sql = "Insert Into [NT_Mail]([Sender],[Receiver],[Title],[Content],[PostTime],[PostIP],[TopicID],[IsReply],[LtType],[RelativeID],[isRead])Values(@UserID,0,@Title,@Description,@PostTime,@PostIP,0,0,1," + id + ",0);Select @@IDENTITY";
                int LetterID = Convert.ToInt32(DbHelper.ExecuteScalar(Transaction, CommandType.Text, sql, prams));

                sql = "Insert Into [NT_MailOutbox]([UserID],[LetterID]) Values(" + Info.UserID + "," + LetterID + ")";
                int rtv = DbHelper.ExecuteNonQuery(Transaction, CommandType.Text, sql, null);
                string tname = string.Empty;
                int tid = 0;
                // Chooses the activity type name from ShareType. A value with no case leaves tname
                // empty, and tid stays 0 in every case.
                switch (Info.ShareType)
                {
                    case EnumShareType.ShareAlbum:
                        tname = "ShareAlbum";
                        break;
                    case EnumShareType.ShareBlog:
                        tname = "ShareBlog";
                        break;
                    case EnumShareType.ShareVideo:
                        tname = "ShareViode";
                        break;
                    case EnumShareType.ShareMusic:
                        tname = "ShareMusic";
                        break;
                    case EnumShareType.ShareOther:
                        tname = "ShareOther";
                        break;
                    case EnumShareType.SharePhoto:
                        tname = "SharePhoto";
                        break;
                    case EnumShareType.ShareNews:
                        tname = "ShareNews";
                        break;
                    case EnumShareType.ShareLink:
                        tname = "ShareWeb";
                        break;
                    case EnumShareType.ShareUser:
                        tname = "ShareFriend";
                        break;
                }
                // The privacy check and UserDyn both run inside the open transaction, so a
                // rollback also drops the activity entry.
                JUser user = new JUser();
                if (user.CheckPrivacyInfo(Transaction, Info.UserID, EnumPrivacy.ActShareComment.ToString()))
                {
                    UserDyn(Transaction, 0 , 0 , tname, Info.UserID, tid, id, "分享",Info.CaseID.ToString() );
                }
                Transaction.Commit();
                // Runs after Commit, so a failure here does not undo the saved share.
                User u = new User();
                u.updateinte(Info.UserID, 2, 0, 0, "创建了分享");
                return rtv;
            }
            catch (SqlException ex)
            {
                Transaction.Rollback();
                throw ex;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                    cn.Close();
            }
        }
        /// <summary>
        /// Child rows are removed only when the share row was actually deleted. For an unknown ID,
        /// rtv is 0, the commit covers nothing, and 0 is returned.
        /// </summary>
        public int Del(int ID)
        {
            SqlConnection cn = new SqlConnection(SollaDor.Config.DBConfig.CnString);
            cn.Open();
            SqlTransaction Transaction = cn.BeginTransaction();
            try
            {
                string sql = "Delete From [NT_Share] Where [ID]=" + ID;
                int rtv = DbHelper.ExecuteNonQuery(Transaction, CommandType.Text, sql, null);
                if (rtv > 0)
                {
                    // The pattern '%Share%' matches each type name the switch in Add picks, such
                    // as ShareBlog, and also commentShare.
                    sql = "delete From NT_Dyn where cID=" + ID + " and (dynType like '%Share%')";
                    DbHelper.ExecuteNonQuery(Transaction, CommandType.Text, sql, null);

                    sql = "Delete From [NT_ShareComment] Where [ShareID]=" + ID;
                    DbHelper.ExecuteNonQuery(Transaction, CommandType.Text, sql, null);
                }
                Transaction.Commit();
                return rtv;
            }
            catch (SqlException ex)
            {
                Transaction.Rollback();
                throw ex;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                    cn.Close();
            }
        }
        /// <summary>
        /// Same cascade as Del(ID), but the share and activity rows must also belong to UserID, so
        /// someone else's share is left alone. Comments are removed for the share whoever wrote
        /// them.
        /// </summary>
        public int Del(int ID, int UserID)
        {
            SqlConnection cn = new SqlConnection(SollaDor.Config.DBConfig.CnString);
            cn.Open();
            SqlTransaction Transaction = cn.BeginTransaction();
            try
            {
                string sql = "Delete From [NT_Share] Where [UserID]=" + UserID + " And [ID]=" + ID;
                int rtv = DbHelper.ExecuteNonQuery(Transaction, CommandType.Text, sql, null);
                if (rtv > 0)
                {
                    sql = "delete From NT_Dyn where cID=" + ID + " and UserID=" + UserID + " and (dynType like '%Share%')";
                    DbHelper.ExecuteNonQuery(Transaction, CommandType.Text, sql, null);

                    sql = "Delete From [NT_ShareComment] Where [ShareID]=" + ID;
                    DbHelper.ExecuteNonQuery(Transaction, CommandType.Text, sql, null);
                }
                Transaction.Commit();
     // Runs after the commit whether or not a row was deleted.
     User u = new User();
                u.updateinte(UserID, 2, 0, 1, "删除分享");
                return rtv;
            }
            catch (SqlException ex)
            {
                Transaction.Rollback();
                throw ex;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                    cn.Close();
            }
        }
        /// <summary>
        /// Counts comment rows directly instead of reading the share's Comments column, which
        /// AddComments increments.
        /// </summary>
        public int CommentsCount(int ID)
        {
            string sql = "Select count(id) From [NT_ShareComment] Where [ShareID]=" + ID;
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, null));
        }
        public void AddComments(int ID)
        {
            // A single UPDATE with Comments+1 lets the server do the increment, so two calls at
            // once both count.
            string sql = "Update [NT_Share] Set [Comments]=[Comments]+1 Where [ID]=" + ID;
            DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }
        /// <summary>
        /// With no matching row, the returned ShareInfo keeps its default values rather than being
        /// null.
        /// </summary>
        public ShareInfo Info(int ID)
        {
            ShareInfo Info = new ShareInfo();
            string sql = "Select [ID],[UserID],[Title],[Description],[ShareType],[Url],[CaseID],[IsLock],[PostTime],[PostIP],[Comments],[Privacy],[FriendIDGroup] From [NT_Share] Where [ID]=" + ID;
            using (IDataReader rdr = DbHelper.ExecuteReader(CommandType.Text, sql, null))
            {
                if (rdr.Read())
                {
                    // Columns read here without a DBNull check must be non-null. DBNull turns into
                    // an empty string, which Convert.ToInt32 rejects with a FormatException.
                    Info.ID = Convert.ToInt32(rdr["ID"].ToString());
                    Info.UserID = Convert.ToInt32(rdr["UserID"].ToString());
                    if (rdr["Title"] != System.DBNull.Value)
                        Info.Title = rdr["Title"].ToString();
                    if (rdr["Url"] != System.DBNull.Value)
                        Info.Url = rdr["Url"].ToString();
                    if (rdr["Description"] != System.DBNull.Value)
                        Info.Description = rdr["Description"].ToString();
                    Info.FriendIDGroup = Convert.ToInt32(rdr["FriendIDGroup"].ToString());
                    Info.ShareType = (EnumShareType)Convert.ToInt32(rdr["ShareType"].ToString());
                    Info.CaseID = Convert.ToInt32(rdr["CaseID"].ToString());
                    // IsLock is a bit column, so ToString gives "True" or "False" rather than "1".
                    // The check therefore accepts "True" as well as "1".
                    if (rdr["IsLock"].ToString() == "True" || rdr["IsLock"].ToString() == "1")
                    {
                        Info.IsLock = EnumIsLock.Locked;
                    }
                    else
                    {
                        Info.IsLock = EnumIsLock.Unlock;
                    }
                    Info.PostTime = Convert.ToDateTime(rdr["PostTime"].ToString());
                    if (rdr["PostIP"] != System.DBNull.Value)
                        Info.PostIP = rdr["PostIP"].ToString();
                    Info.Comments = Convert.ToInt32(rdr["Comments"].ToString());
                    Info.Privacy = (EnumPrivacy)Convert.ToInt32(rdr["Privacy"].ToString());
                }
                rdr.Close();
            }
            return Info;
        }
        private SqlParameter[] getParameters(ShareInfo Info)
        {
            SqlParameter[] prams = {
										new SqlParameter("@ID",SqlDbType.Int,4),
										new SqlParameter("@UserID",SqlDbType.Int,4),
										new SqlParameter("@Title",SqlDbType.NVarChar,50),
										new SqlParameter("@Description",SqlDbType.NVarChar,1000),
										new SqlParameter("@ShareType",SqlDbType.Int,4),
										new SqlParameter("@CaseID",SqlDbType.Int,4),
										new SqlParameter("@IsLock",SqlDbType.Bit),
										new SqlParameter("@PostTime",SqlDbType.DateTime,8),
										new SqlParameter("@PostIP",SqlDbType.VarChar,15),
										new SqlParameter("@Comments",SqlDbType.Int,4),
										new SqlParameter("@Privacy",SqlDbType.Int,4),
                                        new SqlParameter("@URL", SqlDbType.NVarChar, 200), 
                                        new SqlParameter("@FriendIDGroup",SqlDbType.NVarChar,500)
				};
            prams[0].Value = Info.ID;
            prams[1].Value = Info.UserID;
            prams[2].Value = Info.Title;
            prams[3].Value = Info.Description;
            prams[4].Value = Info.ShareType;
            prams[5].Value = Info.CaseID;
            prams[6].Value = Info.IsLock;
            prams[7].Value = Info.PostTime;
            prams[8].Value = Info.PostIP;
            prams[9].Value = Info.Comments;
            prams[10].Value = Info.Privacy;
            prams[11].Value = Info.Url;
            prams[12].Value = Info.FriendIDGroup;
            return prams;
        }
        //取得相册里图片的数量
        public int AlbumCount(int ID)
        {
            // Photos whose isLock is not 0 are left out of the count.
            SqlParameter prams = new SqlParameter("@ID", ID);
            string sql = "select count(PhotoID) from [NT_Photo] where AlbumID=@ID and isLock=0";
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, prams));
        }
        //取得相册里最新一张图片的路径
        public string AlbumIndexPic(int ID)
        {
            // "#0" is returned unchanged when the album has no unlocked photos. Otherwise the
            // highest PhotoID is taken as the newest photo.
            string FilePath = "#0";
            SqlParameter prams = new SqlParameter("@ID", ID);
            string sql = "select count(PhotoID) from [NT_Photo] where AlbumID=@ID and isLock=0";
            int C = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, prams));
            if (C > 0)
            {
                // Like the count above, this query filters on isLock, so only unlocked photos
                // are picked.
                sql = "select top 1 FilePath from [NT_Photo] where AlbumID=@ID and isLock=0 order by PhotoID desc";
                FilePath = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, sql, prams));
            }
            return FilePath;
        }
        //取得指定图片的路径
        public string PhotoURL(int ID)
        {
            SqlParameter prams = new SqlParameter("@ID", ID);
            string sql = "select FilePath from [NT_Photo] where PhotoID=@ID";
            // An unknown PhotoID gives null from ExecuteScalar, which Convert.ToString turns into
            // an empty string.
            return Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, sql, prams));
        }
        public IDataReader ShareCommentList(int ID)
        {
            SqlParameter prams = new SqlParameter("@ID", ID);
            string sql = "select * from [NT_ShareComment] where ShareID=@ID";
            // The reader is returned open, and the caller must close it, as Info does with its own
            // reader through using.
            return DbHelper.ExecuteReader(CommandType.Text, sql, prams);
        }
        
        /// <summary>
        /// Inserts a comment, then adds an optional activity entry and a notice to the share's
        /// owner. A SqlException rolls everything back and is thrown on to the caller.
        /// </summary>
        public void PostComment(int ID, int UserID, string Content, int isLock)
        {
            SqlConnection cn = new SqlConnection(SollaDor.Config.DBConfig.CnString);
            cn.Open();
            SqlTransaction Transaction = cn.BeginTransaction();
            try
            {
                // A null Content throws NullReferenceException at ToString before any insert runs.
                // A null client IP is stored as DBNull.
                SqlParameter[] prams = {
                                           new SqlParameter("@Content", Content.ToString()),
                                           new SqlParameter("@PostIP", (object)Public.GetClientIP() ?? DBNull.Value)
                                       };
                string sql = "insert into NT_shareComment (ShareID,UserID,Content,PostTime,PostIP,IsLock) values (" + ID + "," + UserID + ",@Content,'" + DbHelper.DateText(System.DateTime.Now) + "',@PostIP," + isLock + ");Select @@IDENTITY";
                // R is the new comment's identity, read through the trailing Select @@IDENTITY. It
                // is passed on as the activity entry's last argument and in the notice.
                int R = Convert.ToInt32(DbHelper.ExecuteScalar(Transaction, System.Data.CommandType.Text, sql, prams));
                if (R > 0)
                {
                    sql = "select UserID from NT_share where ID=" + ID;
                    // If the share row is gone, ExecuteScalar gives null and Convert.ToInt32 makes
                    // ShareUserID 0.
                    int ShareUserID = Convert.ToInt32( DbHelper.ExecuteScalar(Transaction, System.Data.CommandType.Text, sql,null));
                    JUser user = new JUser();
                    // The privacy check uses the commenter's UserID with the same ActShareComment
                    // key as Add.
                    if (user.CheckPrivacyInfo(Transaction, UserID, EnumPrivacy.ActShareComment.ToString()))
                    {
                        UserDyn(Transaction, 0, 0, EnumDynType.commentShare.ToString(), UserID, 0, ID, "发表了分享评论", R.ToString());
                    }
                    // Notifies the share's owner, from the commenter, with the new comment ID.
                    // This runs inside the transaction, so a SqlException here also rolls back the
                    // comment.
                    int SendID = Notify(Transaction, EnumNotifyType.Shareconmments, UserID, ShareUserID, "评论了你的分享", new[] { R });
                    Transaction.Commit();
                }
            }
            catch (SqlException)
            {
                Transaction.Rollback();
                throw;
            }
            finally
            {
                if (cn.State == ConnectionState.Open)
                    cn.Close();
            }
        }
        public void DelComment(int ID,int Userid)
        {
            // Only the comment's author can delete it, and the share's Comments column is not
            // changed.
            string sql = "delete from NT_shareComment where ID=" + ID + " and UserID=" + Userid;
            DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }
        public void AddShareTable(ShareInfo info)
        {

        }

        public string GetURLAddress(int Id)
        {
            //分享指定ID里的域名
            SqlParameter prams = new SqlParameter("@ID", Id);
            string sql = "select URL from NT_Share where ID=@ID";
            // Returns an empty string when no share has that ID or its URL is NULL.
            return Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text , sql, prams));
        }

        public int GetCaseID(int id)
        {
            SqlParameter prams = new SqlParameter("@ID", id);
            string sql = "select CaseID from NT_Share where ID=@ID";
            // A missing share gives 0, while a NULL CaseID makes Convert.ToInt32 throw
            // InvalidCastException.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, prams));
        }
    }
}
