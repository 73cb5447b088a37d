/*
 * Manages administrator accounts in NT_Admin: login checks, password change, creation, update and
 * listing. CheckLogin and Login read one row over a connection they open themselves, compare the
 * stored password string with the supplied value and map the row's state to an EnumLoginState.
 * Login also records the login time, the client IP and the login count. ChangePasswrod and
 * AddAdmin hash passwords with Input.MD5(…, false) before comparing or storing them. updateAdmin
 * writes the Password value exactly as supplied.
 */
using System;
using System.Data;
using SollaDor.Common;
using System.Data.SqlClient;
using SollaDor.Profile;
using SollaDor.Factory;
using SollaDor.Config;
using SollaDor.Model;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// 用户管理
    /// </summary>
    public class Manager:DbBase,IManager
    {


        #region 检查登录
        /// <summary>
        /// 检查用户是否可登录
        /// </summary>
        /// <param name="adminId">管理员ID</param>
        /// <param name="password">密码</param>
        /// <returns>返回登录状态</returns>
        EnumLoginState IManager.CheckLogin(int adminId, string password)
        {
            
            // The checks run in order: password mismatch, then inactive, then forbidden, and only
            // then OK.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                string strPassword = string.Empty;
                EnumUserState state = EnumUserState.Forbbiden;
                bool hasUser = false;
                // Because of the State=5 filter, an admin in any other state finds no row and is
                // reported as IncorrectPassword. The later state checks therefore only ever see
                // state value 5.
                string strSql = "select Password,State from NT_Admin where State=5 and AdminID=" + adminId;
                IDataReader read = DbHelper.ExecuteReader(conn, CommandType.Text, strSql);
                if (read.Read())
                {
                    strPassword = read.GetString(0);
                    state = (EnumUserState)read.GetInt32(1);
                    hasUser = true;
                }
                read.Close();
                // An empty stored password is always rejected, even when an empty password is
                // supplied. The comparison is an exact, case-sensitive string match on whatever
                // the caller passes.
                if (!hasUser || strPassword == String.Empty || strPassword != password)
                {
                    return EnumLoginState.IncorrectPassword;
                }
                if (state == EnumUserState.UnActive)
                {
                    return EnumLoginState.UnActive;
                }
                if (state == EnumUserState.Forbbiden)
                {
                    return EnumLoginState.Forbbiden;
                }

                return EnumLoginState.OK;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }
        #endregion 
        #region 用户登录

        EnumLoginState IManager.Login(string loginName, string md5Password, out int adminId, out string trueName)
        {
            // The out values are set before anything else so they are defined on every return.
            // When a row is found but the password is wrong, they still hold that row's AdminID
            // and TrueName.
            adminId = -1;
            trueName = string.Empty;
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                string strPassword = string.Empty;
                EnumUserState state = EnumUserState.Forbbiden;
                SqlParameter parms = new SqlParameter("@LoginName", loginName);
                bool hasUser = false;
                // If several rows share the login name, only the first one read is used; AddAdmin
                // refuses duplicate names.
                string strSql = "select AdminID,TrueName,Password,State from NT_Admin where LoginName=@LoginName";
                IDataReader read = DbHelper.ExecuteReader(conn, CommandType.Text, strSql, parms);
                if (read.Read())
                {
                    adminId = read.GetInt32(0);
                    trueName = read.GetString(1);
                    strPassword = read.GetString(2);
                    state = (EnumUserState)read.GetInt32(3);
                    hasUser = true;
                }
                read.Close();
                // md5Password is compared as given, so the caller must hash it the same way the
                // stored value was hashed.
                if (!hasUser || strPassword == String.Empty || strPassword != md5Password)
                {
                    return EnumLoginState.IncorrectPassword;
                }
                // Only the forbidden state blocks login here, reported as Locked; any other state,
                // including the inactive one, proceeds to OK.
                if (state == EnumUserState.Forbbiden)
                {
                    return EnumLoginState.Locked;
                }
                // LastLoginTime is sent as DateTime.Now.ToString(), which is local time formatted
                // by the current culture. A null client IP is stored as an empty string.
                SqlParameter[] updateParms = {
                                   new SqlParameter("@LastLoginTime", DateTime.Now.ToString()),
                                   new SqlParameter("@LastLoginIP", Public.GetClientIP() ?? ""),
                                   new SqlParameter("@AdminID", adminId)
                                               };
                strSql = "update NT_Admin set LastLoginTime=@LastLoginTime,LastLoginIP=@LastLoginIP,LoginTimes=LoginTimes+1 where AdminID=@AdminID";
                DbHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, updateParms);

                return EnumLoginState.OK;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }

        }
        #endregion

        /// <summary>
        /// 修改管理员密码
        /// </summary>
        /// <param name="adminId"></param>
        /// <param name="oldPassword"></param>
        /// <param name="newPassword"></param>
        int IManager.ChangePasswrod(int adminId, string oldPassword, string newPassword)
        {
            // Return codes: 1 means no such admin, 2 means the old password does not match, 0
            // means the password was updated, and 3 means the update touched no rows.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                string strSql = "select Password from NT_Admin where AdminID=" + adminId;
                object objPassword = DbHelper.ExecuteScalar(conn, CommandType.Text, strSql);
                if (objPassword == null)
                {
                    return 1;
                }
                // The old password is hashed with the same Input.MD5(…, false) call that AddAdmin
                // uses, so the two values are comparable with the stored one.
                if ((string)objPassword != Input.MD5(oldPassword, false))
                    return 2;

                strSql = "update NT_Admin set Password='" + Input.MD5(newPassword, false) + "' where AdminID=" + adminId;
                int result = DbHelper.ExecuteNonQuery(conn, CommandType.Text, strSql);
                if (result > 0)
                {
                    return 0;
                }
                else
                {
                    return 3;
                }
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }
        #region 管理员列表管理  
        /// <summary>
        /// Returns 2 when the login name is already taken; otherwise it returns the inserted row
        /// count, 1 for a successful insert. A null name is checked and stored as an empty string.
        /// </summary>
        public int AddAdmin(string AdminName, string Password, string TrueName, int state)
        {
            SqlParameter[] checkParms = { new SqlParameter("@LoginName", AdminName ?? "") };
            string sql = "select count(AdminID) from NT_Admin where LoginName=@LoginName";
            int i = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, checkParms).ToString());
            if (i > 0)
            {
                return 2;
            }
            SqlParameter[] insertParms = {
                                   new SqlParameter("@LoginName", AdminName ?? ""),
                                   new SqlParameter("@TrueName", TrueName ?? ""),
                                   new SqlParameter("@Password", Input.MD5(Password, false) ?? ""),
                                   new SqlParameter("@LastLoginIP", Public.GetClientIP() ?? "")
                                               };
            // A new admin starts with an empty LastLoginTime, the current client IP and LoginTimes
            // 0. state is concatenated into the SQL as its integer text.
            string sql2 = "insert into NT_Admin(LoginName,TrueName,Password,LastLoginTime,LastLoginIP,LoginTimes,State)"
               + "values(@LoginName,@TrueName,@Password,'',@LastLoginIP,0," + state + ")";

            return DbHelper.ExecuteNonQuery(CommandType.Text, sql2, insertParms);
        }

        /// <summary>
        /// 更新管理员表
        /// </summary>
        /// <param name="AdminName">管理员登录名</param>
        /// <param name="Password">管理员密码</param>
        /// <param name="TrueName">真实姓名</param>
        /// <param name="state">用户状态</param>
        /// <param name="AdminID">管理员ID</param>
        /// <returns></returns>
        public int updateAdmin(string AdminName, string Password, string TrueName, int state, int AdminID)
        {
            // Password is stored without hashing here, so a caller must pass an already hashed
            // value for Login and ChangePasswrod to match it later. Returns the affected row
            // count.
            SqlParameter[] parms = {
                                   new SqlParameter("@Password", Password ?? ""),
                                   new SqlParameter("@TrueName", TrueName ?? "")
                                               };
            string sql = "update NT_Admin set Password=@Password,TrueName=@TrueName,State=" + state + " where AdminID=" + AdminID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, parms);
        }

        public DataTable GetAdminInfo(int ID)
        {
            // Returns every column for the given AdminID, or an empty table when no admin has that
            // id.
            string sql = "select * from NT_Admin where AdminID=" + ID;
            return DbHelper.ExecuteTable(CommandType.Text, sql);
        }

        /// <summary>
        ///  列表执行语句
        /// </summary>
        /// <returns>sql语句</returns>
        public DataTable AdminList()
        {
            // Lists all admins with the highest AdminID first.
            string sql = "select * from NT_Admin order by adminID desc";
            return DbHelper.ExecuteTable(CommandType.Text, sql);
        }
        #endregion
    }
}
