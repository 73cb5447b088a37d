/*
 * Stores and reads notepad entries in the NT_NotePad table for a user, through DbHelper and the
 * DBConfig connection string. SaveNote inserts or updates a note depending on a flag, GetContent
 * and GetNoteInfo read a note's row, and DelNote removes one through a stored procedure. Authority
 * treats a guest as permitted only when their ID equals the owner's.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Factory;
using SollaDor.Profile;
using SollaDor.Config;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.SQLServer
{
    public class Notepad : DbBase, INotepad
    {
        #region INotepad 成员

        /// <summary>
        /// The row must match both note ID and user ID, so another user's note yields an empty
        /// reader, which is returned open for the caller to close.
        /// </summary>
        public IDataReader GetContent(int UserID, int NoteID)
        {
            string query = "select * from NT_NotePad where ID=" + NoteID + " and UserID=" + UserID;
            return DbHelper.ExecuteReader(CommandType.Text, query, null);
        }

        /// <summary>
        /// flg picks the statement: 0 inserts a new unlocked note, 1 updates note noteID for
        /// UserID, and any other value leaves the command text empty.
        /// </summary>
        public int SaveNote(int UserID, string title, string Content, DateTime txtime,int flg,int noteID)
        {
            // Opened here and closed in the finally block whether the statement succeeds or
            // throws.
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            try
            {
                // Values are assigned by array index below, so this order must stay in step with
                // those assignments.
                SqlParameter[] parm ={
									 new SqlParameter("@Content",SqlDbType.NVarChar,2000),
									 new SqlParameter("@UserID",SqlDbType.Int,4),
                                     new SqlParameter("@Time",SqlDbType.DateTime,8),
                                     new SqlParameter("@Title",SqlDbType.NVarChar,50),
                                     new SqlParameter("@PostIP",Public.GetClientIP())
                                };
                parm[0].Value = Content;
                parm[1].Value = UserID;
                parm[2].Value = txtime;
                parm[3].Value = title;
                string sql = string.Empty;
                if (flg == 0)
                {
                    // LastPostTime is the server's current time, while TXTime takes the caller's
                    // txtime.
                    sql = "insert into NT_NotePad (UserID,Content,LastPostTime,LastPostIP,IsLock,title,TXTime) values (@UserID,@Content,'" + DbHelper.DateText(DateTime.Now) + "',@PostIP,0,@Title,@Time)";
				}
                else if (flg == 1)
                {
                    // Filtering on UserID as well means a note owned by someone else is left
                    // unchanged.
                    sql = "update NT_NotePad set Content=@Content,LastPostTime='" + DbHelper.DateText(DateTime.Now) + "',LastPostIP=@PostIP,title=@Title,TXTime=@Time where UserID=@UserID and  ID=" + noteID;
                }
                return DbHelper.ExecuteNonQuery(cn, CommandType.Text, sql, parm);

            }
            catch (SqlException err)
            {
                throw (err);
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        /// <summary>
        /// Looks up by note ID alone; when no row exists, the result carries only ID with other
        /// fields at their defaults, and Title and TXTime are never loaded.
        /// </summary>
        public NotePadInfo GetNoteInfo(int NoteID)
        {
            NotePadInfo ni = new NotePadInfo();
            ni.ID = NoteID;
            string query = "select * from NT_NotePad where ID=" + NoteID;
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, query, null);
            if (dr.Read())
            {
                ni.UserID = System.Convert.ToInt32(dr["UserID"].ToString());
                ni.Content = System.Convert.ToString(dr["Content"].ToString());
                ni.LastPostTime = System.Convert.ToDateTime(dr["LastPostTime"].ToString());
                ni.LastPostIP = System.Convert.ToString(dr["LastPostIP"].ToString());
                ni.IsLock = System.Convert.ToBoolean(dr["IsLock"].ToString());
            }
            dr.Close();
            return ni;
        }

        public int DelNote(int UserID, int NoteID)
        {
            SqlParameter[] parm ={
									 new SqlParameter("@UserID",SqlDbType.Int,4),
									 new SqlParameter("@NoteID",SqlDbType.Int,4)
                                };
            parm[0].Value = UserID;
            parm[1].Value = NoteID;
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_DelNote", parm);
            
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an INotepad reference.
        /// </summary>
        bool INotepad.Authority(int guest, int masterid)
        {
            return guest == masterid;
        }
        #endregion
    }
}
