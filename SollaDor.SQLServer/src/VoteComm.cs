/*
 * Stores and reads comments on votes in NT_VoteComm, where PID links a reply to its parent and
 * top-level comments have PID 0. Add inserts through getParameters inside its own transaction.
 * When the two user ids it gets differ, it also records a vote notice in that transaction before
 * committing. The other methods are single statements without a transaction: counting and listing
 * replies under a parent, deleting a comment for its author, and reading one user's top-level
 * comment on a vote.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Common;
using SollaDor.Profile;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Config;
namespace SollaDor.SQLServer
{
    public class VoteComm : DbBase, IVoteComm
    {
        /// <summary>
        /// Returns the number of rows the insert affected, not the new comment's key, because
        /// ExecuteNonQuery is used and the statement selects no identity.
        /// </summary>
        public int Add(VoteCommInfo Info,int uid)
        {
            SqlConnection Conn = new SqlConnection(DBConfig.CnString);
            Conn.Open();
            SqlTransaction Trans = Conn.BeginTransaction();
            try
            {
                SqlParameter[] parameters = getParameters(Info);
                string SqlString = "Insert Into [NT_VoteComm]([UserID],[VoteID],[Content],[PID],[AddTime]) Values(@UserID,@VoteID,@Content,@PID,@AddTime)";
                int ReplyID = Convert.ToInt32(DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, parameters));                
                // No notice is written when uid equals Info.UserID. Otherwise Notify is handed the
                // transaction and runs before Commit, and a SqlException from either step rolls
                // back the insert too.
                if (uid != Info.UserID)
                { Notify(Trans, EnumNotifyType.Vote, Info.UserID, uid, "评论了投票", Info.VoteID); }
                Trans.Commit();              
                return ReplyID;        
            }
            catch (SqlException ex)
            {
                Trans.Rollback();
                throw ex;
            }
            finally
            {
                if (Conn.State == ConnectionState.Open)
                    Conn.Close();
            }
        }
      
        /// <summary>
        /// Returns the number of comments whose parent is PID, or 0 when there are none.
        /// </summary>
        public int ReplyCnt(int PID)
        {
            string SqlString = "Select Count([ID]) From [NT_VoteComm] Where [PID]=" + PID;
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, SqlString, null));
        }
        /// <summary>
        /// The UserID condition limits deletion to the comment's author. A mismatched pair deletes
        /// nothing and reports nothing to the caller.
        /// </summary>
        public void Del(int ID, int UserID)
        {
            string SqlString = "Delete From [NT_VoteComm] Where [ID]=" + ID + " And [UserID]=" + UserID;
            DbHelper.ExecuteNonQuery(CommandType.Text, SqlString, null);
        }
        /// <summary>
        /// Reads the given user's top-level (PID 0) comment on a vote. If several exist, the first
        /// row read is used, and if none exist, an unfilled VoteCommInfo is returned.
        /// </summary>
        public VoteCommInfo Info(int UserID,int VoteID)
        {
            VoteCommInfo Info = new VoteCommInfo();
            string SqlString = "Select [ID],[UserID],[VoteID],[Content],[PID],[AddTime] From [NT_VoteComm] Where [UserID]=" + UserID + " And VoteID=" + VoteID + " And [PID]=0";
            IDataReader Reader = DbHelper.ExecuteReader(CommandType.Text, SqlString, null);
            if (Reader.Read())
            {
                Info.ID = Convert.ToInt32(Reader["ID"].ToString());
                Info.UserID = Convert.ToInt32(Reader["UserID"].ToString());
                Info.VoteID = Convert.ToInt32(Reader["VoteID"].ToString());
                if (Reader["Content"] != DBNull.Value) Info.Content = Reader["Content"].ToString();
                Info.PID = Convert.ToInt32(Reader["PID"].ToString());
                Info.AddTime = Convert.ToDateTime(Reader["AddTime"].ToString());
            }
            Reader.Close();
            return Info;
        }
        /// <summary>
        /// Returns the comments under one parent in ascending ID order.
        /// </summary>
        public List<VoteCommInfo> List(int PID)
        {

            List<VoteCommInfo> List = new List<VoteCommInfo>();
            string SqlString = "Select [ID],[UserID],[VoteID],[Content],[PID],[AddTime] From [NT_VoteComm] Where [PID]=" + PID + " Order By [ID] Asc";
            IDataReader Reader = DbHelper.ExecuteReader(CommandType.Text, SqlString, null);
            while (Reader.Read())
            {
                VoteCommInfo Info = new VoteCommInfo();
                Info.ID = Convert.ToInt32(Reader["ID"].ToString());
                Info.UserID = Convert.ToInt32(Reader["UserID"].ToString());
                Info.VoteID = Convert.ToInt32(Reader["VoteID"].ToString());
                if (Reader["Content"] != DBNull.Value) Info.Content = Reader["Content"].ToString();
                Info.PID = Convert.ToInt32(Reader["PID"].ToString());
                Info.AddTime = Convert.ToDateTime(Reader["AddTime"].ToString());
                List.Add(Info);
            }
            Reader.Close();
            return List;
        }
        private SqlParameter[] getParameters(VoteCommInfo Info)
        {

            // Content is declared as NVarChar(200). Unlike the album description, no empty-string
            // substitution is made when it is null.
            SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@ID", SqlDbType.Int,4),
                new SqlParameter("@UserID", SqlDbType.Int,4),
                new SqlParameter("@VoteID", SqlDbType.Int,4),
                new SqlParameter("@Content", SqlDbType.NVarChar,200),
                new SqlParameter("@PID", SqlDbType.Int,4),
                new SqlParameter("@AddTime", SqlDbType.DateTime,8)
            };
            parameters[0].Value = Info.ID;
            parameters[1].Value = Info.UserID;
            parameters[2].Value = Info.VoteID;
            parameters[3].Value = Info.Content;
            parameters[4].Value = Info.PID;
            parameters[5].Value = Info.AddTime;
            return parameters;
        }
    }
}
