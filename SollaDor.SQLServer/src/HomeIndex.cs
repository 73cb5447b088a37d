/*
 * Reads and updates a user's home-page data on SQL Server. This covers greets in NT_Greet, counts
 * of pending friend requests, group invitations and unread notices, friend birthdays, a movie
 * poster, visitor lists, friend suggestions, new registrations and the activity feed from NT_dyn.
 * Each method either builds SQL text, often by joining integer IDs into the string, or names a
 * stored procedure, and runs it through DbHelper. Methods that run several statements open their
 * own SqlConnection, run their reads one after another on it, and close it in a finally block.
 * updateRePoke also wraps its delete and insert in a transaction.
 */
using SollaDor.Profile;
using SollaDor.Factory;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System;
using SollaDor.Model;
using SollaDor.Config;
using SollaDor.Common;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// return info to layout.master
    /// </summary>
    public class HomeIndex : DbBase,IHomeIndex
    {
        /// <summary>
        /// 求PoKe最近的5条数据
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns></returns>
        public IDataReader GetPoke(int UserID)
        {
            SqlParameter paramUserID = new SqlParameter("@UserID", UserID);
            // Selects up to five unread greets received by this user, newest ID first. FriendID is
            // the receiver and UserID the sender, and the sender is joined to NT_User for the
            // name. DISTINCT removes identical rows before TOP takes five.
            string SqlCommt = "select DISTINCT  top 5 a.UserID,a.ID,b.UserName,a.gType,a.poketo,a.pokefrom,a.IsPub from NT_Greet a inner join NT_User b on a.UserID=b.UserID where a.IsRead=0 and a.FriendID="+UserID+" order by a.ID desc";
            // The reader is handed back open, so the caller reads it and is responsible for
            // closing it.
            return DbHelper.ExecuteReader(CommandType.Text, SqlCommt, null);
        
        }
        /// <summary>
        /// 更新PoKe的信息
        /// </summary>
        /// <param name="fID"></param>
        /// <param name="uID"></param>
        /// <param name="Flag"></param>
        public void UpdatePoke(int fID, int uID, int Flag)
        {
            string SqlCommt = string.Empty;
            // Flag 0 reverses the greet from fID to uID. The row with fID as sender and uID as
            // receiver becomes an unread row sent by uID to fID. Any other Flag value deletes that
            // row instead.
            if (Flag==0)
            {
                SqlCommt = "update NT_Greet set isRead=0,UserID=" + uID + ", FriendID=" + fID + " where UserID=" + fID + " and FriendID=" + uID + "";
            }
            else
            {
                SqlCommt = "delete from NT_Greet where UserID=" + fID + " and FriendID=" + uID + "";
            }
            DbHelper.ExecuteNonQuery(CommandType.Text, SqlCommt, null);
        }
        /// <summary>
        /// 回poke
        /// </summary>
        /// <param name="fID"></param>
        /// <param name="uID"></param>
        public void updateRePoke(int fID,int uID)
        {
            // The delete and the insert share one connection and one transaction. Either both
            // apply, or a SqlException rolls the delete back.
            SqlConnection con = new SqlConnection(DBConfig.CnString);
            con.Open();
            SqlTransaction trans = con.BeginTransaction();
            try
            {
                // Removes any greet that uID sent to fID (UserID is the sender, FriendID the
                // receiver).
                string querySqlString1 = "delete from NT_Greet where FriendID=" + fID + " and UserID=" + uID + "";
                DbHelper.ExecuteNonQuery(trans, CommandType.Text, querySqlString1, null);
                // Then records a new unread greet from fID to uID. It is stamped with the current
                // time as formatted by DbHelper.DateText, and the client IP is bound through
                // @PostIP.
                string querySqlString2 = "insert into NT_Greet (UserID,FriendID,PostTime,PostIP,IsRead) values(" + fID + "," + uID + ",'" + DbHelper.DateText(DateTime.Now) + "',@PostIP,0)";
                // A null client IP is stored as an empty string.
                SqlParameter paramPostIP = new SqlParameter("@PostIP", Public.GetClientIP() ?? string.Empty);
                DbHelper.ExecuteNonQuery(trans, CommandType.Text, querySqlString2, paramPostIP);
                // Commit runs only after both statements have succeeded on the transaction.
                trans.Commit();
            }
            catch (SqlException sqlex)
            {
                // Undoes the partial work, then rethrows so the caller still sees the failure.
                trans.Rollback();
                throw sqlex;
            }
            finally
            {
                // Closes the connection whether the work committed, rolled back or threw.
                if (con.State == ConnectionState.Open)
                    con.Close();
            }
        }

        /// <summary>
        /// 获取好友邀请信息
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int FriendRequest(int UserID,int Type)
        {
            
            string SqlCommt=string.Empty;
            // Type picks which pending count is returned. 1 counts friend requests to this user
            // that are not locked, not deleted and not yet replied to. 3 counts group invitations
            // to this user that have no response yet.
            switch (Type)
            { 
                case 1://获取好友请求数据(未处理)。
                    SqlCommt = "select count(id) from NT_Request where RequestType=1 and Receiver=" + UserID + " and isLock=0 and isDel=0 and ReplyResult=0";
                    break;
                case 3://获取群组邀请
                    SqlCommt = "select count(id) from NT_GroupInvite where InviteFlag=1 and JoinUserID=" + UserID + " and Response=0";
                    break;
            }
            // Convert.ToInt32 turns the scalar COUNT result into an int.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, SqlCommt, null));
        }
        /// <summary>
        /// 求未读短信的条数
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int NoticeInfo(int UserID)
        {
            // Counts notices addressed to the user that are not locked, not deleted and unread.
            string SqlCommt =  "select count(id) from NT_Notice where Receiver=" + UserID + " and IsLock=0 and IsDel=0 and IsRead=0";
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, SqlCommt, null));
        }
        /// <summary>
        /// 求生日的用户
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public DataTable FriendBirthday(int UserID)
        { 
            SqlParameter paramUserID = new SqlParameter("@UserID",UserID);
            // The birthday selection happens inside the stored procedure; this method only binds
            // @UserID and returns the filled table.
            return DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_GetFriendBirthday", paramUserID);
        }
        /// <summary>
        /// 获取关于电影的图片
        /// </summary>
        /// <param name="MovieID"></param>
        /// <returns></returns>
        public string GetMoviePic(int MovieID)
        {
            string SqlCommt = "select PosterFile from NT_Movie where MovieID=" + MovieID;
            // Convert.ToString returns an empty string for a null or DBNull scalar. A missing
            // movie or a NULL poster therefore yields "" rather than an exception.
            return Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, SqlCommt, null));
        }
        //查看我的访客/我谁的访客
        public List<VisitInfo>[] Visit(int userId,int boundNum, int topNum)
        {
            // One connection serves the count and both list queries, and the finally block closes
            // it.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                string SqlCommt = "select count(id) from NT_visit where VisitorID=" + userId;
                // Counts the rows where this user is the visitor. The cast to int relies on COUNT
                // returning an int scalar.
                int num = (int)DbHelper.ExecuteScalar(conn, CommandType.Text, SqlCommt, null);
                // If the count is boundNum or less, null is returned instead of the lists. For
                // example, boundNum 3 with 2 rows gives null, so callers must check for null.
                if (num <= boundNum)
                {
                    return null;
                }
                // Slot 0 holds the users who visited this user, and slot 1 the users this user
                // visited.
                List<VisitInfo>[] list = new List<VisitInfo>[2];
                list[0] = new List<VisitInfo>();
                list[1] = new List<VisitInfo>();

                //当前用户的访客
                SqlCommt = "select DISTINCT top " + topNum + " a.MasterID,a.VisitorID,b.UserName,a.LastVisitTime,c.FilePath from NT_visit a inner join NT_User b " +
                    "on a.VisitorID=b.UserID left join NT_Photo c on b.Portrait=c.PhotoID and c.IsLock=0 where MasterID=" + userId + " order by LastVisitTime desc";

                // Columns are 0 MasterID, 1 VisitorID, 2 UserName, 3 LastVisitTime and 4 FilePath.
                // The left join leaves FilePath NULL when there is no unlocked portrait photo.
                IDataReader reader = DbHelper.ExecuteReader(conn, CommandType.Text, SqlCommt, null);
                VisitInfo info;
                while (reader.Read())
                {
                    info = new VisitInfo();
                    // For the user's visitors, column 1 (VisitorID) identifies the other user.
                    info.UserID = reader.GetInt32(1);
                    info.UserName = reader.GetString(2);
                    info.VisitTime = reader.GetDateTime(3);
                    // A NULL portrait path is stored as an empty string so Portrait is never null.
                    if (!reader.IsDBNull(4))
                        info.Portrait = reader.GetString(4); 
                    else 
                        info.Portrait = string.Empty;
                    list[0].Add(info);
                }
                // The reader is closed before the next query runs on the same connection, because
                // a SqlConnection normally allows only one open reader at a time.
                reader.Close();

                //当前用户访问谁
                SqlCommt = "select DISTINCT top " + topNum + " a.MasterID,a.VisitorID,b.UserName,a.LastVisitTime,c.FilePath from NT_visit a inner join NT_User b " +
                    "on a.MasterID=b.UserID left join NT_Photo c on b.Portrait=c.PhotoID and c.IsLock=0 where VisitorID=" + userId + " order by LastVisitTime desc";

                // This query joins NT_User on MasterID, so the name and portrait belong to the
                // visited user.
                reader = DbHelper.ExecuteReader(conn, CommandType.Text, SqlCommt, null);
                while (reader.Read())
                {
                    info = new VisitInfo();
                    // Here column 0 (MasterID) identifies the other user, unlike the first loop.
                    info.UserID = reader.GetInt32(0);
                    info.UserName = reader.GetString(2);
                    info.VisitTime = reader.GetDateTime(3);
                    if (!reader.IsDBNull(4))
                        info.Portrait = reader.GetString(4);
                    else
                        info.Portrait = string.Empty;
                    list[1].Add(info);
                }
                reader.Close();
                return list;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }

        //首页查找好友
        public List<Model.UserInfo>[] FindFriend(int userId,int Sex)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                // Three slots are filled: 0 friends in the user's city, 1 random suggestions, and
                // 2 recommended users.
                List<Model.UserInfo>[] list = new List<Model.UserInfo>[3];
                //根据city查找朋友
                string SqlCommt = "select City from NT_User where UserID=" + userId;
                object obj = DbHelper.ExecuteScalar(conn, CommandType.Text, SqlCommt, null);
                SqlParameter[] parm;
                // When the user row is missing or City is NULL, slot 0 stays null rather than
                // becoming an empty list. Callers must tell null apart from empty.
                if (obj == null || obj == DBNull.Value)
                {
                    list[0] = null;
                }
                else
                {
                    list[0] = new List<Model.UserInfo>();
                    parm = new SqlParameter[4];
                    parm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
                    parm[0].Value = userId;
                    parm[1] = new SqlParameter("@City", SqlDbType.Int, 4);
                    // The stored city is converted through its text form into an int for @City,
                    // and @Num fixes the result size at 6.
                    parm[1].Value = Convert.ToInt32(obj.ToString());
                    parm[2] = new SqlParameter("@Num", SqlDbType.Int, 4);
                    parm[2].Value = 6;
                    parm[3] = new SqlParameter("@Sex", SqlDbType.Int, 4);
                    parm[3].Value = Sex;
                    // Rows are read as 0 UserID, 1 UserName, 2 City and 3 portrait path. City and
                    // portrait keep their defaults when NULL.
                    IDataReader reader = DbHelper.ExecuteReader(conn, CommandType.StoredProcedure, "SollaDor_GetIndexFriendCity", parm);
                    while (reader.Read())
                    {
                        Model.UserInfo info = new Model.UserInfo();
                        info.UserID = reader.GetInt32(0);
                        info.Username = reader.GetString(1);
                        if (!reader.IsDBNull(2))
                            info.City = reader.GetInt32(2);
                        if (!reader.IsDBNull(3))
                            info.PortraitDir = reader.GetString(3);
                        list[0].Add(info);
                    }
                    reader.Close();
                }
                //随机查找朋友
                list[1] = new List<Model.UserInfo>();
                // The random-suggestion procedure takes the user ID and a count of 6.
                parm = new SqlParameter[2];
                parm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
                parm[0].Value = userId;
                parm[1] = new SqlParameter("@Num", SqlDbType.Int, 4);
                parm[1].Value = 6;
                SqlCommt = "select top 6 a.UserID,a.UserName,b.Name,c.FilePath from NT_User a inner join NT_Dict_Area b " +
                     "on a.Province=b.ID inner join NT_Photo c on a.Portrait=c.PhotoID and c.IsLock=0 where a.State!=0 " +
                     "and a.UserID not in (select FriendID from NT_Friend where UserID=" + userId + ") and a.UserID!=" + userId + "  order by newid()";
               
                // Rows from SollaDor_GetIndexFriendRam are read as 0 UserID, 1 UserName, 2
                // province name and 3 portrait path.
                IDataReader reader2 = DbHelper.ExecuteReader(conn, CommandType.StoredProcedure, "SollaDor_GetIndexFriendRam", parm);
                while (reader2.Read())
                {
                    Model.UserInfo info = new Model.UserInfo();
                    info.UserID = reader2.GetInt32(0);
                    info.Username = reader2.GetString(1);
                    if (!reader2.IsDBNull(2))
                        info.ProvinceName = reader2.GetString(2);
                    if (!reader2.IsDBNull(3))
                        info.PortraitDir = reader2.GetString(3);
                    list[1].Add(info);
                }
                reader2.Close();
                //推荐的好友
                list[2] = new List<Model.UserInfo>();
                // Selects recommended users: up to six with isRec=1, a nonzero State and an
                // unlocked portrait photo. The current user is excluded, and order by newid()
                // returns them in random order on each call.
                SqlCommt = "select top 6 a.UserID,a.UserName,b.FilePath from NT_User a inner join NT_Photo b on a.Portrait=b.PhotoID and b.IsLock=0 where a.isRec=1 and a.State!=0 and a.UserID!=" + userId + " order by newid()";
                
                // reader2 is reused only after the previous reader on this connection was closed.
                reader2 = DbHelper.ExecuteReader(conn, CommandType.Text, SqlCommt, null);
                while (reader2.Read())
                {
                    Model.UserInfo info = new Model.UserInfo();
                    info.UserID = reader2.GetInt32(0);
                    info.Username = reader2.GetString(1);
                    if (!reader2.IsDBNull(2))
                        info.PortraitDir = reader2.GetString(2);
                    list[2].Add(info);
                }
                reader2.Close();

                return list;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }
        /// <summary>
        /// 首页新注册的用户
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="Sex"></param>
        /// <param name="Num"></param>
        /// <returns></returns>
        public List<Model.UserInfo>[] FindNewReg(int userId, int Sex, int Num)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                // Returns a one-element array whose slot 0 holds the users chosen by the stored
                // procedure for this user, Sex and Num.
                List<Model.UserInfo>[] list = new List<Model.UserInfo>[1];
                list[0] = new List<Model.UserInfo>();
                SqlParameter[] parm = new SqlParameter[3];
                parm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
                parm[0].Value = userId;
                parm[1] = new SqlParameter("@Num", SqlDbType.Int, 4);
                parm[1].Value = Num;
                parm[2] = new SqlParameter("@Sex", SqlDbType.Int, 4);
                parm[2].Value = Sex;
                IDataReader reader = DbHelper.ExecuteReader(conn, CommandType.StoredProcedure, "SollaDor_GetIndexNewUserReg", parm);
                while (reader.Read())
                {
                    Model.UserInfo info = new Model.UserInfo();
                    // Uses the same column layout as the city query: UserID, UserName, then City
                    // and portrait, which may be NULL.
                    info.UserID = reader.GetInt32(0);
                    info.Username = reader.GetString(1);
                    if (!reader.IsDBNull(2))
                        info.City = reader.GetInt32(2);
                    if (!reader.IsDBNull(3))
                        info.PortraitDir = reader.GetString(3);
                    list[0].Add(info);
                }
                reader.Close();
                return list;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }

        }

        /// <summary>
        /// 获取某人的动态
        /// </summary>
        /// <param name="UserId">0不限条数</param>
        /// <param name="Flag">0 自己和好友的动态 1自己的动态</param>
        /// <returns></returns>
        public List<UserLogInfo> DynList(int UserId,int num,string dynType,int Flag)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                SqlParameter param = new SqlParameter("@UserID", UserId);
                string sqlCmd2 = string.Empty;
                // dynType narrows the feed. Category names map to OR lists of DynType values, and
                // the day names filter on datediff in days from CreatTime to now. For example,
                // "0day" keeps rows created today and "7day" rows up to seven days old. "all", any
                // unlisted value, null or empty add no filter.
                if (!string.IsNullOrEmpty(dynType))
                {
                    switch (dynType)
                    { 
                         case "logs":
                            sqlCmd2 = " and (a.DynType='blog' or a.DynType='blogcomment')";
                            break;
                         case "album":
                             sqlCmd2 = " and (a.DynType='creatlbum' or a.DynType='dellbum' or a.DynType='updatealbum' or a.DynType='quanren')";
                            break;
                        case "mood":
                             sqlCmd2 = " and (a.DynType='mood')";
                            break;
                         case "share":
                             // "share" matches every DynType that starts with "Share", plus
                             // "commentShare".
                             sqlCmd2 = " and (a.DynType like 'Share%' or a.DynType='commentShare')";
                            break;
                        case "group":
                             sqlCmd2 = " and (a.DynType='creatgroup' or a.DynType='joingroup' or a.DynType='outgroup' or a.DynType='posttopic' or a.DynType='replytopic' or a.DynType='groupAdmin')";
                            break;
                         case "movie":
                             sqlCmd2 = " and (a.DynType='addmovie' or a.DynType='commentmovie')";
                            break;
                         case "info":
                             sqlCmd2 = " and (a.DynType='login' or a.DynType='info' or a.DynType='infolink' or a.DynType='infofav' or a.DynType='infoName' or a.DynType='infoAddress' or a.DynType='headpic' or a.DynType='inviteJoin')";
                            break;
                         case "friend":
                             // "inviteJoin" is included both here and in the "info" list.
                             sqlCmd2 = " and (a.DynType='friend' or a.DynType='inviteJoin')";
                            break;
                        case "app":
                             sqlCmd2 = " and (a.DynType='AddApp' or a.DynType='OutApp')";
                            break;
                        case "0day":
                             sqlCmd2 = "  and datediff(d,CreatTime,getdate())=0";
                            break;
                         case "1day":
                             sqlCmd2 = "  and datediff(d,CreatTime,getdate())=1";
                            break;
                         case "3day":
                             sqlCmd2 = "  and datediff(d,CreatTime,getdate())=2";
                            break;
                         case "7day":
                             sqlCmd2 = " and datediff(d,CreatTime,getdate())<=7";
                            break;
                         case "30day":
                             sqlCmd2 = " and datediff(d,CreatTime,getdate())<=30";
                            break;
                         case "90day":
                             sqlCmd2 = "  and datediff(d,CreatTime,getdate())<=90";
                            break;
                         case "all":
                            sqlCmd2 = "";
                            break;
 
                    }
                }

                string FilePath = string.Empty;
                string cleardyn = string.Empty;
                // For a positive user, the "cleardyn" value from that user's XML settings file is
                // added as excluded UserIDs (a comma list, each read through Convert.ToInt32).
                if (UserId > 0)
                {
                    // The settings file path is app-relative and built from the user ID.
                    // Public.getXML reads its "cleardyn" entry, and Public.LostDot is applied to
                    // the result.
                    FilePath = "~/user/config/xml/" + UserId.ToString() + ".xml";
                    cleardyn = Public.LostDot(Public.getXML(FilePath, "cleardyn", "0", 1));
                    if (!string.IsNullOrEmpty(cleardyn))
                    {
                        // Each comma-separated entry goes through Convert.ToInt32 and back to
                        // text, so an entry that is not a number throws FormatException. For
                        // example, "12,30" appends " and a.UserID not in (12,30)".
                        sqlCmd2 += " and a.UserID not in (" + string.Join(",", Array.ConvertAll(cleardyn.Split(','), s => Convert.ToInt32(s).ToString())) + ")";
                    }
                }
               
                string searchNum = string.Empty;
                //要搜索的条数
                if (num != 0)
                {
                    // num 0 leaves TOP out, so every matching row is returned. num 20 gives " top
                    // 20 ".
                    searchNum = " top " + num + " ";
                }
                List<UserLogInfo> list = new List<UserLogInfo>();
                // Column 9 is the second UserName (alias c), so it is read by index below because
                // its name clashes with b.UserName.
                string sqlCmd= "select " + searchNum + " a.ID,a.UserID,b.UserName,a.dynType,a.CreatTime,a.Descript,a.infoarr,";
                       sqlCmd += "a.bUserID,a.cID,c.UserName from NT_dyn";
                // There are three FROM/WHERE shapes. A positive UserId with Flag 0 returns rows
                // whose author is a FriendID in the user's NT_Friend rows. Any other Flag returns
                // only the user's own rows, and a UserId of 0 or less returns rows from all users.
                // Each shape appends sqlCmd2 and sorts newest first, with ID breaking ties.
                if (UserId > 0)
                {
                    if (Flag == 0)//自己和好友的动态
                    {
                        sqlCmd += " a inner join NT_User b on a.UserID=b.UserID left join NT_User c on a.bUserID=c.UserID " +
                                   "inner join NT_Friend d on d.FriendID=a.UserID where d.UserID=@UserID " + sqlCmd2 + " order by a.CreatTime desc,a.ID desc";
                    }
                    else//只是自己的动态
                    {
                        sqlCmd += " a inner join NT_User b on a.UserID=b.UserID left join NT_User c on a.bUserID=c.UserID " +
                           "where a.UserID=@UserID " + sqlCmd2 + " order by a.CreatTime desc,a.ID desc";
                    }
                }
                else//不限用户
                { 
                    sqlCmd +=" a inner join NT_User b on a.UserID=b.UserID left join NT_User c on a.bUserID=c.UserID "+
                                "where 1=1 "+sqlCmd2+" order by a.CreatTime desc,a.ID desc";
                }
                // @UserID is always bound but is referenced only by the two positive-UserId
                // shapes.
                IDataReader reader = DbHelper.ExecuteReader(conn, CommandType.Text, sqlCmd, param);

                while (reader.Read())
                {
                    UserLogInfo logInfo = new UserLogInfo();
                    logInfo.ID = Convert.ToInt32(reader["ID"].ToString());
                    // A NULL cID becomes 0.
                    logInfo.cID = reader["cID"] == DBNull.Value ? 0 : Convert.ToInt32(reader["cID"].ToString());
                    logInfo.User = new UserCurtInfo(Convert.ToInt32(reader["UserID"].ToString()), reader["UserName"].ToString());
                    logInfo.DynType = reader["dynType"].ToString();
                    logInfo.LogTime = Convert.ToDateTime(reader["CreatTime"].ToString());
                    logInfo.Description = reader["Descript"].ToString();
                    // The target user pairs bUserID with column 9 (c.UserName), which reads as an
                    // empty string when the left join finds no user.
                    logInfo.bUserID = new UserCurtInfo(Convert.ToInt32(reader["bUserID"].ToString()), reader[9].ToString());
                    logInfo.infoarr = reader["infoarr"].ToString();
                    // aboutID gets the single cID only when cID is not NULL; otherwise it is left
                    // unset here.
                    if (!string.IsNullOrEmpty(reader["cID"].ToString()))
                    {
                        int cID = Convert.ToInt32(reader["cID"]);
                        logInfo.aboutID = new int[] { cID };
                    }
                    // Adjacent rows are merged. If the last kept entry has the same DynType and
                    // author, and the type is friend, joingroup, updatealbum or outgroup, this row
                    // is folded into it and not added. For example, three consecutive "friend"
                    // rows by user 5 with cIDs 7, 8 and 9 become one entry with aboutID [7,8,9]
                    // and RepeatNum raised by 2.
                    int last = list.Count;
                    if (last > 0)
                    {
                        last--;
                        UserLogInfo lastDyn = list[last];
                        if (lastDyn.DynType == logInfo.DynType && lastDyn.User.UserID == logInfo.User.UserID && (logInfo.DynType == "friend" || logInfo.DynType == "joingroup" || logInfo.DynType == "updatealbum" || logInfo.DynType == "outgroup"))
                        {
                            if (logInfo.aboutID.Length > 0)
                            {
                                int[] ids = lastDyn.aboutID;
                                int oldCount = ids.Length;
                                // Array.Resize allocates a longer copy, so the new array must be
                                // stored back into lastDyn.aboutID.
                                Array.Resize<int>(ref ids, oldCount + 1);
                                ids[oldCount] = logInfo.aboutID[0];
                                lastDyn.aboutID = ids;
                            }
                            // RepeatNum counts how many extra rows were folded into this entry.
                            lastDyn.RepeatNum++;
                            continue;
                        }
                    }
                    list.Add(logInfo);
                }
                // The reader is closed before the finally block closes the connection.
                reader.Close();
                return list;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }
    }
}
