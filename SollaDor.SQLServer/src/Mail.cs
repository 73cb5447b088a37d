/*
 * Stores private letters in threads and keeps one inbox and one outbox index row per user and
 * thread. Add and Reply both go through Save, which inserts the letter and rewrites both index
 * rows inside one transaction. Del removes only an index row, never the letter itself. Read,
 * getNewReContent, getNewReCNT and getAllByID treat a thread as every NT_Mail row whose ID or
 * TopicID equals the thread id. Info and getAllByID turn rows into Mailinfo through the private
 * Read(IDataRecord).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Config;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Private letters. A thread is its first letter (TopicID 0) plus the replies whose TopicID is that letter's ID;
    /// NT_MailInbox / NT_MailOutbox hold (UserID, LetterID = thread id).
    /// </summary>
    public class Mail : DbBase, IMail
    {
        /// <summary>
        /// Save passes the same array to the insert. A null Title is sent as an empty string.
        /// </summary>
        private static SqlParameter[] Params(Mailinfo Info)
        {
            return new SqlParameter[] {
                P("@Sender", SqlDbType.Int, Info.Sender), P("@Receiver", SqlDbType.Int, Info.Receiver),
                P("@Title", SqlDbType.NVarChar, Info.Title ?? ""), P("@Content", SqlDbType.NVarChar, Info.Content),
                P("@PostIP", SqlDbType.VarChar, Info.PostIP), P("@TopicID", SqlDbType.Int, Info.TopicID),
                P("@IsReply", SqlDbType.Int, Info.IsReply ? 1 : 0), P("@LtType", SqlDbType.Int, Info.LtType),
                P("@RelativeID", SqlDbType.Int, Info.RelativeID)
            };
        }

        /// <summary>Inserts the letter and puts thread topic into the receiver's inbox and the sender's outbox (when not there yet).</summary>
        private int Save(Mailinfo Info, bool reply)
        {
            // The connection is opened here rather than inside DbHelper so that the insert and the
            // box updates share tran.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction tran = conn.BeginTransaction();
            try
            {
                SqlParameter[] parm = Params(Info);
                // isRead starts at 0 and PostTime is the server's getdate(), not a value from
                // Info. The trailing select @@IDENTITY makes the new letter's ID the scalar
                // result.
                int id = Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text, "insert into NT_Mail (Sender,Receiver,Title,Content,PostTime,PostIP,TopicID,IsReply,LtType,RelativeID,isRead) values (@Sender,@Receiver,@Title,@Content,getdate(),@PostIP,@TopicID,@IsReply,@LtType,@RelativeID,0);select @@IDENTITY", parm));
                // The box rows point at the thread, not the letter. A new letter is its own
                // thread, so this is the new id. A reply with TopicID 40 that gets id 57 stores 40
                // in both boxes.
                SqlParameter[] box = { P("@Sender", SqlDbType.Int, Info.Sender), P("@Receiver", SqlDbType.Int, Info.Receiver), P("@LetterID", SqlDbType.Int, reply ? Info.TopicID : id) };
                // Deleting before inserting leaves exactly one row per user and thread. A thread
                // the user removed from a box with Del comes back when a new letter arrives.
                DbHelper.ExecuteNonQuery(tran, CommandType.Text, "delete from NT_MailInbox where UserID=@Receiver and LetterID=@LetterID;insert into NT_MailInbox (UserID,LetterID) values (@Receiver,@LetterID);"
                    + "delete from NT_MailOutbox where UserID=@Sender and LetterID=@LetterID;insert into NT_MailOutbox (UserID,LetterID) values (@Sender,@LetterID)", box);
                tran.Commit();
                return id;
            }
            catch (SqlException)
            {
                // Rolls back the letter insert and any box changes, then rethrows the original
                // exception.
                tran.Rollback();
                throw;
            }
            finally
            {
                // Runs after commit and after a rethrow, so the connection is closed on both
                // paths.
                conn.Close();
            }
        }

        public int Add(Mailinfo Info)
        {
            // Clearing TopicID makes the letter the first of a new thread, so Save uses its own id
            // as the thread id.
            Info.TopicID = 0;
            return Save(Info, false);
        }

        /// <summary>dType 0: out of the outbox, 1: out of the inbox.</summary>
        public int Del(int dType, int LetterID, int UserID)
        {
            // 0 selects the outbox and any other value the inbox. The NT_Mail rows stay, so the
            // other party still sees the thread.
            string table = dType == 0 ? "NT_MailOutbox" : "NT_MailInbox";
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from " + table + " where UserID=@UserID and LetterID=@LetterID",
                P("@UserID", SqlDbType.Int, UserID), P("@LetterID", SqlDbType.Int, LetterID));
        }

        /// <summary>
        /// TopicID is passed through unchanged, so the caller must set it to the first letter's ID.
        /// Otherwise the reply is not found by the TopicID queries.
        /// </summary>
        public int Reply(Mailinfo Info)
        {
            return Save(Info, true);
        }

        /// <summary>Marks the letters of thread LetterID sent to UserID as read.</summary>
        public int Read(int LetterID, int UserID)
        {
            // Covers the first letter (ID) and its replies (TopicID). The Receiver filter leaves
            // letters the user sent untouched. Returns the number of letters newly marked.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_Mail set isRead=1 where (ID=@LetterID or TopicID=@LetterID) and Receiver=@UserID and isRead=0",
                P("@LetterID", SqlDbType.Int, LetterID), P("@UserID", SqlDbType.Int, UserID));
        }

        /// <summary>Marks all of UserID's notices read.</summary>
        public void UpdateNoticeMode(int UserID)
        {
            // Touches NT_Notice, not NT_Mail, so letter read flags are unaffected.
            DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_Notice set IsRead=1 where Receiver=@UserID and IsRead=0", P("@UserID", SqlDbType.Int, UserID));
        }

        /// <summary>Content of the newest letter of the thread sent by UserID (isMy) or to UserID.</summary>
        public string getNewReContent(int LetterID, bool isMy, int UserID)
        {
            // isMy picks which column must equal UserID, and top 1 with ID desc picks the newest.
            // With no match the scalar is null, which Convert.ToString turns into "".
            return Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, "select top 1 Content from NT_Mail where (ID=@LetterID or TopicID=@LetterID) and " + (isMy ? "Sender" : "Receiver") + "=@UserID order by ID desc",
                P("@LetterID", SqlDbType.Int, LetterID), P("@UserID", SqlDbType.Int, UserID)));
        }

        /// <summary>Unread letters of the thread sent to UserID.</summary>
        public int getNewReCNT(int LetterID, int UserID)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "select count(ID) from NT_Mail where (ID=@LetterID or TopicID=@LetterID) and Receiver=@UserID and isRead=0",
                P("@LetterID", SqlDbType.Int, LetterID), P("@UserID", SqlDbType.Int, UserID)));
        }

        /// <summary>Unread letters in the threads of UserID's inbox.</summary>
        public int InBoxCount(int UserID)
        {
            // The join accepts a letter whose ID or TopicID equals an inbox thread of that
            // receiver. Unread letters in threads removed from the inbox are therefore not
            // counted.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "select count(a.ID) from NT_Mail a inner join NT_MailInbox b on (a.ID=b.LetterID or a.TopicID=b.LetterID) and b.UserID=a.Receiver where a.Receiver=@UserID and a.isRead=0",
                P("@UserID", SqlDbType.Int, UserID)));
        }

        /// <summary>
        /// Maps one NT_Mail row. IsReply is true only for the stored value 1, and isRead stays an
        /// int.
        /// </summary>
        private static Mailinfo Read(IDataRecord dr)
        {
            Mailinfo m = new Mailinfo();
            m.ID = Convert.ToInt32(dr["ID"]);
            m.Sender = Convert.ToInt32(dr["Sender"]);
            m.Receiver = Convert.ToInt32(dr["Receiver"]);
            m.Title = dr["Title"].ToString();
            m.Content = dr["Content"].ToString();
            m.PostTime = Convert.ToDateTime(dr["PostTime"]);
            m.PostIP = dr["PostIP"].ToString();
            m.TopicID = Convert.ToInt32(dr["TopicID"]);
            m.IsReply = Convert.ToInt32(dr["IsReply"]) == 1;
            m.LtType = Convert.ToInt32(dr["LtType"]);
            m.RelativeID = Convert.ToInt32(dr["RelativeID"]);
            m.IsRead = Convert.ToInt32(dr["isRead"]);
            return m;
        }

        /// <summary>
        /// Returns an empty Mailinfo, not null, when no row has that ID.
        /// </summary>
        public Mailinfo Info(int ID)
        {
            Mailinfo m = new Mailinfo();
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select * from NT_Mail where ID=@ID", P("@ID", SqlDbType.Int, ID));
            if (dr.Read()) m = Read(dr);
            dr.Close();
            return m;
        }

        public List<Mailinfo> getAllByID(int ID)
        {
            List<Mailinfo> list = new List<Mailinfo>();
            // Returns the first letter and every reply in ascending ID order.
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select * from NT_Mail where ID=@ID or TopicID=@ID order by ID", P("@ID", SqlDbType.Int, ID));
            while (dr.Read()) list.Add(Read(dr));
            // Closing the reader also closes its connection, because DbHelper opened it with
            // CommandBehavior.CloseConnection.
            dr.Close();
            return list;
        }
    }
}
