/*
 * Saves and reads user notices in the NT_Notice table through DbHelper. Send turns a NoticeInfo
 * into a parameter set and inserts one row; GetNotice reads back every row for one receiver and
 * app. The NoticeInfo property Notice maps to the Content column and AppID maps to the Correspond
 * column in both directions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Profile;
using SollaDor.Model.ApiInterface;

namespace SollaDor.SQLServer.ApiInterface
{
    public class Notification:DbBase,Factory.ApiInterface.INotification
    {
         public int Send(NoticeInfo info)
         {
             SqlParameter[] param = GetParameter(info);
             string strSql = "insert into NT_Notice(Sender,Receiver,Content,Correspond,PostTime,PostIP) values(@Sender,@Receiver,@Notice,@AppID,@PostTime,@PostIP)";
             // Returns whatever DbHelper.ExecuteNonQuery reports for the insert, which callers
             // receive as Send's result.
             return  DbHelper.ExecuteNonQuery(CommandType.Text, strSql, param);
         }
        public List<NoticeInfo> GetNotice(int UserID, int AppID)
         {
             List<NoticeInfo> noticeList =new List<NoticeInfo>();
             SqlParameter[] para = new SqlParameter[2] { new SqlParameter("@UserID", UserID), new SqlParameter("@AppID", AppID) };
             string strSql = "Select ID,Sender,Receiver,Content,Correspond,PostTime,PostIP from NT_Notice where Receiver=@UserID and Correspond=@AppID";
             // The using block disposes the reader once the loop ends, or when a mapping step
             // throws part way through.
             using (IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, strSql, para))
             {
                 NoticeInfo info;
                 while (reader.Read())
                 {
                     info = new NoticeInfo();
                     info.ID = reader.GetInt32(0);
                     info.Sender = reader.GetInt32(1);
                     info.Receiver = reader.GetInt32(2);
                     // Content is read with no DBNull check, so a notice row needs a non-null
                     // Content or this read throws.
                     info.Notice = reader.GetString(3);
                     // Columns 4 to 6 are optional: when one is DBNull, the property keeps the
                     // value the new NoticeInfo already holds.
                     if (!reader.IsDBNull(4)) info.AppID = reader.GetInt32(4);
                     if (!reader.IsDBNull(5)) info.PostTime = reader.GetDateTime(5);
                     if (!reader.IsDBNull(6)) info.PostIP = reader.GetString(6);
                     noticeList.Add(info);
                 }

             } return noticeList;
         }

        /// <summary>
        /// Null Notice and PostIP become empty strings, so those NVarChar parameters (sizes 200 and
        /// 18) always carry a value.
        /// </summary>
        private static SqlParameter[] GetParameter(NoticeInfo info)
         {
             SqlParameter[] param = new SqlParameter[7];
             param[0] = new SqlParameter("@ID", SqlDbType.Int, 4); param[0].Value = info.ID;
             param[1] = new SqlParameter("@Sender", SqlDbType.Int,4); param[1].Value = info.Sender;
             param[2] = new SqlParameter("@Receiver", SqlDbType.Int, 4); param[2].Value = info.Receiver;
             param[3] = new SqlParameter("@Notice", SqlDbType.NVarChar,200); param[3].Value =info.Notice==null ? "": info.Notice;
             param[4] = new SqlParameter("@AppID", SqlDbType.Int, 4); param[4].Value = info.AppID;
             param[5] = new SqlParameter("@PostTime", SqlDbType.DateTime,8); param[5].Value = info.PostTime;
             param[6] = new SqlParameter("@PostIP", SqlDbType.NVarChar,18); param[6].Value = info.PostIP == null ? "" : info.PostIP  ;
             return param;
         }
    }
}
