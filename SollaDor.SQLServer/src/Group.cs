/*
 * Reads and writes group discussion posts in NT_GroupDiscuss. The code treats a row with
 * BelongTopic 0 as a topic head and uses BelongTopic to tie each reply to its head's ID. Add and
 * Replay build parameters with getParameters, insert a row and read back its identity. In the same
 * transaction they may add a feed entry, and Replay also updates the head and notifies its author;
 * the points update through User runs after commit. The Del overloads first read the post with
 * Info and branch on its BelongTopic, while Edit, Lock, UnLock, Top and UnTop are single
 * statements outside any transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.SQLServer;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;
using SollaDor.Config;
using SollaDor.Common;
using System.Data.Common;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// 数据访问类
    /// </summary>
    public class Group : DbBase, IGroup
    {
        /// <summary>
        /// Inserts a new topic and returns its identity. The connection and transaction are owned
        /// here and released in the finally block.
        /// </summary>
        public int Add(GroupDiscussInfo Info)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction tran = cn.BeginTransaction();
            try
            {
                // getParameters builds all twenty parameters, but the insert names only twelve of
                // them; the rest are sent without being referenced.
                SqlParameter[] parms= getParameters(Info);

                // The trailing Select @@IDENTITY runs in the same batch, so the first value
                // ExecuteScalar returns is the ID of the inserted row.
                string sql = @"Insert Into [NT_GroupDiscuss]([GroupID],[UserID],[Topic],[Content],[DiscussType],[BelongTopic],[PostTime],[PostIP],[Replys],[State],[TopNum],[SeriesNum])
                        Values(@GroupID,@UserID,@Topic,@Content,@DiscussType,@BelongTopic,@PostTime,@PostIP,@Replys,@State,@TopNum,@SeriesNum)
                        Select @@IDENTITY";
                
                int ID =Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text, sql, parms));



                // The privacy check receives tran, so it runs inside this transaction. The feed
                // entry, which carries the new ID and the group ID as a string, is written only
                // when the "ActDeliver" check returns true.
                JUser jus = new JUser();
                if (jus.CheckPrivacyInfo(tran, Info.UserID, "ActDeliver"))
                {
                    UserDyn(tran, 0, 0, "posttopic", Info.UserID, 0, ID, "发表了新主题",Info.GroupID.ToString());
                }

                // The insert and the feed entry become visible together here.
                tran.Commit();


                User us = new User();
                // This points update runs after Commit and is not given tran, so the post stays
                // committed whatever it does.
                us.updateinte(Info.UserID, 2, 0, 0, "群组发表主题");

                return ID;

            }
            catch (SqlException err)
            {
                // Only SqlException triggers the rollback here. Other exceptions go straight to
                // the finally block.
                tran.Rollback();
                throw (err);
            }
            finally
            {
                // The finally block runs on every path, including the successful return, so the
                // connection is closed each time.
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        /// <summary>
        /// Changes the content of a post and stamps its modify time and IP. The WHERE clause needs
        /// both ID and UserID to match, so the call returns 0 when the post is missing or belongs
        /// to another user, and 1 otherwise.
        /// </summary>
        public int Edit(string Content,int UserID, int ID)
        {
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@Content",SqlDbType.NText),
                new SqlParameter("@UserID",SqlDbType.Int,4),
                new SqlParameter("@ID",SqlDbType.Int,4),
                new SqlParameter("@LastModifyTime",SqlDbType.DateTime,8),
                new SqlParameter("@LastModifyIP",SqlDbType.VarChar,15)
            };
            parms[0].Value = Content;
            parms[1].Value = UserID;
            parms[2].Value = ID;
            parms[3].Value = DateTime.Now;
            // The column is 15 characters wide, which is the length of the longest dotted IPv4
            // address, for example 255.255.255.255.
            parms[4].Value = Public.GetClientIP();

            string sql = "Update [NT_GroupDiscuss] Set [Content]=@Content,[LastModifyTime]=@LastModifyTime,[LastModifyIP]=@LastModifyIP Where [ID]=@ID And [UserID]=@UserID";

            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, parms);
        }

        /// <summary>
        /// Removes feed entries for the post. The branch follows this rule: when the post's
        /// BelongTopic is 0 or equals its own ID it is treated as a topic head, and it and every
        /// row whose BelongTopic is its ID are deleted; otherwise the post is only marked with
        /// State 3. Always returns 1.
        /// </summary>
        public int Del(int ID)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction tran = cn.BeginTransaction();
            try
            {
                GroupDiscussInfo model = new GroupDiscussInfo();
                Group dbc = new SollaDor.SQLServer.Group();
                // Info reads through DbHelper without tran, so this lookup happens outside the
                // transaction that the following deletes use.
                model = dbc.Info(ID);

                // Feed rows go first; the two dynType values are the ones Add and Replay pass to
                // UserDyn.
                string sql = "delete from NT_Dyn where cid=" + ID +" and (dynType='posttopic' or dynType='replytopic')" ;
                DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, null);
               
                // Example: for ID 10 stored with BelongTopic 0, the first statement removes row 10
                // and every reply with BelongTopic 10. A reply 12 stored with BelongTopic 10 only
                // gets State 3, and its head and siblings stay.
                if(ID==model.BelongTopic || (model.ID==ID && model.BelongTopic==0))
                    sql = "Delete From [NT_GroupDiscuss]  Where [ID]=" + ID + " Or [BelongTopic]=" + ID;
               
                else
                    sql = "Update [NT_GroupDiscuss] Set [State]=3 Where [ID]=" + ID;

                DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, null);

                tran.Commit();
                return 1;

                
            }
            catch (SqlException err)
            {
                tran.Rollback();
                throw (err);
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        /// <summary>
        /// Deletes on behalf of a user and returns the rows the first statement affected. That is 0
        /// when the post is missing or the user does not own it.
        /// </summary>
        public int Del(int ID,int UserID)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction tran = cn.BeginTransaction();
            try
            {
                GroupDiscussInfo model = new GroupDiscussInfo();
                Group dbc = new SollaDor.SQLServer.Group();
                model = dbc.Info(ID);

                string sql = "";
                int Result = 0;
                bool IsDelAll = false;

                // Unlike Del(int), only BelongTopic 0 counts as a head here. A row whose
                // BelongTopic equals its own ID takes the State 3 path.
                if (model.BelongTopic  == 0)
                {

                    IsDelAll = true;
                    sql = "Delete From [NT_GroupDiscuss]  Where [ID]=" + ID + " And [UserID]=" + UserID;
                }
                else
                {
                    sql = "Update [NT_GroupDiscuss] Set [State]=3 Where [ID]=" + ID + " And [UserID]=" + UserID;
                }


                // The UserID filter on both statements makes Result 0 for a post the user does not
                // own.
                Result = DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, null);



                // Feed rows and replies are removed only when the user's own post was actually
                // hit, so a call on someone else's post leaves everything unchanged.
                if (Result > 0)
                {

                    sql = "delete from NT_Dyn where cid=" + ID + " and (dynType='posttopic' or dynType='replytopic')";
                    DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, null);

                    if (IsDelAll)
                    {
                        // The cascade removes replies by any user, but only after the head has
                        // been deleted.
                        sql = "Delete From [NT_GroupDiscuss] Where [BelongTopic]=" + ID;
                        DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, null);
                    }



                }


                tran.Commit();


                User us = new User();
                // This runs after Commit for every call that reaches it, including calls where
                // Result is 0.
                us.updateinte(UserID, 2, 0, 1, "删除主题");
                
                return Result;
            }
            catch (SqlException err)
            {
                tran.Rollback();
                throw (err);
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        /// <summary>
        /// Inserts a reply under Info.BelongTopic. It then moves the head's last-post fields,
        /// increments Replys and notifies the head's author, all in one transaction.
        /// </summary>
        public int Replay(GroupDiscussInfo Info)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction tran = cn.BeginTransaction();
            try
            {

                // The head is read before the insert and outside tran. Its UserID picks who gets
                // the notification.
                GroupDiscussInfo model = this.Info(Info.BelongTopic);

                SqlParameter[] parms = getParameters(Info);

                // This insert includes ReplyTack and leaves out TopNum, unlike Add.
                string sql = @"Insert Into [NT_GroupDiscuss]([GroupID],[Topic],[UserID],[Content],[DiscussType],[BelongTopic],[PostTime],[PostIP],[SeriesNum],[Replys],[State],[ReplyTack])
                    Values(@GroupID,@Topic,@UserID,@Content,@DiscussType,@BelongTopic,@PostTime,@PostIP,@SeriesNum,@Replys,@State,@ReplyTack)Select @@IDENTITY";
                int ID =Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text, sql, parms));

                // The same parameter array is reused. LastPostTime and LastPostIP therefore come
                // from Info's LastPost fields, which the caller must fill, while LastPoster takes
                // the replier's @UserID.
                sql = "Update [NT_GroupDiscuss] Set [LastPostTime]=@LastPostTime,[LastPostIP]=@LastPostIP,[LastPoster]=@UserID,[Replys]=[Replys]+1 Where ID=@BelongTopic";
                int Result = DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, parms);

                // A user replying to their own topic is not notified.
                if (model.UserID != Info.UserID)
                {
                    Notify(tran, EnumNotifyType.ReplyTopic, Info.UserID, model.UserID, "回复了你的主题",
                        new int[] { Info.BelongTopic });
                }


                JUser jus = new JUser();
                if (jus.CheckPrivacyInfo(tran, Info.UserID, "ActDeliver"))
                {
                    UserDyn(tran, 0, 0, "replytopic", Info.UserID, 0, ID, "回复主题",Info.GroupID.ToString());
                }

                tran.Commit();

                User us = new User();
                us.updateinte(Info.UserID, 1, 0, 0, "回复主题");

                // The return adds the head-update count to the new ID. Example: new ID 57 with the
                // head found gives 58, and 57 when no head row matched.
                return Result+ID;
            }
            catch (SqlException err)
            {
                tran.Rollback();
                throw (err);
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        public int Lock(int ID)
        {
            // Locks the row with this ID and every row whose BelongTopic is this ID, that is, the
            // topic and all its replies. The enum value is written into State.
            string sql = "Update [NT_GroupDiscuss] Set [State]=" + (int)EnumIsLock.Lock + " Where [ID]=" + ID + " Or [BelongTopic]=" + ID;
            // Returns rows affected; for example, a topic with 3 replies gives 4.
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }

        public int UnLock(int ID)
        {
            // State also holds the soft-delete value 3 written by Del. Both Lock and UnLock
            // replace whatever State each matched row had, 3 included.
            string sql = "Update [NT_GroupDiscuss] Set [State]=" + (int)EnumIsLock.UnLock + " Where [ID]=" + ID + " Or [BelongTopic]=" + ID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }

        public int Top(int ID)
        {
            // Only the row itself is pinned; its replies' TopNum is left as it is.
            string sql = "Update [NT_GroupDiscuss] Set [TopNum]=1 Where [ID]=" + ID ;
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }

        public int UnTop(int ID)
        {
            string sql = "Update [NT_GroupDiscuss] Set [TopNum]=0 Where [ID]=" + ID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public GroupDiscussInfo Info(int ID)
        {
            // When no row matches, this default-constructed model is returned unchanged. Del and
            // Replay branch on it.
            GroupDiscussInfo model = new GroupDiscussInfo();
            string sql = "Select [ID],[GroupID],[UserID],[Topic],[Content],[DiscussType],[LastModifyTime],[BelongTopic],[PostTime],[PostIP],[LastPostTime],[LastPostIP],[LastPoster],[Replys],[State],[LastModifyIP],[ReplyID],[ReplyTack],[SeriesNum],[TopNum]"
            + "From [NT_GroupDiscuss] Where [ID]=" + ID;
            IDataReader rdr = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            if (rdr.Read())
            {

                // Unguarded columns must be non-null. DBNull would turn into an empty string, and
                // Convert.ToInt32 or Convert.ToDateTime would then throw FormatException.
                model.ID = Convert.ToInt32(rdr["ID"].ToString());
                model.GroupID = Convert.ToInt32(rdr["GroupID"].ToString());
                model.UserID = Convert.ToInt32(rdr["UserID"].ToString());
                // Guarded columns leave the model's default value in place when they are NULL.
                if (rdr["Topic"] != DBNull.Value)
                    model.Topic = rdr["Topic"].ToString();
                if (rdr["Content"] != DBNull.Value)
                    model.Content = rdr["Content"].ToString();
                model.DiscussType = Convert.ToInt32(rdr["DiscussType"].ToString());
                if (rdr["LastModifyTime"] != DBNull.Value)
                    model.LastModifyTime = Convert.ToDateTime(rdr["LastModifyTime"].ToString());
                model.BelongTopic = Convert.ToInt32(rdr["BelongTopic"].ToString());
                model.PostTime = Convert.ToDateTime(rdr["PostTime"].ToString());
                if (rdr["PostIP"] != DBNull.Value)
                    model.PostIP = rdr["PostIP"].ToString();
                if (rdr["LastPostTime"] != DBNull.Value)
                    model.LastPostTime = Convert.ToDateTime(rdr["LastPostTime"].ToString());
                if (rdr["LastPostIP"] != DBNull.Value)
                    model.LastPostIP = rdr["LastPostIP"].ToString();
                if (rdr["LastPoster"] != DBNull.Value)
                    model.LastPoster = Convert.ToInt32(rdr["LastPoster"].ToString());
                model.Replys = Convert.ToInt32(rdr["Replys"].ToString());
                model.State = Convert.ToInt32(rdr["State"].ToString());
                if (rdr["LastModifyIP"] != DBNull.Value)
                    model.LastModifyIP = rdr["LastModifyIP"].ToString();
                if (rdr["ReplyID"] != DBNull.Value)
                    model.ReplyID = Convert.ToInt32(rdr["ReplyID"].ToString());
                if (rdr["ReplyTack"] != DBNull.Value)
                    model.ReplyTack = rdr["ReplyTack"].ToString();
                if (rdr["SeriesNum"] != DBNull.Value)
                    model.SeriesNum = Convert.ToInt32(rdr["SeriesNum"].ToString());
                model.TopNum = Convert.ToInt32(rdr["TopNum"].ToString());

            }
            rdr.Close();
            return model;
        }

        



        /// <summary>
        /// 组合参数
        /// </summary>
        private SqlParameter[] getParameters(GroupDiscussInfo Info)
        {
            // The array order is fixed and the assignments below index it by position, so an
            // insertion here must shift every index. Add and Replay bind by name, so each name
            // must match a placeholder in their SQL.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@ID",SqlDbType.Int,4),
                new SqlParameter("@GroupID",SqlDbType.Int,4),
                new SqlParameter("@UserID",SqlDbType.Int,4),
                new SqlParameter("@Topic",SqlDbType.NVarChar,40),
                new SqlParameter("@Content",SqlDbType.NVarChar,4000),
                new SqlParameter("@DiscussType",SqlDbType.Int,4),
                new SqlParameter("@BelongTopic",SqlDbType.Int,4),
                new SqlParameter("@PostTime",SqlDbType.DateTime,8),
                new SqlParameter("@PostIP",SqlDbType.VarChar,15),
                new SqlParameter("@LastPostTime",SqlDbType.DateTime,8),
                new SqlParameter("@LastPostIP",SqlDbType.VarChar,15),
                new SqlParameter("@LastPoster",SqlDbType.Int,4),
                new SqlParameter("@Replys",SqlDbType.Int,4),
                new SqlParameter("@State",SqlDbType.Int,4),
                new SqlParameter("@LastModifyTime",SqlDbType.DateTime,8),
                new SqlParameter("@LastModifyIP",SqlDbType.VarChar,15),
                new SqlParameter("@ReplyID",SqlDbType.Int,4),
                new SqlParameter("@ReplyTack",SqlDbType.NVarChar,100),
                new SqlParameter("@SeriesNum",SqlDbType.Int,4),
                new SqlParameter("@TopNum",SqlDbType.Int,4)
            };
            // A property left null puts a null Value, which SqlClient treats as a missing
            // parameter rather than SQL NULL. Callers must therefore fill every field the SQL
            // uses.
            parms[0].Value = Info.ID;
            parms[1].Value = Info.GroupID;
            parms[2].Value = Info.UserID;
            parms[3].Value = Info.Topic;
            parms[4].Value = Info.Content;
            parms[5].Value = Info.DiscussType;
            parms[6].Value = Info.BelongTopic;
            parms[7].Value = Info.PostTime;
            parms[8].Value = Info.PostIP;
            parms[9].Value =Info.LastPostTime;
            parms[10].Value = Info.LastPostIP;
            parms[11].Value = Info.LastPoster;
            parms[12].Value = Info.Replys;
            parms[13].Value = Info.State;
            parms[14].Value = Info.LastModifyTime;
            parms[15].Value = Info.LastModifyIP;
            parms[16].Value = Info.ReplyID;
            parms[17].Value = Info.ReplyTack;
            parms[18].Value = Info.SeriesNum;
            parms[19].Value = Info.TopNum;
            return parms;
        }

        
    }
}
