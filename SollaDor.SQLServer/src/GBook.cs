/*
 * Stores and reads guestbook messages kept in NT_gbook. Edit inserts a new message or updates an
 * existing one inside a transaction on its own connection. For a new message to someone else, it
 * also sends a notification in that same transaction, so both commit or roll back together. Delete
 * checks first that the user sent or received the message. CheckAuthority reads the receiver's
 * PrivLeaveWord setting and passes it to CheckPrivacy. The paged list and the count read only
 * top-level, unlocked messages that a user received.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Factory;
using SollaDor.Config;
using SollaDor.Profile;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.SQLServer
{
    public class GBook:DbBase, IGBook
    {
        #region IGBook 成员

        int IGBook.Edit(int id, int senderId, int receiverId, string content, int pid, int isPub)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction trans = cn.BeginTransaction();
            try
            {
                string sql = "insert into NT_gbook (SendID,RecID,ParentID,Content,PostTime,PostIP,IsLock,isPub)";
                sql += " values (" + senderId + "," + receiverId + "," + pid + ",@Content,'" + DbHelper.DateText(System.DateTime.Now) + "',@PostIP,0," + isPub + ");SELECT @@IDENTITY";
                // An id above zero turns this into an update of that row. Otherwise the insert
                // stays, and its trailing SELECT @@IDENTITY returns the new row's ID.
                if (id > 0)
                {
                    // The update leaves ParentID, IsLock and isPub unchanged.
                    sql = "update NT_gbook set SendID=" + senderId + ",RecID=" + receiverId + ",Content=@Content,PostTime='" + DbHelper.DateText(System.DateTime.Now) + "',PostIP=@PostIP where ID=" + id;
                }

                SqlParameter content1 = new SqlParameter("@Content", SqlDbType.NVarChar, 200);
                content1.Value = content;
                SqlParameter postIP = new SqlParameter("@PostIP", Public.GetClientIP());
                // An update returns the affected row count. An insert returns the new identity
                // read by ExecuteScalar.
                int returnValue = id > 0 ? DbHelper.ExecuteNonQuery(trans, CommandType.Text, sql, content1, postIP) : Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.Text, sql, content1, postIP));
                // Only an insert with id exactly zero can notify, so edits and negative ids never
                // send a notification.
                if (returnValue > 0 && id == 0)
                {
                    // 如果是自已给自已留言,则不通知
                    if (receiverId != senderId)
                    {
                        Notify(trans, EnumNotifyType.留言, senderId, receiverId, "给你留了言。", returnValue);
                    }
                }
                trans.Commit();
                return returnValue;
            }
            catch
            {
                // Rolling back here also undoes the notification written in the same transaction,
                // and then the original exception is rethrown.
                trans.Rollback();
                throw;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        int IGBook.Delete(int userId, int id)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            try
            {
                // The message must exist with userId as its sender or receiver. Otherwise -1 is
                // returned and nothing is deleted.
                string sql = "select count(ID) from NT_gbook where ID=" + id + " and (SendID=" + userId + " or RecID=" + userId + ")";
                int mAuth = (int)DbHelper.ExecuteScalar(cn, CommandType.Text, sql, null);
                if (mAuth < 1)
                {
                    return -1;
                }
                // The batch targets the message itself and the rows whose ParentID is that
                // message, i.e. its replies. The returned value is ExecuteNonQuery's affected-row
                // result.
                sql = "delete from NT_gbook where ID=" + id;
                sql += "delete from NT_gbook where ParentID=" + id;

                return DbHelper.ExecuteNonQuery(cn, CommandType.Text, sql, null);
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        bool IGBook.CheckAuthority(int guestId, int masterId)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            try
            {
                // This default applies when the owner has no NT_UserSetting row or the column is
                // NULL.
                EnumPrivacy privacv = EnumPrivacy.仅限自已和好友;
                string sql = "select PrivLeaveWord from NT_UserSetting where UserID="+masterId;
                IDataReader dr = DbHelper.ExecuteReader(cn,CommandType.Text, sql, null);
                if (dr.Read())
                {
                    if(!dr.IsDBNull(0))privacv= (EnumPrivacy)dr.GetInt32(0);
                }
                dr.Close();

                // CheckPrivacy receives the same open connection, which is closed in the finally
                // block after it returns.
                return CheckPrivacy(cn, privacv, guestId, masterId);
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        public IDataReader GetRepayBook(int UserID,int ParentID)
        {
            SqlParameter[] parm ={
									 new SqlParameter("@UserID",SqlDbType.Int,4),
									 new SqlParameter("@ParentID",SqlDbType.Int,4)
                                };
            parm[0].Value = UserID;
            parm[1].Value = ParentID;
            // Both parameters are typed as 4-byte Int before the stored procedure runs; its result
            // set is returned to the caller as a reader.
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_GetRepayBook", parm);            
        }
        #endregion
            //收到的留言(不含回复),topNum条一页,Page从1开始
        public System.Collections.Generic.List<GBookInfo> getAllByUserID(int UserID, int topNum, int Page)
        {
            int rc, pc;
            // ParentID=0 keeps only top-level messages, and IsLock=0 hides locked ones. The left
            // join keeps messages whose sender has no NT_User row; for those, UserName is DBNull
            // and SendName becomes an empty string. The total row and page counts written to rc
            // and pc are not returned.
            DataTable dt = DbHelper.ExecutePage("a.ID,a.SendID,a.RecID,a.ParentID,a.Content,a.PostTime,a.isPub,b.UserName", "NT_Gbook a left join NT_User b on a.SendID=b.UserID where a.RecID=@UserID and a.ParentID=0 and a.IsLock=0",
                "a.ID", "order by a.ID desc", Page, topNum, out rc, out pc, new SqlParameter[] { new SqlParameter("@UserID", SqlDbType.Int) { Value = UserID } });
            System.Collections.Generic.List<GBookInfo> list = new System.Collections.Generic.List<GBookInfo>();
            foreach (DataRow r in dt.Rows)
            {
                GBookInfo info = new GBookInfo();
                info.ID = Convert.ToInt32(r["ID"]);
                info.SendID = Convert.ToInt32(r["SendID"]);
                info.RecID = Convert.ToInt32(r["RecID"]);
                info.ParentID = Convert.ToInt32(r["ParentID"]);
                info.Content = r["Content"].ToString();
                info.PostTime = Convert.ToDateTime(r["PostTime"]);
                info.isPub = Convert.ToInt32(r["isPub"]);
                info.SendName = r["UserName"].ToString();
                list.Add(info);
            }
            return list;
        }

        //被留言次数
        public int getCountByID(int userID)
        {
            // Uses the same filter as getAllByUserID, so this count equals the number of rows that
            // method pages through.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "select count(ID) from NT_Gbook where RecID=@UserID and ParentID=0 and IsLock=0", new SqlParameter("@UserID", SqlDbType.Int) { Value = userID }));
        }
    }
}
