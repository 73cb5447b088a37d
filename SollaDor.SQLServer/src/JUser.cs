/*
 * User-facing reads and a few writes: moods, blogs, activity details, notice and friend-request
 * counts, blog footprints, profile loading, pokes and privacy checks, mostly one stored procedure
 * per method through DbHelper. AddPoke opens its own connection and transaction so the daily-limit
 * check, the poke insert and the optional activity entry share it. CheckPrivacyInfo takes a
 * transaction so that AddPoke here and Gift.SaveGift can call it inside theirs. GetUserInfo maps
 * one row onto a UserInfo model and closes its reader, while the other reader methods hand open
 * readers to the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using SollaDor.Factory;
using SollaDor.Profile;
using SollaDor.Config;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.SQLServer
{
    public class JUser : DbBase, IJUser
    {
        /// <summary>
        /// 取得人的心情
        /// </summary>
        /// <returns></returns>
        public IDataReader GetMoodInfo(int UserID)
        {
            SqlParameter parm = new SqlParameter("@UserID", UserID);
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_GetTopMood", parm);
        }
        /// <summary>
        /// 根据ID取得心情
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DataTable GetMoodIDInfo(int ID)
        {
            SqlParameter parm = new SqlParameter("@ID", ID);
            return DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_GetTopIDMood", parm);
        }
        /// <summary>
        /// 根据ID取得博客
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DataTable GetBlogIDInfo(int ID)
        {
            SqlParameter parm = new SqlParameter("@ID", ID);
            return DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_GetTopIDBlog", parm);

        }
        /// <summary>
        /// 显示动态（根据参数判断 1视频,2音乐,3图片,4话题）
        /// </summary>
        /// <param name="ID">动态ID</param>
        /// <param name="flg">视频,音乐,图片,话题</param>
        /// <returns></returns>
        public DataTable GetDynInfoId(int ID, int flg)
        {
            SqlParameter[] parm = new SqlParameter[]{
             new SqlParameter("@ID",SqlDbType.Int,4),
             new SqlParameter("@Flg",SqlDbType.Int,4)               
            };
            parm[0].Value = ID;
            parm[1].Value = flg;
            return DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_GetDynInfoId", parm);

        }
        /// <summary>
        /// 取得提示信息
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int NoticeInfo(int UserID)
        {
            SqlParameter parm = new SqlParameter("@UserID", UserID);
            // Convert.ToInt32 turns a null scalar into 0.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.StoredProcedure, "SollaDor_noteinfo", parm));
            
        }
        /// <summary>
        /// 好友申请
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="sType">0待审核，1已审核，2全部</param>
        /// <returns></returns>
        public int FriendRequest(int UserID, int sType)
        {
            SqlParameter[] parm ={
                new SqlParameter("@UserID",SqlDbType.Int,4),
                new SqlParameter("@type",SqlDbType.Int,4)
            };
            parm[0].Value = UserID;
            parm[1].Value = sType;
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.StoredProcedure, "SollaDor_FriendNote", parm));


        }
        /// <summary>
        /// 留言数
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int GetNoteNumber(int UserID)
        {
            SqlParameter[] parm ={
                new SqlParameter("@UserID",SqlDbType.Int,4),
                new SqlParameter("@noteDate",SqlDbType.Int,4)
            };
            parm[0].Value=UserID;
            // The window comes from UiConfig.noteDate, converted to int on each call.
            parm[1].Value=System.Convert.ToInt32(UiConfig.noteDate);
            int Num = System.Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.StoredProcedure, "SollaDor_GetNoteNumber",parm));
            return Num; 

        }
        /// <summary>
        /// 进入个人最新足迹
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="Num"></param>
        /// <returns></returns>
        public IDataReader BlogFootList(int UserID, int Num)
        {
            SqlParameter[] parm ={
                new SqlParameter("@UserID",SqlDbType.Int,4),
                new SqlParameter("@Num",SqlDbType.Int,4)
            };
            parm[0].Value = UserID;
            parm[1].Value = Num;
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_BlogFoot", parm);
            
        }
        /// <summary>
        /// Parameters are bound by name for stored procedures, so their order in the array need not
        /// match the signature.
        /// </summary>
        public IDataReader blogFootID(int BlogID, int Num, int UserID)
        {
            SqlParameter[] parm ={
                new SqlParameter("@BlogID",SqlDbType.Int,4),
                new SqlParameter("@Num",SqlDbType.Int,4),
                new SqlParameter("@UserID",SqlDbType.Int,4)
            };
            parm[0].Value = BlogID;
            parm[1].Value = Num;
            parm[2].Value = UserID;
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_BlogFootID", parm);
        }
        /// <summary>
        /// 进入个人最新足迹
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="Num"></param>
        /// <returns></returns>
        public IDataReader BlogMoreID(int UserID, int blogID, int Num)
        {
            SqlParameter[] parm ={
                new SqlParameter("@BlogID",SqlDbType.Int,4),
                new SqlParameter("@UserID",SqlDbType.Int,4),
                new SqlParameter("@Num",SqlDbType.Int,4)
            };
            // blogID fills the first slot although it is the second method argument; binding is by
            // name, so this is harmless.
            parm[0].Value = blogID;
            parm[1].Value = UserID;
            parm[2].Value = Num;
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_BlogMore", parm);
        }
        public Model.UserInfo GetUserInfo(int UserID)
        {
            // UserID is set before reading, so an unknown user yields a model where only UserID is
            // set and every other field keeps its default.
            Model.UserInfo info = new Model.UserInfo();
            info.UserID = UserID;
            SqlParameter parm = new SqlParameter("@UserID", UserID);
            IDataReader reader = DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_UserInfo", parm);
            if (reader.Read())
            {
                info.Email = reader["Email"].ToString();
                info.Password = reader["Password"].ToString();
                info.Username = reader["Username"].ToString();
                // State is cast from the int column to EnumUserState.
                info.State = (EnumUserState)((int)reader["State"]);//状态  0 离线 ，1 在线，2为锁定
                // Only LastLoginTime, LastLoginIp, City, Portrait and FilePath are checked for
                // DBNull; the other columns are cast directly, and a NULL there throws
                // InvalidCastException.
                if (reader["LastLoginTime"] != DBNull.Value) info.LastLoginTime = (DateTime)reader["LastLoginTime"];//最后上线时间
                if (reader["LastLoginIp"] != DBNull.Value) info.LastLoginIp = reader["LastLoginIp"].ToString();//最后上线ip
                info.LoginTimes = (int)reader["LoginTimes"];//登陆次数
                info.Province = (int)reader["Province"];//省份
                if (reader["City"] != DBNull.Value) info.City = (int)reader["City"];//城市
                info.RegTime = (DateTime)reader["RegTime"];//注册时间
                info.RegIP = reader["RegIP"].ToString();//注册Ip
                if (reader["Portrait"] != DBNull.Value)
                    info.Portrait = (int)reader["Portrait"];//头象
                if (reader["FilePath"] != DBNull.Value)
                    info.PortraitDir = (string)reader["FilePath"];//用户头象路径
            }
            // The reader is closed here because the method reads it itself rather than returning
            // it.
            reader.Close();
            return info;
        }
        #region 打招呼
        public int AddPoke(int UserID, int FriendID, int gType, int isPub, string poketo, string pokefrom)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();
            try
            {
                int Num = 0;
                SqlParameter[] parm ={
                    new SqlParameter("@UserID",SqlDbType.Int,4),
                    new SqlParameter("@FriendID",SqlDbType.Int,4),
                    new SqlParameter("@PostTime",SqlDbType.DateTime,8),
                    new SqlParameter("@PostIP",SqlDbType.Char,15),
                    new SqlParameter("@IsRead",SqlDbType.TinyInt),
                    new SqlParameter("@gType",SqlDbType.Int,4),
                    new SqlParameter("@isPub",SqlDbType.TinyInt),
                    new SqlParameter("@poketo",SqlDbType.NVarChar,50),
                    new SqlParameter("@pokefrom",SqlDbType.NVarChar,50),

                };
                parm[0].Value = UserID;
                parm[1].Value = FriendID;
                parm[2].Value = DateTime.Now;
                // The client IP goes into a Char(15) parameter.
                parm[3].Value = Public.GetClientIP();
                // Every new poke starts unread.
                parm[4].Value = 0;
                parm[5].Value = gType;
                parm[6].Value = isPub;
                parm[7].Value = poketo;
                parm[8].Value = pokefrom;
                #region 
                SqlParameter parm1 = new SqlParameter("@UserID", UserID);
                // The sender's poke count is read on the same transaction as the insert that
                // follows.
                int UserPokeNum = System.Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.StoredProcedure, "SollaDor_PokeNum",parm1));
                // The limit is read from the XML setting pokeNumber on every call, and the
                // comparison is strict: with a limit of 10, a count of 10 passes and 11 returns
                // -100.
                if (UserPokeNum > Convert.ToInt32(Public.GetXMLValue("pokeNumber")))//每天发送打招呼的数量不能超过pokeNumber
                {
                    // Nothing has been written yet; returning here leaves the transaction
                    // uncommitted, and the finally block closes the connection.
                    return -100;
                }
                #endregion


                // Num is the procedure's scalar. It is passed to UserDyn as the activity subject
                // and returned to the caller.
                Num = Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.StoredProcedure, "SollaDor_AddPoke", parm).ToString());

                // An activity entry is written only when isPub is 1 and the sender's ActLeaveWord
                // setting is 1; gType goes in as text in the last argument.
                if (isPub == 1)
                {
                    JUser user = new JUser();
                    if (user.CheckPrivacyInfo(trans, UserID, "ActLeaveWord"))
                    {
                        int SubID = this.UserDyn(trans, 0, 0, "poke", UserID, FriendID, Num, "打招呼", gType.ToString());
                    }
                }
                // Commit happens only after the insert and the optional activity entry have both
                // succeeded.
                trans.Commit();
                return Num;
            }
            catch (SqlException ex)
            {
                // A SqlException rolls back the poke and any activity entry before being rethrown.
                trans.Rollback();
                throw ex;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }
        public int ChanagePokeState(int ID, int UserID)
        {
            SqlParameter[] parm ={
             new SqlParameter("@ID",SqlDbType.Int,4),
             new SqlParameter("@UserID",SqlDbType.Int,4)
            };
            parm[0].Value = ID;
            parm[1].Value = UserID;
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_PokeUpdateChangeState", parm);
        }
        public int DelPoke(int ID, int UserID)
        {
            SqlParameter[] parm = {
              new SqlParameter("@UserID",SqlDbType.Int,4),
              new SqlParameter("@ID",SqlDbType.Int,4)
            };
            parm[0].Value = UserID;
            parm[1].Value = ID;
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_DelPoke", parm);
        }
        #endregion
        /// <summary>
        /// 在线好友数量
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public DataTable GetOnlineNumber(int UserID)
        {
            SqlParameter[] parm ={
                new SqlParameter("@UserID",SqlDbType.Int,4),
                new SqlParameter("@Num",SqlDbType.Int,4)
            };
            parm[0].Value = UserID;
            // The procedure always receives 20 as @Num; callers cannot change it.
            parm[1].Value = 20;
            return DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_OnlineNumber", parm);

        }
        /// <summary>
        /// 验证隐私（1显示动态，0不显示）
        /// </summary>
        /// <param name="trans">事务</param>
        /// <param name="UserID">动态发布者</param>
        /// <param name="Type">动态类型</param>
        public bool CheckPrivacyInfo(SqlTransaction trans, int UserID, string Type)
        {
            // Type becomes a column name in square brackets. Any "]" is doubled so the name stays
            // a single bracketed identifier, and null turns into an empty name. UserID is spliced
            // in as an integer.
            string sql = "select [" + (Type ?? string.Empty).Replace("]", "]]") + "] from NT_usersetting where UserID=" + UserID + "";
            // Any result other than 1 gives false, including a null scalar, which Convert.ToInt32
            // turns into 0.
            int flg = Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.Text, sql, null));
            if (flg == 1)
            {
                return true;
            }
            return false;
        }
        public int GetUserCount()
        {
            // count(UserID) counts the NT_user rows whose UserID is not NULL.
            string sql = "select count(UserID) from NT_user";
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, null));
        }
    }
}
