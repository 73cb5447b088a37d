/*
 * Reads, counts, adds and deletes comments on mood entries in NT_MoodComment, choosing SQL by a
 * Type string; only "mini" sets a statement. AddComment and DelComment each open their own
 * connection and run every statement on one transaction, so the comment row and the
 * NT_Mood.Comments counter change together or not at all. AddComment also notifies the mood's
 * owner inside that transaction. After commit, both call User.updateinte, which runs outside the
 * transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.Factory;
using SollaDor.Profile;
using SollaDor.Config;
namespace SollaDor.SQLServer
{
    /// <summary>
    /// ∆¿¬€¿‡ 
    /// </summary>
    public class Comment : DbBase,IComment
     {
        #region  µœ÷≤Â≤Œ¿‡ºÃ≥–¿¥µƒ≥È œÛ∑Ω∑®

        /// <summary>
        /// ªÒ»° «∑Ò”–∆¿¬€≈˙∏¡IDLIST
        /// </summary>
        /// <param name="IDstr">ID”Ôæð∂”¡–,”√,∑÷∏Ù</param>
        /// <param name="Type">¿‡–Õ</param>
        /// <returns>IDstr◊Ó∫Û“ª¿∏ «∑Ò”–∆¿¬€</returns>
        public IDataReader GetCommentList(int id, string Type)
        {
          
            // Only Type "mini" assigns a query, so callers must pass that value. The caller owns
            // the returned reader and must close it.
            string sql=string.Empty;
            switch (Type)
            {
                case "mini":
                    sql="select ID,Commentator,Content,MiniBlogID,PostTime from NT_MoodComment where MiniBlogID="+id;
                    break;
            }
            return DbHelper.ExecuteReader(CommandType.Text, sql);

        }
        /// <summary>
        /// ªÒ»° «∑Ò”–∆¿¬€≈˙∏¡IDLIST
        /// </summary>
        /// <param name="IDstr">ID”Ôæð∂”¡–,”√,∑÷∏Ù</param>
        /// <param name="Type">¿‡–Õ</param>
        /// <returns>IDstr◊Ó∫Û“ª¿∏ «∑Ò”–∆¿¬€</returns>
        public int GetCommentCount(int id, string Type)
        {
          
            string sql=string.Empty;
            switch(Type)
            {
                case "mini":
                    sql="select count(ID) from NT_MoodComment where MiniBlogID="+id;
                    break ;
            }
            // count(ID) returns 0 when the mood has no comments, so the result is never negative.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql));
        }

        #endregion
        #region  µœ÷≤Â≤Œ¿‡ºÃ≥–¿¥µƒÕ¨≤Ω∑Ω∑®

        /// <summary>
        /// …æ≥˝–ƒ«È¡Ù—‘
        /// </summary>
        /// <param name="UserID">”√ªßID</param>
        /// <param name="id">∆¿¬€ID</param>
        /// <param name="Type">¿‡–Õ</param>
        public void DelComment(int UserID, int id, string Type)
        {
            // This connection is closed in finally whether the work commits, rolls back or throws.
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction myTransaction = cn.BeginTransaction();
            try
            {
                string sql_count="select MiniBlogID from NT_MoodComment where ID="+id;
                // The parent mood ID is read before the delete because the row is gone afterwards.
                // If no comment has this ID, a null scalar converts to 0.
                int ID = Convert.ToInt32(DbHelper.ExecuteScalar(myTransaction, CommandType.Text, sql_count));
                string sql=string.Empty;
                switch(Type)
                 {
                    case "mini":
                        // Matching Commentator as well as ID limits the delete to the caller's own
                        // comment; another user's comment deletes 0 rows.
                        sql = "delete from NT_MoodComment where Commentator=" + UserID + " and ID=" + id ;
                    break;
                  }
                int deleted = DbHelper.ExecuteNonQuery(myTransaction, CommandType.Text, sql);
                // The counter drops only when the parent was found and a row was really removed.
                // Example: user 5 deleting comment 9 written by user 7 gives deleted = 0, so
                // Comments is unchanged.
                if (ID > 0 && deleted > 0)
                {
                    string sqlCount = "update NT_Mood set Comments=Comments-1 where ID=" + ID;
                    DbHelper.ExecuteNonQuery(myTransaction, CommandType.Text, sqlCount);
                }
                myTransaction.Commit();
                // Runs after Commit, so its effect is not undone by a later failure and happens
                // even when nothing was deleted.
                User user = new User();
                user.updateinte(UserID, 1, 0, 1,"删除心情日记评论");
              
            }
            catch (SqlException e)
            {
                // Only a SqlException reaches this rollback before being rethrown.
                myTransaction.Rollback();
                throw (e);
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }
        /// <summary>
        ///∑¢±Ì∆¿¬€
        /// </summary>
        /// <param name="UserID">”√ªßid</param>
        /// <param name="Content">ƒ⁄»›</param>
        /// <param name="InfoID">◊šŒƒid</param>
        /// <param name="CommentID">∆¿¬€ID</param>
        /// <param name="Moodend">¿‡–Õ</param>
        /// <returns></returns>
        public int AddComment(int UserID,string Type, int InfoID, string Content, int CommentID)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction myTransaction = cn.BeginTransaction();
            try
            {
                string sub = string.Empty;
                // Content, time and client IP travel as parameters; a null Content or IP becomes
                // an empty string. The numeric IDs are written straight into the statement text.
                string clientIP = Public.GetClientIP();
                SqlParameter[] para ={
                                  new SqlParameter("@Content", Content == null ? "" : Content),
                                  new SqlParameter("@PostTime", System.DateTime.Now),
                                  new SqlParameter("@PostIP", clientIP == null ? "" : clientIP)
                                   };
                switch(Type)
                {
                    case "mini":
                  sub="insert into  NT_MoodComment (Commentator,MiniBlogID,Content,CommentID,PostTime,PostIP) values ("+UserID+","+InfoID+",@Content,"+CommentID+",@PostTime,@PostIP)";
                  break;
                }
                switch (Type)
                {
                    case "mini":
                        // Looks up the mood's owner so the notice reaches them. Notify gets
                        // myTransaction, so the notice rolls back with the comment.
                        string stemp = "select UserID from NT_Mood where ID=" + InfoID;
                        int uid = Convert.ToInt32(DbHelper.ExecuteScalar(myTransaction, CommandType.Text, stemp));
                        this.Notify(myTransaction, EnumNotifyType.C, UserID,uid, "评论了您的心情日记", InfoID);
                        break;
                }
                // Id holds the affected-row count from ExecuteNonQuery, so the method returns that
                // count (1 for one inserted row) rather than the new comment's key.
                int Id = Convert.ToInt32(DbHelper.ExecuteNonQuery(myTransaction, CommandType.Text, sub, para));
                // Bumps the mood's comment counter in the same transaction as the insert, keeping
                // it equal to the number of rows.
                string strUp = "update NT_Mood set Comments=Comments+1 where ID="+InfoID;
                DbHelper.ExecuteNonQuery(myTransaction, CommandType.Text, strUp);
                myTransaction.Commit();
                User user = new User();
                // Points update happens after Commit, outside the transaction.
                user.updateinte(UserID, 1, 0, 0,"发表心情日记评论");
                return Id;
            }
            catch (SqlException e)
            {
                myTransaction.Rollback();
                throw (e);
            }
            finally 
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }

        }
        #endregion
    }
}
