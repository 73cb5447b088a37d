/*
 * Stores notes in two tables through single DbHelper statements, with no transaction. Add writes a
 * fresh row to NT_SysNotepad, while Reply, Del and Info work on NT_Gbook. All of them bind values
 * from the same getParameters set, which covers the columns of both inserts.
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

    public class SysNotepad : DbBase, ISysNotepad
    {
        /// <summary>
        /// Stores Info.SendID in the UserID column. The reply columns start as null, with Replier
        /// 0, so the row begins unanswered. The method returns the affected row count (1 on
        /// success), not the new ID.
        /// </summary>
        public int Add(SysNotepadInfo Info)
        {
            SqlParameter[] parameters = this.getParameters(Info);
            string commandText = "Insert Into [NT_SysNotepad]([UserID],[Content],[PostTime],[PostIP],[ReplyContent],[Replier],[ReplyTime],[ReplyIP]) Values(@SendID,@Content,@PostTime,@PostIP,null,0,null,null)";
            return Convert.ToInt32(DbHelper.ExecuteNonQuery(CommandType.Text, commandText, parameters));
        }

        /// <summary>
        /// Inserts into NT_Gbook, linking the row through ParentID and RecID, with IsLock and isPub
        /// fixed at 0. Like Add, it returns the affected row count.
        /// </summary>
        public int Reply(SysNotepadInfo Info)
        {
            SqlParameter[] parameters = this.getParameters(Info);
            string commandText = "insert into [NT_Gbook] (SendID,RecID,ParentID,Content,PostTime,PostIP,IsLock,isPub)values(@SendID,@RecID,@ParentID,@Content,@PostTime,@PostIP,0,0)";
            return Convert.ToInt32(DbHelper.ExecuteNonQuery(CommandType.Text, commandText, parameters));
        }

        /// <summary>
        /// Deletes the NT_Gbook row and returns 0 when no such ID exists.
        /// </summary>
        public int Del(int ID)
        {
            string commandText = "Delete From [NT_Gbook] Where [ID]=" + ID;
            return Convert.ToInt32(DbHelper.ExecuteNonQuery(CommandType.Text, commandText, new SqlParameter[0]));
        }

        /// <summary>
        /// Returns an unfilled SysNotepadInfo when no row matches. SendID and ParentID must be
        /// non-null, because Convert.ToInt32 throws on DBNull. The other columns keep their
        /// defaults when they are NULL.
        /// </summary>
        public SysNotepadInfo Info(int ID)
        {
            SysNotepadInfo info = new SysNotepadInfo();
            string commandText = "Select [ID],[SendID],[Content],[PostTime],[PostIP],ParentID,RecID From [NT_gbook] Where [ID]=" + ID;
            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, commandText, new SqlParameter[0]);
            if (reader.Read())
            {
                info.ID = Convert.ToInt32(reader["ID"].ToString());
                info.SendID = Convert.ToInt32(reader["SendID"]);
                info.ParentID = Convert.ToInt32(reader["ParentID"]);
                if (reader["RecID"] != DBNull.Value)
                {
                    info.RecID = Convert.ToInt32(reader["RecID"].ToString());
                }
                if (reader["Content"] != DBNull.Value)
                {
                    info.Content = reader["Content"].ToString();
                }
                if (reader["PostTime"] != DBNull.Value)
                {
                    info.PostTime = Convert.ToDateTime(reader["PostTime"].ToString());
                }
                if (reader["PostIP"] != DBNull.Value)
                {
                    info.PostIP = reader["PostIP"].ToString();
                }
            }
            reader.Close();
            return info;
        }

        /// <summary>
        /// Content is capped at NVarChar 200, and PostIP at VarChar 15.
        /// </summary>
        private SqlParameter[] getParameters(SysNotepadInfo Info)
        {
            return new SqlParameter[] { new SqlParameter("@ID", SqlDbType.Int, 4) { Value = Info.ID }, new SqlParameter("@SendID", SqlDbType.Int, 4) { Value = Info.SendID }, new SqlParameter("@Content", SqlDbType.NVarChar, 200) { Value = Info.Content }, new SqlParameter("@PostTime", SqlDbType.DateTime, 8) { Value = Info.PostTime }, new SqlParameter("@PostIP", SqlDbType.VarChar, 15) { Value = Info.PostIP }, new SqlParameter("@RecID", SqlDbType.Int, 4) { Value = Info.RecID }, new SqlParameter("@ParentID", SqlDbType.Int, 4) { Value = Info.ParentID } };
        }
    }
}
