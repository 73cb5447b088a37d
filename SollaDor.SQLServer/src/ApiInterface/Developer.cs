/*
 * Stores developer registrations and app records for the API interface through DbHelper, and hands
 * out app keys in encrypted form. Developer rows are created and checked by UserID, but deleted,
 * approved and disabled by their own row ID, so callers need that row ID for those three calls.
 * ResetAppKey writes a new key, and GetAppKey reads it back without ever returning the raw key.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using SollaDor.Model.ApiInterface;
using SollaDor.Factory.ApiInterface;
using SollaDor.Profile;
using SollaDor.Config;
using SollaDor.Common;

namespace SollaDor.SQLServer.ApiInterface
{
    public class Developer : DbBase, IDeveloper
    {

        #region 开发人员管理
        /// <summary>
        /// isDev receives how many rows the user already had before this call, and the insert below
        /// runs in either case. The new row's Enabled value comes from the isDev config value. With
        /// 1, IsEnabled is true at once; with 0, the row waits for PassDeveloper. Returns the
        /// insert's affected-row count.
        /// </summary>
        public int RequestDeveloper(int UserID, out int isDev)
        {
            string sql = "select count(*) from App_Developer where UserID=" + UserID;
            isDev = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, null));

            SqlParameter prams = new SqlParameter("@UserID", UserID);
            sql = "Insert into App_Developer(UserID,CreationTime,Enabled) values(@UserID,GetDate()," + Convert.ToInt32(Public.GetXMLValue("isDev")) + ")";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, prams);
        }

        /// <summary>
        /// True for any registered row, whether enabled or not.
        /// </summary>
        public bool IsDeveloper(int UserID)
        {
            SqlParameter prams = new SqlParameter("@UserID", UserID);
            string sql = "select Count(*) from App_Developer where UserID=@UserID";
            int rtv = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, prams));
            return rtv > 0;
        }

        /// <summary>
        /// Narrower than IsDeveloper: a pending or disabled row gives false.
        /// </summary>
        public bool IsEnabled(int UserID)
        {
            SqlParameter prams = new SqlParameter("@UserID", UserID);
            string sql = "select Count(*) from App_Developer where UserID=@UserID and Enabled=1";
            int rtv = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, prams));
            return rtv > 0;
        }

        /// <summary>
        /// Delete, pass and disable take the App_Developer row ID, not a UserID. Each returns the
        /// affected-row count, which is 0 when no row has that ID.
        /// </summary>
        public int DeleteDeveloper(int ID)
        {
            SqlParameter prams = new SqlParameter("@ID", ID);
            string sql = "Delete from App_Developer where ID=@ID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, prams);
        }

        public int PassDeveloper(int ID)
        {
            SqlParameter prams = new SqlParameter("@ID", ID);
            string sql = "Update App_Developer set Enabled=1 where ID=@ID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, prams);
        }

        public int DisableDeveloper(int ID)
        {
            SqlParameter prams = new SqlParameter("@ID", ID);
            string sql = "Update App_Developer set Enabled=0 where ID=@ID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, prams);
        }
        #endregion

        #region 应用管理
        public int CreateApp(AppInfo info)
        {
            // The placeholders in the insert must match the parameter names that App.GetParameter
            // produces.
            SqlParameter[] prams = App.GetParameter(info);
            string sql = "Insert into App_App(AppName,Description,CreationTime,UserID,IsLock,Url,Icon,[Type],Hot,MidIcon,BigIcon,IsSys) values(@AppName,@Description,@CreationTime,@UserID,@IsLock,@Url,@Icon,@Type,@Hot,@MidIcon,@BigIcon,@IsSys)";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, prams);
        }

        /// <summary>
        /// Both IDs must match, so only the owning user's app is removed. Any other pair deletes
        /// nothing and returns 0.
        /// </summary>
        public int DeleteApp(int userid, int appid)
        {
            SqlParameter[] prams = { new SqlParameter("@UserID", userid),
                                     new SqlParameter("@AppID", appid)
                                   };
            string sql = "Delete from App_App where UserID=@UserID and AppID=@AppID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, prams);
        }

        public int EditApp(AppInfo info)
        {
            App a = new App();
            return a.EditApp(info);
        }

        public int EditAppAdmin(AppInfo info)
        {
            App a = new App();
            return a.EditAppAdmin(info);
        }

        #endregion

        #region 密钥管理
        /// <summary>
        /// The new key is not returned. Callers read it back through GetAppKey, which gives it only
        /// in encrypted form.
        /// </summary>
        public int ResetAppKey(int AppID)
        {
            string newKey = Rand.Str(15);
            string sql = "Update App_App set AppKey='" + newKey + "' where AppID=" + AppID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }

        public string GetAppKey(int AppID)
        {
            SqlParameter[] prams = { new SqlParameter("@AppID", AppID) };
            string sql = "select AppKey as idandkey from App_App where AppID=@AppID";
            string key = "";
            object val = DbHelper.ExecuteScalar(CommandType.Text, sql, prams);
            // Both null (no app row) and DBNull (a NULL key) leave key empty, so an empty string
            // is returned.
            if (val != System.DBNull.Value && val != null)
            {
                key = val.ToString();
            }
            if (String.IsNullOrEmpty(key))
            {
                return "";
            }
            else
            {
                // For AppID 7 and stored key k, the plaintext is "7", then
                // SecretConfig.UserAppSeparator, then k. It is DES-encrypted with UserAppKey and
                // UserAppIV.
                return DES.Encrypt(AppID.ToString() + SecretConfig.UserAppSeparator.ToString() + key, SecretConfig.UserAppKey, SecretConfig.UserAppIV);
            }
        }
        #endregion
    }
}
