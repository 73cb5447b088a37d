/*
 * Manages which applications a user has added. AddApp and DeleteApp each open their own connection
 * and transaction, change the App_UserApp link row, may record a user dynamic through UserDyn, and
 * adjust the app's hot counter. All of these writes commit together, or roll back together on any
 * exception, which is then rethrown. The privacy check and UserDyn receive the same transaction,
 * so their writes commit or roll back with the rest. GetUserApp reads the user's unlocked apps
 * back without a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using SollaDor.Model;
using System.Data;
using SollaDor.Config;
using SollaDor.Factory;
using SollaDor.Profile;
using System.Data.Common;
using SollaDor.Model.ApiInterface;

namespace SollaDor.SQLServer.ApiInterface
{
    public class UtilUser : DbBase, SollaDor.Factory.ApiInterface.IUtilUser
    {


        #region IUtilUser 成员

        /// <summary>
        /// 添加应用
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="AppID"></param>
        /// <returns></returns>
        public int AddApp(int UserID, int AppID)
        {
            SqlConnection connection = new SqlConnection(DBConfig.CnString);
            connection.Open();
            SqlTransaction tran = connection.BeginTransaction();
            try
            {
                // The same parameter array is reused for every statement in this transaction.
                SqlParameter[] cmdParms ={
                   new SqlParameter("@UserID",UserID),
                   new SqlParameter("@AppID",AppID)};
                string sql = "select count(*) from App_App where AppID=@AppID and islock=1";
                int lock1 = Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text,sql, cmdParms));
                // A locked row for this AppID (islock=1) stops here with -3 before anything is
                // written. The finally block then closes the connection, which ends the
                // uncommitted transaction.
                if (lock1 > 0)
                {
                    return -3;//未开放
                }
                sql = "insert into App_UserApp(UserID,AppID,CreationTime) values(@UserID,@AppID,GetDate());select @@Identity";
                int j = Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text, sql, cmdParms));
                JUser buser = new JUser();
                // The dynamic entry is written only when CheckPrivacyInfo returns true for the
                // "ActSecede" key, and inside the same transaction.
                if (buser.CheckPrivacyInfo(tran, UserID, "ActSecede") == true)
                {
                    UserDyn(tran, 0, AppID, "AddApp", UserID, 0, AppID, "添加应用", "");
                }
                sql = "update App_App set hot=hot+1 where AppID=@AppID";
                int i = DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, cmdParms);
                tran.Commit();
                // Returns the number of App_App rows matched by the hot update, not the identity
                // read into j.
                return i;
            }
            catch
            {
                // Undoes the link insert, dynamic and counter change together, then rethrows the
                // original exception unchanged.
                tran.Rollback();
                throw;
            }
            finally
            {
                if (connection.State == System.Data.ConnectionState.Open) connection.Close();
            }
        }
        /// <summary>
        /// 删除应用
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="AppID"></param>
        /// <returns></returns>
        public int DeleteApp(int UserID, int AppID)
        {
            SqlConnection connection = new SqlConnection(DBConfig.CnString);
            connection.Open();
            SqlTransaction tran = connection.BeginTransaction();
            try
            {
                SqlParameter[] cmdParms ={
                   new SqlParameter("@UserID",UserID),
                   new SqlParameter("@AppID",AppID)};
                // There is no lock check here, and hot is decremented below whether or not this
                // delete removed a row.
                string sql = "Delete from App_UserApp where UserID=@UserID and AppID=@AppID";
                int j = DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, cmdParms);

                JUser buser = new JUser();
                if (buser.CheckPrivacyInfo(tran, UserID, "ActSecede") == true)
                {
                    UserDyn(tran, 0, AppID, "OutApp", UserID, 0, AppID, "删除应用", "");
                }
                sql = "update App_App set hot=hot-1 where AppID=@AppID";
                int i = DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, cmdParms);
                tran.Commit();
                // As in AddApp, the result is the hot update's row count.
                return i;
            }
            catch
            {
                tran.Rollback();
                throw;
            }
            finally
            {
                if (connection.State == System.Data.ConnectionState.Open) connection.Close();
            }
        }

        /// <summary>
        /// 获取用户的应用列表
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public List<AppInfo> GetUserApp(int UserID)
        {
            List<AppInfo> list = new List<AppInfo>();
            SqlParameter p1 = new SqlParameter("@UserID", UserID);
            // Only unlocked apps (IsLock=0) linked to the user are returned. The column order of
            // this select must match the ordinals read below.
            string str = "select AppID,AppName,Description,CreationTime,UserID,IsLock,Url,Icon,[Type],Hot,MidIcon,BigIcon,IsSys from App_App where IsLock=0 and AppID in (Select AppID from App_UserApp where UserID=@UserID)";

            System.Data.IDataReader dr=DbHelper.ExecuteReader(CommandType.Text, str, p1);
            while (dr.Read())
            {
                AppInfo info = new AppInfo();
                info.AppID = dr.GetInt32(0);
                info.AppName = dr.GetString(1);
                // Only Description is checked for NULL. A NULL in any other selected column makes
                // its typed Get call throw.
                if (!dr.IsDBNull(2))
                    info.Description = dr.GetString(2);
                info.CreationTime = dr.GetDateTime(3);
                info.UserID = dr.GetInt32(4);
                info.IsLock = dr.GetInt32(5);
                info.Url = dr.GetString(6);
                info.Icon = dr.GetString(7);
                info.Type = dr.GetInt32(8);
                info.TypeStr = UserApiConfig.GetType(info.Type);//转换类型
                info.Hot = dr.GetInt32(9);
                info.MidIcon = dr.GetString(10);
                info.BigIcon = dr.GetString(11);
                info.IsSys = dr.GetInt32(12);
                list.Add(info);
            }
            // The reader is released once all rows are read. A user with no apps gets an empty
            // list.
            dr.Dispose();
            return list;
        }

        #endregion

    }
}
