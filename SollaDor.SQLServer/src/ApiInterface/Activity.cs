/*
 * Stores and reads per-app activity rows in the App_Activity table and turns each stored content
 * template into display text. Add inserts a row and, when a privacy check on the user passes, also
 * calls UserDyn inside the same transaction. Every read method maps reader columns 0–5 onto an
 * AppActiveInfo and passes the row through ParseActive. ParseActive looks up the author's name,
 * links it and fills the template's placeholders. GetList and GetInfo(AppID, ActiveID) overwrite
 * Content with the rendered text, while GetFriendActivity and GetInfo(ActiveID) keep the raw
 * Content and put the rendered text in ParseContent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SollaDor.Model.ApiInterface;
using SollaDor.Factory.ApiInterface;
using System.Data.SqlClient;
using SollaDor.Config;
using System.Data;
using SollaDor.Profile;

namespace SollaDor.SQLServer.ApiInterface
{
    public class Activity : DbBase, IActivity
    {
        #region 添加到应用动态
        /// <summary>
        /// Returns the new row's identity. The insert and the optional UserDyn call share one
        /// transaction, so both are kept or both are undone. Any exception rolls back and is
        /// rethrown, and the connection is closed in every case.
        /// </summary>
        public int Add(AppActiveInfo info)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction tran = conn.BeginTransaction();
            try
            {
                int ActiveID = 0;
                SqlParameter[] parms = GetParameters(info);
                // The trailing "select @@Identity" in the same batch makes ExecuteScalar return
                // the identity value the insert just generated.
                string strSql = "Insert into App_Activity(UserID,Content,CreationTime,AppID,Params) values(@UserID,@Content,@CreationTime,@AppID,@Params);select @@Identity";
                ActiveID = Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text, strSql, parms));
                JUser user = new JUser();
                // The UserDyn call is passed the open transaction so that it commits or rolls back
                // together with the insert. It runs only when CheckPrivacyInfo returns true for
                // the "ActSecede" key.
                if (user.CheckPrivacyInfo(tran, info.UserID, "ActSecede"))
                    UserDyn(tran, 0, info.AppID, "App", info.UserID, 0, ActiveID, info.Content, ActiveID.ToString());
                tran.Commit();
                return ActiveID;
            }
            catch
            {
                tran.Rollback();
                throw;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }
        #endregion

        #region 删除
        /// <summary>
        /// A row is removed only when both ActiveID and AppID match, so an ActiveID belonging to
        /// another app deletes nothing. Returns the affected row count, which is 0 when nothing
        /// matched.
        /// </summary>
        public int Del(int AppID, int ActiveID)
        {
            SqlParameter[] parms = {
							       new SqlParameter("@ActiveID", ActiveID),
							       new SqlParameter("@AppID", AppID)};
            string strSql = "delete from App_Activity where ActiveID=@ActiveID and AppID=@AppID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, strSql, parms);
        }
        #endregion

        #region 得到动态列表
        /// <summary>
        /// 得到动态列表
        /// </summary>
        /// <param name="AppID">应用唯一标识</param>
        /// <param name="UserID">视线中心用户的唯一标识</param>
        /// <param name="Num">记录总数 设为0为全部</param>
        public List<AppActiveInfo> GetList(int AppID, int UserID, int Num)
        {
            List<AppActiveInfo> com = new List<AppActiveInfo>();
            SqlParameter[] parms = {
                                   new SqlParameter("@AppID", AppID),
                                   new SqlParameter("@UserID", UserID)
                                               };
            // Num is spliced into the SQL as text rather than passed as a parameter. For example,
            // Num = 10 yields "select  top 10  ActiveID,…", and Num = 0 adds nothing and returns
            // every matching row.
            string strNum = string.Empty;
            if (Num != 0)
            {
                strNum = " top " + Num + " ";
            }
            // This query has no ORDER BY, so when TOP is used, SQL Server does not fix which rows
            // are returned.
            string strSql = "select " + strNum + " ActiveID,UserID,Content,CreationTime,AppID,Params from App_Activity where AppID=@AppID and UserID=@UserID ";
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, strSql, parms);
            while (read.Read())
            {
                AppActiveInfo info = new AppActiveInfo();
                info.ActiveID = read.GetInt32(0);
                info.UserID = read.GetInt32(1);
                info.Content = read.GetString(2);
                info.CreationTime = read.GetDateTime(3);
                info.AppID = read.GetInt32(4);
                info.Params = read.GetString(5);
                // Content is replaced by its rendered form here, so callers of GetList never see
                // the raw template.
                info.Content = ParseActive(info.UserID, info.Content, info.Params);
                com.Add(info);
            }
            read.Dispose();
            return com;
        }
        /// <summary>
        /// 取好友动态
        /// </summary>
        public List<AppActiveInfo> GetFriendActivity(int AppID, int UserID, int Num)
        {
            List<AppActiveInfo> com = new List<AppActiveInfo>();
            SqlParameter[] parms = {
                                   new SqlParameter("@AppID", AppID),
                                   new SqlParameter("@UserID", UserID)
                                               };
            string strNum = string.Empty;
            if (Num != 0)
            {
                strNum = " top " + Num + " ";
            }
            // Selects activities whose author appears as FriendID in NT_Friend rows owned by
            // UserID, newest ActiveID first. DISTINCT collapses repeats when a friend pair is
            // stored more than once, and TOP is applied after that.
            string strSql = "select Distinct " + strNum + " ActiveID,A.UserID,Content,CreationTime,AppID,Params from App_Activity A,NT_Friend B where A.AppID=@AppID and B.UserID=@UserID and A.UserID=B.FriendID Order by A.ActiveID desc ";
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, strSql, parms);
            while (read.Read())
            {
                AppActiveInfo info = new AppActiveInfo();
                info.ActiveID = read.GetInt32(0);
                info.UserID = read.GetInt32(1);
                info.Content = read.GetString(2);
                info.CreationTime = read.GetDateTime(3);
                info.AppID = read.GetInt32(4);
                info.Params = read.GetString(5);
                // Unlike GetList, Content keeps the raw template and the rendered text goes to
                // ParseContent.
                info.ParseContent = ParseActive(info.UserID, info.Content, info.Params);
                com.Add(info);
            }
            read.Dispose();
            return com;

        }
        #endregion

        #region 得到动态信息
        /// <summary>
        /// When no row matches, this returns a freshly constructed AppActiveInfo holding its
        /// default field values rather than null.
        /// </summary>
        public AppActiveInfo GetInfo(int AppID, int ActiveID)
        {
            AppActiveInfo com = new AppActiveInfo();
            SqlParameter[] parms = {
                                   new SqlParameter("@ActiveID", ActiveID),
                                   new SqlParameter("@AppID", AppID)
                                               };
            string strSql = "select ActiveID,UserID,Content,CreationTime,AppID,Params from App_Activity where ActiveID=@ActiveID and AppID=@AppID";
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, strSql, parms);
            if (read.Read())
            {
                com.ActiveID = read.GetInt32(0);
                com.UserID = read.GetInt32(1);
                com.Content = read.GetString(2);
                com.CreationTime = read.GetDateTime(3);
                com.AppID = read.GetInt32(4);
                com.Params = read.GetString(5);
                com.Content = ParseActive(com.UserID, com.Content, com.Params);
            }
            read.Dispose();
            return com;
        }

        /// <summary>
        /// Looks the activity up by ActiveID alone, across all apps, and renders into ParseContent
        /// instead of overwriting Content.
        /// </summary>
        public AppActiveInfo GetInfo(int ActiveID)
        {
            AppActiveInfo com = new AppActiveInfo();
            SqlParameter parms = new SqlParameter("@ActiveID", ActiveID);
            string strSql = "select ActiveID,UserID,Content,CreationTime,AppID,Params from App_Activity where ActiveID=@ActiveID";
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, strSql, parms);
            if (read.Read())
            {
                com.ActiveID = read.GetInt32(0);
                com.UserID = read.GetInt32(1);
                com.Content = read.GetString(2);
                com.CreationTime = read.GetDateTime(3);
                com.AppID = read.GetInt32(4);
                // This is the only reader that checks Params for DBNull; a NULL Params leaves the
                // property unset, and ParseActive then skips formatting.
                if (read.GetValue(5) != DBNull.Value)
                    com.Params = read.GetString(5);
                com.ParseContent = ParseActive(com.UserID, com.Content, com.Params);
            }
            read.Dispose();
            return com;
        }
        #endregion

        #region 公用函数

        /// <summary>
        /// 创建参数
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static SqlParameter[] GetParameters(AppActiveInfo info)
        {
            // The declared sizes cap Content at 500 and Params at 300 NVARCHAR characters.
            SqlParameter[] parms = {
                                   new SqlParameter("@ActiveID",SqlDbType.Int,4)
                                   ,new SqlParameter("@UserID",SqlDbType.Int,4)
                                   ,new SqlParameter("@Content",SqlDbType.NVarChar,500)
                                   ,new SqlParameter("@CreationTime",SqlDbType.DateTime,8)
                                   ,new SqlParameter("@AppID",SqlDbType.Int,4)
                                   ,new SqlParameter("@Params",SqlDbType.NVarChar,300)};
            parms[0].Value = info.ActiveID;
            parms[1].Value = info.UserID;
            // Null Content or Params are sent as empty strings, so the inserted row never carries
            // NULL in these columns.
            parms[2].Value = info.Content ?? "";
            parms[3].Value = info.CreationTime;
            parms[4].Value = info.AppID;
            parms[5].Value = info.Params ?? "";
            return parms;
        }

        /// <summary>
        /// Renders a stored template. A failed name lookup is swallowed and leaves the name empty.
        /// The name is HTML-encoded inside a link to UiConfig.spaceDir with "?r=" and the user id.
        /// "{UserID}" is replaced first, so string.Format never sees it as a format item. Example:
        /// Content "{UserID} played {0}, scored {1}" with Params "Chess|120" gives "&lt;a
        /// …&gt;name&lt;/a&gt; played Chess, scored 120".
        /// </summary>
        private string ParseActive(int UserID, string Content, string Params)
        {
            SqlParameter parms = new SqlParameter("@UserID", UserID);
            string strSql = "select UserName from Nt_User where UserID=@UserID";
            string UserName = string.Empty;
            try
            {
                UserName = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, strSql, parms));
            }
            catch { }
            UserName = "<a href=\"" + UiConfig.spaceDir + "?r=" + UserID + "\">" + System.Net.WebUtility.HtmlEncode(UserName) + "</a>";
            string strActive = Content;
            strActive = strActive.Replace("{UserID}", UserName);
            if (!string.IsNullOrEmpty(Params))
            {
                // Params are applied only when they contain '|'. A single value such as "Chess" is
                // ignored and leaves "{0}" in the text, and an index beyond the split count makes
                // string.Format throw.
                if (Params.IndexOf("|") > -1)
                {
                    strActive = string.Format(strActive, Params.Split('|'));
                }
            }
            return strActive;
        }
        #endregion 
    }
}
