/*
 * Data access for apps and developers in a SQL Server database, built on DbBase and the shared
 * DbHelper. It locks, unlocks, edits, deletes and reads rows of App_App, and enables or disables
 * rows of App_Developer. Every statement is parameterized text SQL keyed by AppID or UserID. The
 * methods that write return the affected-row count that DbHelper reports. VerifyKey turns an
 * encrypted app key into an AppID and checks it against App_App. GetParameter builds one shared
 * parameter set that both edit methods send.
 */
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Factory.ApiInterface;
using SollaDor.Model.ApiInterface;
using SollaDor.Profile;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace SollaDor.SQLServer.ApiInterface
{
    /// <summary>
    /// Stateless implementation of IApp, so each call runs its own command through DbHelper and
    /// keeps nothing between calls.
    /// </summary>
    public class App : DbBase, IApp
    {
        /// <summary>
        /// Sets IsLock to 1 for one app and returns the number of rows changed, which is 0 when the
        /// AppID does not exist.
        /// </summary>
        public int Lock(int AppID)
        {
            SqlParameter p = new SqlParameter("@AppID", AppID);
            string sql = @"Update App_App set IsLock=1 where AppID=@AppID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, p);
        }

        /// <summary>
        /// Reverses Lock by setting IsLock back to 0, and likewise returns 0 for an unknown AppID.
        /// </summary>
        public int UnLock(int AppID)
        {
            SqlParameter p = new SqlParameter("@AppID", AppID);
            string sql = @"Update App_App set IsLock=0 where AppID=@AppID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, p);
        }

        /// <summary>
        /// Overwrites the app's general fields with the values from info, including CreationTime,
        /// UserID and IsLock, so a caller must fill in every one of these fields and not just the
        /// ones it means to change.
        /// </summary>
        public int EditApp(AppInfo info)
        {
            SqlParameter[] p = GetParameter(info);
            string sql = @"update App_App set AppName=@AppName,Description=@Description,CreationTime=@CreationTime,UserID=@UserID,IsLock=@IsLock,Url=@Url,Icon=@Icon,[Type]=@Type,MidIcon=@MidIcon,BigIcon=@BigIcon,IsSys=@IsSys where AppID=@AppID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, p);
        }
        /// <summary>
        /// Changes only the contact columns (toadmin, Mobile, Tel, Email) for the app. It still
        /// sends the full parameter set from GetParameter, and the statement uses only the
        /// parameters it names.
        /// </summary>
        public int EditAppAdmin(AppInfo info)
        {
            SqlParameter[] pm = GetParameter(info);
            string sql = @"update App_App set AppName=@AppName,toadmin=@ToAdmin,Mobile=@Mobile,Tel=@Tel,Email=@Email where AppID=@AppID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, pm);
        }

        /// <summary>
        /// Removes the app row for good and returns 0 or 1 in practice, since it matches on AppID.
        /// </summary>
        public int Delete(int AppID)
        {
            SqlParameter p = new SqlParameter("@AppID", AppID);
            string sql = @"delete from App_App where AppID=@AppID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, p);
        }

        /// <summary>
        /// Enables the developer record for the user by setting Enabled to 1; LockDeveloper below
        /// sets the same column back to 0.
        /// </summary>
        public int VerifyDeveloper(int UserID)
        {
            SqlParameter p = new SqlParameter("@UserID", UserID);
            string sql = "Update App_Developer set Enabled=1 where UserID=@UserID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, p);
        }

        public int LockDeveloper(int UserID)
        {
            SqlParameter p = new SqlParameter("@UserID", UserID);
            string sql = @"Update App_Developer set Enabled=0 where UserID=@UserID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, p);
        }

        /// <summary>
        /// Accepts the key only if it decrypts, splits into an AppID and a key part, and a matching
        /// App_App row exists. It returns true when the key passes and puts the AppID in the out
        /// parameter.
        /// </summary>
        public bool VerifyKey(string key, out int AppID)
        {
            string strCls = DES.Decrypt(key, SecretConfig.UserAppKey, SecretConfig.UserAppIV);
            // The decrypted text is expected to be the AppID, then the configured separator, then
            // the stored AppKey. For example, "12", the separator and "abc" give AppID 12 and key
            // "abc".
            string[] sArray = strCls.Split(new char[1] { SecretConfig.UserAppSeparator });
            int iReturn = 0;
            string sKey = string.Empty;
            AppID = 0;
            try
            {
                // Any parse failure or a missing second part lands in the catch. AppID may already
                // hold the parsed number when false is returned because the key part was missing.
                AppID = int.Parse(sArray[0]);
                sKey = sArray[1];
            }
            catch
            {
                return false;
            }
            SqlParameter[] pm ={
								  new SqlParameter("@AppID", AppID),
								  new SqlParameter("@dKey", sKey)
							  };
            string strSql = "select count(*) from App_App where AppID=@AppID and AppKey=@dKey";
            // Counts the rows that match both AppID and AppKey, so the result is true for any
            // count above zero.
            iReturn = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, strSql, pm));
            //返回是否有记录
            if (iReturn > 0) { return true; }
            else return false;
        }

        /// <summary>
        /// 获取应用信息
        /// </summary>
        /// <returns></returns>
        public AppInfo GetAppInfo(int AppID)
        {
            // When no row matches, this freshly built AppInfo is returned with default values
            // instead of null.
            AppInfo info = new AppInfo();
            SqlParameter p = new SqlParameter("@AppID", AppID);
            string sql = "select AppID,AppName,Description,CreationTime,UserID,IsLock,Url,Icon,[Type],Hot,MidIcon,BigIcon,IsSys,ToAdmin,mobile,tel,email from App_App where AppID=@AppID";
            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, sql, p);
            if (reader.Read())
            {
                info.AppID = reader.GetInt32(0);
                info.AppName = reader.GetString(1);
                info.Description = reader.GetString(2);
                info.CreationTime = reader.GetDateTime(3);
                info.UserID = reader.GetInt32(4);
                info.IsLock = reader.GetInt32(5);
                info.Url = reader.GetString(6);
                info.Icon = reader.GetString(7);
                info.Type = reader.GetInt32(8);
                // TypeStr is not stored in the table. It is derived from the numeric Type through
                // UserApiConfig each time the app is read.
                info.TypeStr = UserApiConfig.GetType(info.Type);
                info.Hot = reader.GetInt32(9);
                info.MidIcon = reader.GetString(10);
                info.BigIcon = reader.GetString(11);
                info.IsSys = reader.GetInt32(12);
                // The last four columns may be NULL. The matching fields are set only when a value
                // is present, so otherwise they keep their defaults.
                if (!reader.IsDBNull(13)) info.ToAdmin = Convert.ToInt32(reader["ToAdmin"]);
                if (!reader.IsDBNull(14)) info.Mobile = reader["Mobile"].ToString();
                if (!reader.IsDBNull(15)) info.Tel = reader["Tel"].ToString();
                if (!reader.IsDBNull(16)) info.Email = reader["Email"].ToString();
            }
            // The reader is disposed here by this method, because DbHelper hands back an open
            // reader that belongs to the caller.
            reader.Dispose();
            return info;
        }

        /// <summary>
        /// Builds all 17 parameters in a fixed order that the index assignments below depend on.
        /// Adding a parameter means shifting every later index.
        /// </summary>
        public static SqlParameter[] GetParameter(AppInfo info)
        {
            SqlParameter[] p ={
					   new SqlParameter("@AppID", SqlDbType.Int, 4),
					   new SqlParameter("@AppName", SqlDbType.NVarChar, 200),
					   new SqlParameter("@Description", SqlDbType.NVarChar, 500),
					   new SqlParameter("@CreationTime", SqlDbType.DateTime, 8),
					   new SqlParameter("@UserID", SqlDbType.Int, 4),
					   new SqlParameter("@IsLock", SqlDbType.Int, 4),
					   new SqlParameter("@Url", SqlDbType.NVarChar, 500),
					   new SqlParameter("@Icon", SqlDbType.NVarChar, 100),
					   new SqlParameter("@Type", SqlDbType.Int, 4),
					   new SqlParameter("@Hot", SqlDbType.Int, 4),
					   new SqlParameter("@MidIcon", SqlDbType.NVarChar, 100),
					   new SqlParameter("@BigIcon", SqlDbType.NVarChar, 100),
					   new SqlParameter("@IsSys", SqlDbType.Int, 4),
                       new SqlParameter("@ToAdmin", SqlDbType.TinyInt),
					   new SqlParameter("@Mobile", SqlDbType.NVarChar, 30),
					   new SqlParameter("@Tel", SqlDbType.NVarChar, 20),
					   new SqlParameter("@Email", SqlDbType.NVarChar, 50),
					   };
            p[0].Value = info.AppID;
            // Null or empty text fields are sent as empty strings and never as NULL, for AppName,
            // Description, Url and the three icon columns.
            p[1].Value = string.IsNullOrEmpty(info.AppName) ? "" : info.AppName;
            p[2].Value = string.IsNullOrEmpty(info.Description) ? "" : info.Description;
            p[3].Value = info.CreationTime;
            p[4].Value = info.UserID;
            p[5].Value = info.IsLock;
            p[6].Value = string.IsNullOrEmpty(info.Url) ? "" : info.Url;
            p[7].Value = string.IsNullOrEmpty(info.Icon) ? "" : info.Icon;
            p[8].Value = info.Type;
            p[9].Value = info.Hot;
            p[10].Value = string.IsNullOrEmpty(info.MidIcon) ? "" : info.MidIcon;
            p[11].Value = string.IsNullOrEmpty(info.BigIcon) ? "" : info.BigIcon;
            p[12].Value = info.IsSys;
            p[13].Value = info.ToAdmin;
            // Mobile, Tel and Email are passed as they are, with no empty-string substitution,
            // unlike the text fields above.
            p[14].Value = info.Mobile;
            p[15].Value = info.Tel;
            p[16].Value = info.Email;
            return p;
        }
    }
}
