/*
 * Stores, reads, hides and deletes mood diary entries (NT_Mood) and their comments
 * (NT_MoodComment) on SQL Server, using the DbHelper execution helpers and inherited DbBase
 * methods such as UserDyn, Notify and CheckPrivacy. Each write opens its own connection and runs
 * related statements in one transaction, such as an entry and its comments, or a comment and the
 * entry's Comments counter. Points are then changed through User.updateinte after the commit.
 * Reads of a user's entries first resolve the owner's PrivMiniBlog setting from NT_UserSetting and
 * pass it to CheckPrivacy. The IsLock flag hides an entry and its comments from the readers that
 * filter on it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// 动态类
    /// </summary>
    public class Mood : DbBase, IMood
    {
        /// <summary>
        /// 保存日记
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="content"></param>
        /// <param name="mType"></param>
        /// <returns></returns>
        public int SaveMini(int userId, string content,string mType)
        {
            // The transaction covers the entry insert and the optional activity record, so both
            // are stored or neither is.
            SqlConnection Cn = new SqlConnection(DBConfig.CnString);
            Cn.Open();
            SqlTransaction trans = Cn.BeginTransaction();
            try
            {
                // The trailing SELECT @@IDENTITY runs in the same batch and returns the ID
                // generated by this insert. IsLock and isRec start at 0, and PostTime is the
                // server clock formatted by DbHelper.DateText.
                string cmdText = "insert into NT_Mood (UserID,Content,PostTime,PostIP,IsLock,mType,isRec) values ("
                    + userId + ",@Content,'" + DbHelper.DateText(DateTime.Now) + "',@PostIP,0,@mType,0);SELECT @@IDENTITY";
                // Size 1000 is the most Content text sent to the server; the comment insert below
                // uses 100.
                SqlParameter paramContent = new SqlParameter("@Content", SqlDbType.NVarChar, 1000);
                paramContent.Value = content;
                SqlParameter paramType = new SqlParameter("@mType", SqlDbType.NVarChar);
                // A null mType is stored as an empty string, not NULL.
                paramType.Value = mType ?? string.Empty;
                SqlParameter paramIP = new SqlParameter("@PostIP", SqlDbType.NVarChar);
                // SqlParameter treats a null Value as "not supplied", so a missing client IP is
                // turned into DBNull to store NULL in PostIP.
                paramIP.Value = (object)Public.GetClientIP() ?? DBNull.Value;
                // @@IDENTITY comes back as a decimal, which Convert.ToInt32 accepts where a direct
                // (int) cast would not.
                int newMiniId =Convert.ToInt32( DbHelper.ExecuteScalar(trans, CommandType.Text, cmdText, new SqlParameter[] { paramContent, paramType, paramIP }));
                JUser user = new JUser();//动态
                // The activity entry is written only when the user's "ActLogComment" privacy check
                // passes; the check runs on the same transaction.
                if (user.CheckPrivacyInfo(trans, userId, "ActLogComment"))
                {
                    // The new entry ID is passed both as a number and as text.
                    UserDyn(trans, 0, 0, "mood", userId, 0, newMiniId,"发表心情日记",newMiniId.ToString());
                }
                // Points are updated after the commit, so a rollback never undoes them and they
                // are not part of this transaction.
                trans.Commit();
                User objUser = new User();//积分
                // DeleteMini makes the same call with 1 instead of 0 as the fourth argument.
                objUser.updateinte(userId, 2, 0, 0, "发表心情日记");//积分加分提
                return newMiniId;
            }
            catch
            {
                // A bare throw keeps the original stack trace after the rollback.
                trans.Rollback();
                throw;
            }
            finally
            {
                if (Cn.State == ConnectionState.Open)
                    Cn.Close();
            }
        }

        /// <summary>
        /// 删除迷你博客
        /// </summary>
        /// <param name="userId">会员ID</param>
        /// <param name="miniId">迷你博客ID</param>
        /// <param name="isAdmin">是否是管理组</param>
        /// <returns></returns>
        public int DeleteMini(int userId, int miniId, bool isAdmin)
        {
            SqlConnection Cn = new SqlConnection(DBConfig.CnString);
            Cn.Open();
            try
            {
                // Admins skip the ownership check. Others pass only if a row matches both the
                // entry ID and their own user ID.
                if (!isAdmin)
                {
                    string cmdText = "select count(ID) from NT_Mood where ID=" + miniId + " and UserID=" + userId;
                    // count() always returns an int, so the direct cast holds. A count of 0 throws
                    // before any transaction starts, and the finally block still closes the
                    // connection.
                    int retCount = (int)DbHelper.ExecuteScalar(Cn, CommandType.Text, cmdText, null);
                    if (retCount < 1)
                    {
                        throw new Exception("对不起,你没有删除该心情日记的权限");
                    }
                }

                // The transaction starts only after the ownership check, so the check is not part
                // of it.
                SqlTransaction trans = Cn.BeginTransaction();

                try
                {
                    string cmdText = "delete from NT_Mood where ID=" + miniId;
                    int retVal = DbHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, null);

                    
                    // The entry's comments are deleted in the same transaction, so none are left
                    // without an entry. The return value sums both deletes: an entry with 3
                    // comments gives 1 + 3 = 4, and a missing ID gives 0.
                    cmdText = "delete from NT_MoodComment where MiniBlogID="+ miniId;
                    retVal=retVal+DbHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, null);

                    //递交事务
                    trans.Commit();
                    User objUser = new User();
                    // Points change for the caller's userId, which is also the case when an admin
                    // deletes another user's entry.
                    objUser.updateinte(userId, 2, 0, 1, "删除心情日记");
                    return retVal;
                }
                catch
                {
                    trans.Rollback();
                    throw;
                }
            }
            finally
            {
                if (Cn.State == ConnectionState.Open) Cn.Close();
            }
        }

        /// <summary>
        /// 获取心情日记信息
        /// </summary>
        /// <param name="MiniID">心情日记ID</param>
        /// <returns>Model</returns>
        public MiniBlogInfo GetMiniInfo(int MiniID)
        {
            // The requested ID is set before the lookup, so a missing row still returns a model
            // with this ID and default values in the other fields.
            MiniBlogInfo model = new MiniBlogInfo();
            model.ID = MiniID;

            string cmdText = "select * from NT_Mood where ID=" + MiniID.ToString();
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, null);
            if (dr.Read())
            {
                // Each value goes through ToString before conversion. IsLock is read from a bit
                // column whose text "True" or "False" is what Convert.ToBoolean parses.
                model.UserID = Convert.ToInt32(dr["UserID"].ToString());
                model.Content = Convert.ToString(dr["Content"].ToString());
                model.PostTime = Convert.ToDateTime(dr["PostTime"].ToString());
                model.PostIP = Convert.ToString(dr["PostIP"].ToString());
                model.IsLock = Convert.ToBoolean(dr["IsLock"].ToString());
            }
            dr.Close();
            return model;
        }
        /// <summary>
        /// 获取用户最新的心情日记
        /// </summary>
        /// <param name="vistor"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        public MiniBlogInfo GetLastInfo(int vistor, int owner)
        {
            // An ID of -1 tells the caller there is nothing to show: either the visitor lacks
            // permission or the owner has no unlocked entry.
            MiniBlogInfo model = new MiniBlogInfo();
            model.ID = -1;
            SqlConnection Cn = new SqlConnection(DBConfig.CnString);
            Cn.Open();
            try
            {
                string cmdText = "select PrivMiniBlog from NT_UserSetting where UserID=" + owner;
                // When the owner has no settings row, ExecuteScalar yields null and
                // Convert.ToInt32 turns it into 0. CheckAuthority instead falls back to
                // OnlyFriends.
                EnumPrivacy privacy = (EnumPrivacy)Convert.ToInt32( DbHelper.ExecuteScalar(Cn, CommandType.Text, cmdText, null));
                // This early return still passes through finally, which closes the connection.
                if (!CheckPrivacy(Cn, privacy, vistor, owner))
                    return model;
                // Only unlocked entries are considered, newest first, and only the first row is
                // read.
                cmdText = "select ID,Content,PostTime from NT_Mood where UserID=" + owner + " and IsLock=0 order by PostTime Desc";
                IDataReader dr = DbHelper.ExecuteReader(Cn, CommandType.Text, cmdText, null);
                if (dr.Read())
                {
                    // The ordinals follow the select list: ID, Content, PostTime.
                    model.ID = dr.GetInt32(0);
                    model.Content = dr.GetString(1);
                    model.PostTime = dr.GetDateTime(2);
                }
                dr.Close();
                return model;
            }
            finally
            {
                if (Cn.State == ConnectionState.Open) Cn.Close();
            }
        }

        
        /// <summary>
        /// 检查查看心情日记权限
        /// </summary>
        /// <param name="hostId"></param>
        /// <param name="guestId"></param>
        /// <returns></returns>
        public bool CheckAuthority(int hostId, int guestId)
        {
            SqlConnection Cn = new SqlConnection(DBConfig.CnString);
            Cn.Open();
            try
            {
                // OnlyFriends applies when the host has no settings row or PrivMiniBlog is NULL.
                EnumPrivacy privacy = EnumPrivacy.OnlyFriends;
                string cmdText = "select PrivMiniBlog from NT_UserSetting where UserID=" + hostId;
                IDataReader dr = DbHelper.ExecuteReader(Cn, CommandType.Text, cmdText, null);
                if (dr.Read())
                {
                    // GetInt32 throws on NULL, so NULL is checked first and the default is kept.
                    if(!dr.IsDBNull(0))
                        privacy = (EnumPrivacy)dr.GetInt32(0);
                }
                // The reader is closed before CheckPrivacy reuses the same connection, because a
                // SqlConnection allows one open reader at a time unless MARS is enabled.
                dr.Close();
                // CheckPrivacy takes the guest before the host, the same order as GetLastInfo's
                // visitor and owner.
                return CheckPrivacy(Cn, privacy, guestId, hostId);
            }
            finally
            {
                if (Cn.State == ConnectionState.Open) Cn.Close();
            }
        }

        /// <summary>
        /// 获取日记留言
        /// </summary>
        /// <param name="Mid"></param>
        /// <returns></returns>
        public IDataReader GetMiniComment(int Mid)
        {
            // islock!=1 also drops rows where islock is NULL, because that comparison is not true
            // in SQL. The reader is returned open, and the caller must close it.
            string cmdText = "select ID,Commentator,MiniBlogID,Content,CommentID,PostTime from NT_MoodComment where islock!=1 and MiniBlogID=" + Mid;
            return DbHelper.ExecuteReader(CommandType.Text, cmdText, null);
        }

        /// <summary>
        /// 获取心情日记留言数
        /// </summary>
        /// <param name="mid"></param>
        /// <returns></returns>
        public int GetMiniCount(int mid)
        {
            // The filter matches GetMiniComment, so the count equals the rows listed there. It can
            // differ from NT_Mood.Comments, which also counts locked comments.
            string cmdText = "select count(id) from NT_MoodComment where islock!=1 and MiniBlogID=" + mid;
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, cmdText, null));
        }
        
        /// <summary>
        /// 添加微博客留言
        /// </summary>
        /// <param name="Content"></param>
        /// <param name="MiniBlogID"></param>
        /// <param name="Commentator"></param>
        /// <param name="CommentID"></param>
        public void SaveMiniComment(int mid,string Content,int UserID,int CommentID)
        {
          
            SqlConnection Cn = new SqlConnection(DBConfig.CnString);
            Cn.Open();
            SqlTransaction trans = Cn.BeginTransaction();
            try
            {
                SqlParameter[] paras = new SqlParameter[7];

                paras[0] = new SqlParameter("@mid", SqlDbType.Int, 4);
                paras[0].Value = mid;
                paras[1] = new SqlParameter("@Content", SqlDbType.NVarChar, 100);
                paras[1].Value = Content;
                paras[2] = new SqlParameter("@UserID", SqlDbType.Int, 4);
                paras[2].Value = UserID;
                paras[3] = new SqlParameter("@CommentID", SqlDbType.Int, 4);
                paras[3].Value = CommentID;
                paras[4] = new SqlParameter("@PostTime", SqlDbType.DateTime, 8);
                paras[4].Value = DateTime.Now;
                paras[5] = new SqlParameter("@PostIP", SqlDbType.NVarChar, 15);
                paras[5].Value = Public.GetClientIP();
                paras[6] = new SqlParameter("@isLock", SqlDbType.Bit);
                paras[6].Value = false;
                // The Commentator column takes the commenting user, and CommentID is passed
                // through as given.
                string cmdText = "insert into NT_MoodComment(Commentator,MiniBlogID,Content,CommentID,PostTime,PostIP,isLock) values (@UserID,@mid,@Content,@CommentID,@PostTime,@PostIP,@isLock);";
                DbHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, paras);

                // The entry's Comments counter rises in the same transaction as the insert, so the
                // two stay in step.
                cmdText = "update NT_Mood set Comments=Comments+1 where ID=" + mid;
                DbHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, null);

                string mySql = "select UserID from NT_Mood where ID=@mid";
                // This looks up the entry's owner, so a notice is sent only when someone comments
                // on another user's entry.
                int tmpUserId = Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.Text, mySql, paras));
                if (tmpUserId != UserID)
                {
                    Notify(trans, EnumNotifyType.MoodComment, UserID, tmpUserId, "评论了您的心情日记", mid);
                }
                trans.Commit();
                User objUser = new User();//积分
                // Points go to the commenter after the commit.
                objUser.updateinte(UserID, 1, 0, 0, "发表心情日记评论");//积分加分提
            }
            catch (SqlException e)
            {
                // Only a SqlException triggers the explicit rollback. Other exceptions reach
                // finally, and closing the connection there discards the uncommitted transaction.
                trans.Rollback();
                throw e;
            }
            finally
            {
                if (Cn.State == ConnectionState.Open)
                    Cn.Close();
            }
        }

        /// <summary>
        /// 删除迷你博客留言
        /// </summary>
        /// <param name="bid"></param>
        public void DelMiniComent(int bid)
        {
            //先取出微博客留言的迷你微博的ID,以便更改留言数
            SqlConnection Cn = new SqlConnection(DBConfig.CnString);
            // The entry ID and the commenter are read before the transaction begins. A comment ID
            // with no row makes the (int) cast fail before anything is deleted.
            Cn.Open();
            string getMiniid = "select MiniBlogID from NT_MoodComment where ID="+bid;
            
            // The parent entry ID is kept so its Comments counter can be reduced once the comment
            // row is gone.
            int miniid=(int)DbHelper.ExecuteScalar(Cn,CommandType.Text, getMiniid, null);

            string checkUserID = "select Commentator from NT_MoodComment where ID=" + bid;
            // Points are later deducted from the comment's author, not from whoever removes it.
            int userid = (int)DbHelper.ExecuteScalar(Cn, CommandType.Text, checkUserID, null);

            SqlTransaction trans = Cn.BeginTransaction();
            

            try
            {   
                string cmdText = "delete from NT_MoodComment where ID="+bid;
                DbHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, null);

                // The decrement is in the same transaction as the delete and undoes the increment
                // made in SaveMiniComment.
                cmdText = "update NT_Mood set Comments=Comments-1 where ID=" + miniid;
                DbHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, null);

                trans.Commit();
                User objUser = new User();//积分
                // This mirrors SaveMiniComment's call, with 1 instead of 0 as the fourth argument.
                objUser.updateinte(userid, 1, 0, 1, "删除心情日记评论");//积分加分提

            }
            catch (SqlException e)
            {
                trans.Rollback();
                throw e;
            }
            finally
            {
                if (Cn.State == ConnectionState.Open)
                    Cn.Close();
            }

        }

        /// <summary>
        /// 心情管理
        /// </summary>
        public DataTable Search(int searchCondition, string keyword, int orderType, int pageIndex, int pageSize, out int recordCount, out int pageCount)
        {
            // The field list, table expression, key and sort order are handed as text to
            // Pagination.ProcPage, which fills recordCount and pageCount.
            string _fld = "a.ID,a.UserID,a.Content,a.PostTime,a.IsLock,a.Comments,a.isRec,b.UserName";
            string _tbl = "NT_Mood a inner join NT_User b on a.UserID=b.UserID";

            // A null or blank keyword adds no filter, and so does any searchCondition other than 1
            // or 2. The where clause is appended to the table expression itself.
            if (keyword != null && keyword.Trim() != string.Empty)
            {
                // Single quotes are doubled so the keyword stays inside the quoted literal; for
                // example, O'Neil becomes O''Neil.
                string _keyword = keyword.Replace("'", "''");
                if (searchCondition == 1)
                    _tbl += " where b.UserName like '%" + _keyword + "%'";
                else if (searchCondition == 2)
                    _tbl += " where a.Content like '%" + _keyword + "%'";
            }

            string _pk = "a.ID";
            string _order = "order by a.ID Desc";
            // orderType 1, 2 and 3 pick a sort. Any other value, including 0, keeps newest ID
            // first.
            switch (orderType)
            {
                case 1:
                    _order = "order by a.PostTime Desc";
                    break;
                case 2:
                    _order = "order by b.UserName Desc";
                    break;
                case 3:
                    _order = "order by a.Comments Desc";
                    break;
            }

            return Pagination.ProcPage(_fld, _tbl, _pk, _order, pageIndex, pageSize, out recordCount, out pageCount);
            

        }

        /// <summary>
        /// 更新是否被推荐字段
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="NUM"></param>
        public void updateMiniRec(int ID,int NUM)
        {//0表示不推荐,1表示被推荐
            // NUM is written as given; per the note above, 0 means not recommended and 1 means
            // recommended.
            string cmdText = "update NT_Mood set isRec=" + NUM + " where ID=" + ID;
            DbHelper.ExecuteNonQuery(CommandType.Text, cmdText, null);
        }
        /// <summary>
        /// 更改隐藏状态
        /// </summary>
        /// <param name="lockSate"></param>
        public int ChangeLock(int userId, int miniBlogId, bool lockSate)
        {
            // The flag becomes 0 or 1 so it can be placed in the SQL text.
            int lockIt = 0;
            if (lockSate)
                lockIt = 1;
            SqlConnection Cn = new SqlConnection(DBConfig.CnString);
            Cn.Open();
            SqlTransaction trans = Cn.BeginTransaction();

            try
            {
                // The entry and all its comments get the same flag in one transaction. The return
                // value sums both updates; for example, an entry with 2 comments gives 3.
                string cmdText = "update NT_Mood set IsLock=" + lockIt + " where ID=" + miniBlogId;
                int retVal = DbHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, null);


                cmdText = "update NT_MoodComment set IsLock=" + lockIt + " where MiniBlogID=" + miniBlogId;
                retVal = retVal + DbHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, null);

                //递交事务
                trans.Commit();
                return retVal;
            }
            catch
            {
                trans.Rollback();
                throw;
            }
            finally
            {
                if (Cn.State == ConnectionState.Open)
                    Cn.Close();
            }
        }
    }
}
