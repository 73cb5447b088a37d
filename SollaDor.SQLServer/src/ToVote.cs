/*
 * Records a user's participation in a vote inside one SQL Server transaction. Add looks for an
 * existing NT_ToVote row for the user and vote, then either inserts one or updates it, and raises
 * the counters in NT_Vote and Nt_VoteOption to match. On a first entry it also reads the vote's
 * creator and writes a dynamic entry and a notification through inherited helpers on the same
 * transaction. IsVote and Info read the stored row later without a transaction. getParameters
 * builds the parameter set shared by Add's statements, and getIdList turns the option string into
 * the IN list.
 */
using System;

using System.Data;
using System.Data.SqlClient;
using System.Text;

using SollaDor.Model;
using SollaDor.Profile;
using SollaDor.Config;
using SollaDor.Factory;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Implements IToVote on top of DbBase, whose UserDyn and Notify are called with the
    /// transaction opened in Add.
    /// </summary>
    public class ToVote : DbBase, IToVote
    {
        #region IToVote 成员

        /// <summary>
        /// Returns the row count of the last insert or update on NT_ToVote, so normally 1, or 0
        /// when an update matched no row.
        /// </summary>
        public int Add(ToVoteInfo Info)
        {
            // The connection opened here is closed in finally, and every query below runs on it
            // through the transaction st.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction st = conn.BeginTransaction();

            try
            {
                #region SqlParameter

                // Each statement below takes this same array and uses only the parameter names it
                // refers to.
                SqlParameter[] parms = getParameters(Info);

                #endregion

                //检测是否已经投票
                string strSql = "Select Count([ID]) From [NT_ToVote] Where [UserID]=@UserID And [VoteID]=@VoteID";
                // A count of 0 selects the first-entry path and anything else the update path;
                // result is then overwritten by the row count of the write.
                int result = Convert.ToInt32(DbHelper.ExecuteScalar(st, CommandType.Text, strSql, parms));

                if (result == 0)
                {
                    //判断是发送投票数据和投票标记
                    if (Info.OptionID != "" && Info.Content != "")
                    {
                        // Option plus comment: both are stored, JCnt and Vcnt rise by one, and
                        // each listed option's Cnt rises by one, so "4,9" adds one to options 4
                        // and 9.
                        strSql = "Insert Into [NT_ToVote]([UserID],[VoteID],[OptionID],[Content]) Values(@UserID,@VoteID,@OptionID,@Content)";
                        result = Convert.ToInt32(DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms));
                        strSql = "Update [NT_Vote] Set [JCnt]=[JCnt]+1,[Vcnt]=[Vcnt]+1 Where ID=@VoteID";
                        DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms);
                        strSql = "Update [Nt_VoteOption] Set [Cnt]=[Cnt]+1 Where [ID] In(" + getIdList(Info.OptionID) + ")";
                        DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms);
                    }
                    else if (!string.IsNullOrEmpty(Info.OptionID))
                    {
                        // Option without a comment: the same counters move as above, but Content
                        // is left out of the insert.
                        strSql = "Insert Into [NT_ToVote]([UserID],[VoteID],[OptionID]) Values(@UserID,@VoteID,@OptionID)";
                        result = Convert.ToInt32(DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms));
                        strSql = "Update [NT_Vote] Set [JCnt]=[JCnt]+1,[Vcnt]=[Vcnt]+1 Where ID=@VoteID";
                        DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms);
                        strSql = "Update [Nt_VoteOption] Set [Cnt]=[Cnt]+1 Where [ID] In(" + getIdList(Info.OptionID) + ")";
                        DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms);
                    }
                    else
                    {
                        // Comment only: no OptionID is stored, so only JCnt rises; Vcnt and the
                        // option counts wait until an option is chosen on the update path.
                        strSql = "Insert Into [NT_ToVote]([UserID],[VoteID],[Content]) Values(@UserID,@VoteID,@Content)";
                        result = Convert.ToInt32(DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms));
                        strSql = "Update [NT_Vote] Set [JCnt]=[JCnt]+1 Where ID=@VoteID";
                        DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms);
                    }

                    #region 查询投票发起者的用户ID

                    // The creator's UserID is read so that the notification below is skipped when
                    // users take part in their own vote.
                    strSql = "Select [UserID] From [NT_Vote] Where [ID]=" + Info.VoteID;
                    int uid = Convert.ToInt32(DbHelper.ExecuteScalar(st, CommandType.Text, strSql, null));

                    #endregion

                    #region 动态/通知

                    JUser juser = new JUser();
                    // The dynamic entry is written only when CheckPrivacyInfo returns true for the
                    // voter; the notification below does not depend on that result.
                    if (juser.CheckPrivacyInfo(st, Info.UserID, "ActMovieComment"))
                    {
                        UserDyn(st, 0, 0, "joinvote", Info.UserID, 0, Info.VoteID, "参与了一个投票", Info.VoteID.ToString());
                    }
                    if (uid != Info.UserID)
                    {
                        Notify(st, EnumNotifyType.FriendVoteReply, Info.UserID, uid, "参与了一个投票", Info.VoteID);
                    }

                    #endregion
                }
                else
                {
                    //检测是否存在投票
                    strSql = "Select Count([ID]) From [NT_ToVote] Where [UserID]=@UserID And [VoteID]=@VoteID And [OptionID] is Not Null";
                    // A row with a non-null OptionID means an option was already counted, so only
                    // the comment changes and no counter moves.
                    int isvote = Convert.ToInt32(DbHelper.ExecuteScalar(st, CommandType.Text, strSql, parms));
                    if (isvote > 0)
                    {
                        //发送只包含回复的评论
                        strSql = "Update [NT_ToVote] Set [Content]=@Content Where [UserID]=@UserID And [VoteID]=@VoteID";
                        result = Convert.ToInt32(DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms));
                    }
                    else
                    {
                        //判断是发送投票数据和投票标记
                        if (Info.OptionID != "" && Info.Content != "")
                        {
                            // The existing row held only a comment, so the option is added now:
                            // Vcnt and the option counts rise, but JCnt does not, since it rose
                            // when the row was first inserted.
                            strSql = "Update [NT_ToVote] Set [OptionID]=@OptionID,[Content]=@Content Where [UserID]=@UserID And [VoteID]=@VoteID";
                            result = Convert.ToInt32(DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms));
                            strSql = "Update [NT_Vote] Set [Vcnt]=[Vcnt]+1 Where ID=@VoteID";
                            DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms);
                            strSql = "Update [Nt_VoteOption] Set [Cnt]=[Cnt]+1 Where [ID] In(" + getIdList(Info.OptionID) + ")";
                            DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms);
                        }
                        else if (Info.OptionID != "")
                        {
                            strSql = "Update [NT_ToVote] Set [OptionID]=@OptionID Where [UserID]=@UserID And [VoteID]=@VoteID";
                            result = Convert.ToInt32(DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms));
                            strSql = "Update [NT_Vote] Set [Vcnt]=[Vcnt]+1 Where ID=@VoteID";
                            DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms);
                            strSql = "Update [Nt_VoteOption] Set [Cnt]=[Cnt]+1 Where [ID] In(" + getIdList(Info.OptionID) + ")";
                            DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms);
                        }
                        else
                        {
                            // Reached when OptionID is empty, so only the stored comment is
                            // replaced.
                            strSql = "Update [NT_ToVote] Set [Content]=@Content Where [UserID]=@UserID And [VoteID]=@VoteID";
                            result = Convert.ToInt32(DbHelper.ExecuteNonQuery(st, CommandType.Text, strSql, parms));
                        }
                    }
                }
                // Committing only after every write makes the row and the counters change together
                // or not at all.
                st.Commit();
                return result;
            }
            catch (SqlException E)
            {
                // Rolling back undoes the row and counter changes already made in this call before
                // the exception is passed on.
                st.Rollback();
                throw (E);
            }
            finally
            {
                // Runs on both success and failure, closing the connection whenever it is still
                // open.
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }

        public bool IsVote(int UserID, int VoteID)
        {
            bool result = false;
            // A row holding only a comment does not count as a vote here, the same test Add uses
            // before it allows only a comment change.
            string strSql = "Select Count([ID]) From [NT_ToVote] Where [UserID]=" + UserID + " And [VoteID]=" + VoteID + " And [OptionID] is Not Null";
            int isvote = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, strSql, null));
            if (isvote > 0) result = true;
            return result;
        }

        public ToVoteInfo Info(int VoteID, int UserID)
        {
            // If no row matches, this newly constructed object is returned with its default
            // values.
            ToVoteInfo Info = new ToVoteInfo();
            string strSql = "Select [ID],[UserID],[VoteID],[OptionID],[Content] From [NT_ToVote] Where [UserID]=" + UserID + " And [VoteID]=" + VoteID;
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, strSql, null);
            if (dr.Read())
            {
                Info.ID = Convert.ToInt32(dr["ID"].ToString());
                Info.UserID = Convert.ToInt32(dr["UserID"].ToString());
                Info.VoteID = Convert.ToInt32(dr["VoteID"].ToString());
                // NULL columns are skipped, so those properties keep their defaults from
                // ToVoteInfo.
                if (dr["OptionID"] != DBNull.Value) Info.OptionID = dr["OptionID"].ToString();
                if (dr["Content"] != DBNull.Value) Info.Content = dr["Content"].ToString();
            }
            // Only the first matching row is read, and the reader is closed before returning.
            dr.Close();
            return Info;
        }
		#endregion

        #region 用户自定义函数

        /// <summary>
        /// 获取SqlParameter[]
        /// </summary>
        private SqlParameter[] getParameters(ToVoteInfo Info)
        {
            // OptionID may hold up to 3000 characters and Content up to 200; the order here fixes
            // the indices used for the values below.
            SqlParameter[] prams = {
									new SqlParameter("@ID",SqlDbType.Int,4), 
									new SqlParameter("@UserID",SqlDbType.Int,4), 
									new SqlParameter("@VoteID",SqlDbType.Int,4), 
									new SqlParameter("@OptionID",SqlDbType.NVarChar,3000), 
									new SqlParameter("@Content",SqlDbType.NVarChar,200), 
                                    };
            prams[0].Value = Info.ID;
            prams[1].Value = Info.UserID;
            prams[2].Value = Info.VoteID;
            prams[3].Value = Info.OptionID;
            prams[4].Value = Info.Content;
            return prams;
        }

        /// <summary>
        /// 将逗号分隔的选项ID转换为只含整数的列表
        /// </summary>
        private static string getIdList(string ids)
        {
            if (ids == null) return "";
            StringBuilder sb = new StringBuilder();
            foreach (string part in ids.Split(','))
            {
                int id;
                // Parts that do not parse as an int are dropped, so "12,abc,7" becomes "12,7"; a
                // comma is added only between kept values.
                if (int.TryParse(part, out id))
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(id);
                }
            }
            return sb.ToString();
        }

        #endregion
    }
}
