/*
 * Reads and updates a user's own account settings in SQL Server: place of residence, display name,
 * primary and spare email addresses, password, the MSN/GTalk/Mobile columns, email notification
 * preferences, a digest email of recent activity, and self-deletion. Most methods build SQL text
 * and run it through DbHelper, and several open their own connection and SqlTransaction, commit
 * before returning and close the connection in finally. sendEmailStr calls getEmail with flag 3 to
 * learn which notification items the user has switched on, then calls getEmailUser once per item
 * to turn each query's UserName column into an HTML line, and mails the combined lines. ChanagePwd
 * calls getPwd to check the old password before it updates.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Profile;
using SollaDor.Factory;
using SollaDor.Config;
using SollaDor.Common;
using SollaDor.Model;
namespace SollaDor.SQLServer
{
	/// <summary>
	/// MyInfo declares no fields of its own, so calls do not depend on each other except where one
	/// method invokes another.
	/// </summary>
	public class MyInfo : DbBase,IMyInfo
	{
        #region 更新用户的居住地 +int UpdateNetSet(int provice,int city,int userid)
        /// <summary>
        /// 更新用户的居住地
        /// </summary>
        /// <param name="provice">省份</param>
        /// <param name="city">市</param>
        /// <param name="userid">用户ID</param>
        /// <returns>影响行数</returns>
        public int UpdateNetSet(int provice, int city, int userid)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();
            try
            {
                // All three values are ints, so concatenation yields numeric literals; for example
                // 11, 5 and 42 give "update NT_User set Province=11,City=5 where UserID=42".
                string strSql = "update NT_User set Province=" + provice + ",City=" + city + " where UserID=" + userid;

                // n is the number of NT_User rows whose UserID matched, so it is 0 when no such
                // user exists.
                int n = DbHelper.ExecuteNonQuery(CommandType.Text, strSql);

                trans.Commit();
                return n;
            }
            catch (SqlException e)
            {
                // Only a SqlException triggers the rollback and rethrow; any other exception type
                // leaves through finally without reaching this block.
                trans.Rollback();
                throw e;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }
        #endregion

        #region 根据userid修改UserName -int UpdateUserName(string oldName, string userName, int userid)
        /// <summary>
        /// 根据userid修改UserName
        /// </summary>
        /// <param name="oldName">原姓名</param>
        /// <param name="userName">用户姓名</param>
        /// <param name="userid">用户ID</param>
        /// <returns>影响行数</returns>
        public int UpdateUserName(string oldName, string userName, int userid)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();
            try
            {
                // The new name goes in as a parameter, while userid is concatenated as an int
                // literal.
                string strSql = "update NT_User set UserName=@UserName  where UserID=" + userid;
                SqlParameter par1 = new SqlParameter("@UserName", SqlDbType.NVarChar);
                // A null userName is stored as an empty string, not as DBNull.
                par1.Value = userName ?? string.Empty;
                int n = DbHelper.ExecuteNonQuery(CommandType.Text, strSql, par1);
                JUser juser = new JUser();

                // The activity entry is written only when CheckPrivacyInfo, called with trans,
                // returns true for the "ActUpdateData" key; otherwise the rename is recorded
                // without any activity entry.
                if (juser.CheckPrivacyInfo(trans, userid, "ActUpdateData"))
                {
                    // UserDyn receives the same trans, and userid serves as the acting user, as
                    // cID and, as a string, as infoarr; for old name "A" and new name "B" the
                    // description reads "A 把姓名改成了 B".
                    UserDyn(trans, 0, 0, "infoName", userid, 0, userid, oldName+" 把姓名改成了 "+userName, userid.ToString());
                }
                trans.Commit();
                return n;
            }
            catch (SqlException e)
            {
                trans.Rollback();
                throw e;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }
		#endregion

        #region 检查email是否存在 -bool CheckEmail(string Email)
        /// <summary>
        /// 检查email是否存在
        /// </summary>
        /// <param name="Email">email</param>
        /// <returns>0:不存在 1：存在</returns>
        public bool CheckEmail(string Email)
        {
            // The same parameter object is used for the spare-email query and for the NT_User
            // query.
            SqlParameter par1 = new SqlParameter("@Email", Email);//第一个
            string strSql = "select Id from NT_SpareEmail where  Email=@Email";
            string strSql1 = "select UserId from NT_User where  Email=@Email";
            // The spare-email table is checked first, and a row there returns true without
            // querying NT_User.
            DataTable dt = DbHelper.ExecuteTable(CommandType.Text, strSql, par1);
            DataTable dt1 = null;
            // A null table is handled like an empty one: both paths fall through to the NT_User
            // lookup, so the result is true only when either table has a row with this Email.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    dt1 = DbHelper.ExecuteTable(CommandType.Text, strSql1, par1);
                    if (dt1 == null)
                    {
                        return false;
                    }
                    else
                    {
                        if (dt1.Rows.Count > 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }
                }

            }
            else
            {

                dt1 = DbHelper.ExecuteTable(CommandType.Text, strSql1, par1);
                if (dt1 == null)
                {
                    return false;
                }
                else
                {
                    if (dt1.Rows.Count > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
            }
        }

        /// <summary>
        /// Deletes every NT_SpareEmail row holding this address, whatever its UserID, and returns
        /// the number of rows deleted.
        /// </summary>
        public int DelInfo(string Email)
        {
            SqlParameter par1 = new SqlParameter("@Email", Email);//第一个
            string strSql = "delete from NT_SpareEmail where Email=@Email";
            return DbHelper.ExecuteNonQuery(CommandType.Text, strSql, par1);

        }
        #endregion

        #region 修改备用email -int UpdateEmail (string newEmail,string oldEmail,int userid,string Ip,bool flag)
        /// <summary>
        /// Replaces the primary email and moves the old address into NT_SpareEmail within one
        /// transaction. With flag true the old address becomes a new spare row; with flag false the
        /// user's spare row that currently holds newEmail is rewritten to hold oldEmail, so a spare
        /// and the primary trade places.
        /// </summary>
        public int UpdateEmail(string newEmail, string oldEmail, int userid, string Ip, bool flag)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();
            try
            {
                // Both statements receive the whole four-parameter array, even though each
                // statement uses only some of the parameters.
                SqlParameter[] par = new SqlParameter[4];

                par[0] = new SqlParameter("@newEmail", SqlDbType.NVarChar, 100);
                par[0].Value = newEmail;
                par[1] = new SqlParameter("@oldEmail", SqlDbType.NVarChar, 100);
                par[1].Value = oldEmail;
                par[2] = new SqlParameter("@userid", SqlDbType.Int, 4);
                par[2].Value = userid;
                par[3] = new SqlParameter("@Ip", SqlDbType.Char, 15);
                par[3].Value = Ip;

                string strSql = string.Empty;
                int n = 0;

                // The RegVer setting chooses the State written with the new address: "1" gives
                // State=0, and any other value gives State=2. In both cases VerifyCode is set to
                // the result of Rand.Str(11), concatenated into the SQL as a quoted literal.
                if (Public.GetXMLValue("RegVer")=="1")
                {
                    strSql = "update NT_User set Email=@newEmail,State=0,VerifyCode=\'"+
                        Rand.Str(11)+"\' where UserID=@userid";
                }
                else
                {
                    strSql = "update NT_User set Email=@newEmail,State=2,VerifyCode='" +
                       Rand.Str(11) + "' where UserID=@userid";
                }

                n = DbHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, par);

                //如果成功修改了主email，才往email备选表里添加旧的email地址

                if (n > 0)
                {
                    // For example, if the primary is P and the spares include S, calling with
                    // newEmail S, oldEmail P and flag false makes S the primary and turns the
                    // spare row S into P; with flag true, P is added as a new spare row.
                    if (flag == true)
                    {
                        strSql = "insert into NT_SpareEmail(UserID,Email,PostTime,PostIP) values(@userid,@oldEmail,getdate(),@Ip)";
                    }
                    else
                    {
                        strSql = "update NT_SpareEmail set Email=@oldEmail,PostTime=getdate(),PostIP=@Ip where Email=@newEmail and UserID=@userid";
                    }
                    n = DbHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, par);
                }
                trans.Commit();
                // n is 0 when the primary update matched no row, because the spare-table step is
                // then skipped; otherwise it is the count from the spare-table statement.
                return n;
            }
            catch (SqlException e)
            {
                trans.Rollback();
                throw e;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }

        #endregion

        #region 获得更改email的集合 -DataTable getEmail(int Id,int flag)

        /// <summary>
        /// 获得更改email的集合
        /// </summary>
        /// <param name="Id">UserID</param>
        /// <param name="flag">Id标志</param>
        public DataTable getEmail(int Id, int flag)
        {
            SqlParameter par1 = new SqlParameter("@Id", Id);
            string strsql = "";
            // flag 0 returns the primary address tagged flag=0 together with the spares tagged
            // flag=1, and the union drops duplicate rows; flag 1 returns all notification
            // settings, and flag 3 returns only the rows with Announce=1, which sendEmailStr
            // relies on.
            if (flag == 0)
            {
                strsql = "select Email,flag=0 from NT_User where UserID=@Id union select Email,flag=1 from NT_SpareEmail where UserID=@Id";
            }
            else if (flag == 1)
            {
                strsql = "select ItemID,Announce,PostTime from NT_EmailNotify where UserID=@Id";
            }
            else if (flag == 2)
            {
                // Here Id is used as a day count rather than a UserID: subtracting an int from
                // getdate() subtracts days, so Id 30 lists users whose last login is at least 30
                // days old.
                strsql = "select UserID,UserName,Email from dbo.NT_User where LastLoginTime<=(getdate()-@Id)";
            }
            else if (flag == 3)
            {
                strsql = "select ItemID,Announce,PostTime from NT_EmailNotify where UserID=@Id and Announce=1";
            }
            // For any flag other than 0 to 3, strsql stays empty and that empty text is passed to
            // ExecuteTable.
            return DbHelper.ExecuteTable(CommandType.Text, strsql, par1);


        }
        #endregion

        #region 根据用户ID和密码，验证原密码是否正确 -bool getPwd(int userId,string Pwd)
        public bool getPwd(int userId, string Pwd)
        {
            SqlParameter[] par = new SqlParameter[2];
            par[0] = new SqlParameter("@userId", SqlDbType.Int, 4);
            par[0].Value = userId;
            par[1] = new SqlParameter("@Pwd", SqlDbType.NChar, 32);
            par[1].Value = Pwd;

            // The row comes back only when both UserID and the stored Password equal the
            // arguments, so the password comparison happens in SQL, with Pwd sent as NChar(32).
            string strSql = "select Password from NT_User where UserID=@userId and Password=@Pwd";

            string tPwd = (string)DbHelper.ExecuteScalar(CommandType.Text, strSql, par);

            // A null or empty scalar is treated as a wrong password, and any other value counts as
            // a match.
            if (tPwd == "" || tPwd == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion


        #region 修改密码 -int ChanagePwd(string OldPwd,string NewPwd,int userId)
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="NewPwd">用户新密码</param>
        /// <param name="OldPwd">用户旧密码</param>
        /// <param name="userId">用户ID</param>
        /// <returns>返回修改密码是否成功:1：成功，0：失败，2：原密码错误</returns>
        public int ChanagePwd(string OldPwd, string NewPwd, int userId)
        {
            // Returns the update's row count when the old password matches, or 2 when it does not.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();
            int n = 0;
            try
            {

                SqlParameter[] par = new SqlParameter[2];

                par[0] = new SqlParameter("@NewPwd", SqlDbType.NChar, 32);
                par[0].Value = NewPwd;
                par[1] = new SqlParameter("@userId", SqlDbType.Int, 4);
                par[1].Value = userId;

                // getPwd runs on its own DbHelper call outside trans, before the update that does
                // run inside trans.
                if (getPwd(userId, OldPwd))
                {
                    string str = "update NT_User set Password=@NewPwd where UserID=@userId";


                    n = DbHelper.ExecuteNonQuery(trans, CommandType.Text, str, par);
                }
                else
                {
                    // 2 cannot come from this single-user update, so callers can tell a wrong old
                    // password apart from a normal row count.
                    n = 2;
                }

                // Commit runs on both branches; on the mismatch branch the transaction holds no
                // statements.
                trans.Commit();
                return n;

            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }

        #region 修改绑定ID -int UpdateMSNGtalk(string value,int userid,int flag)
        /// <summary>
        /// flag 0 writes MSN, 1 writes GTalk and 2 writes Mobile, and a null value is stored as an
        /// empty string; any other flag leaves strSql empty.
        /// </summary>
        public int UpdateMSNGtalk(string value, int userid, int flag)
        {
            SqlParameter[] par = new SqlParameter[2];

            par[0] = new SqlParameter("@userid", SqlDbType.Int, 4);
            par[0].Value = userid;
            par[1] = new SqlParameter("@value", SqlDbType.NVarChar);
            par[1].Value = value ?? string.Empty;

            int n = 0;
            string strSql = "";
            if (flag == 0)
            {
                strSql = "update NT_UserInfo set MSN=@value where UserID=@userid";
            }
            else if (flag == 1)
            {
                strSql = "update NT_UserInfo set GTalk=@value where UserID=@userid";
            }
            else if (flag == 2)
            {
                strSql = "update NT_UserInfo set Mobile=@value where UserID=@userid";
            }
            return DbHelper.ExecuteNonQuery(CommandType.Text, strSql, par);
        }
        #endregion

        #region 查询替他用户有没有绑定ID -int getMSNGtalk(string temp,int flag)
        /// <summary>
        /// Counts the NT_UserInfo rows holding temp in the chosen column, so a result above 0 means
        /// the value is already taken. flag 1 checks GTalk and 2 checks Mobile, while 0 and any
        /// other value check MSN, unlike UpdateMSNGtalk, where an unknown flag leaves the SQL
        /// empty.
        /// </summary>
        public int getMSNGtalk(string temp, int flag)
        {
            SqlParameter[] par = new SqlParameter[1];
            par[0] = new SqlParameter("@temp", SqlDbType.NVarChar, 50);
            par[0].Value = temp;

            string strSql = "select count(*) from NT_UserInfo where MSN=@temp";
            if (flag == 1)
            {
                strSql = "select count(*) from NT_UserInfo where GTalk=@temp";
            }
            else if (flag == 2)
            {
                strSql = "select count(*) from NT_UserInfo where Mobile=@temp";
            }

            // count(*) comes back as an object, which Convert.ToInt32 turns into the int result.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, strSql, par));

        }
        #endregion

        #region 修改通知设置 -int UpdateEmailSet(string type,string value,int userID,string IP,int unflag)
        /// <summary>
        /// 修改通知设置
        /// </summary>
        /// <param name="type">要修改的类型</param>
        /// <param name="value">操作</param>
        /// <param name="userID">用户ID</param>
        /// <param name="IP">客户端IP</param>
        public int UpdateEmailSet(string type, string value, int userID, string IP, int unflag)
        {
            // type and value are parallel '|'-separated lists of ItemID and Announce integers, and
            // each pair is inserted or updated in NT_EmailNotify inside one transaction.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();
            try
            {
                string strSql = "";

                //转分割成数据组
                string[] tp_type = type.Split('|');
                string[] tp_value = value.Split('|');
                int n = 0;


                SqlParameter[] par = new SqlParameter[2];

                par[0] = new SqlParameter("@IP", SqlDbType.Char, 15);
                par[0].Value = IP;
                par[1] = new SqlParameter("@userID", SqlDbType.Int, 4);
                par[1].Value = userID;

                // The loop stops one short of the split length, so a trailing separator is
                // expected. For example, type "1|2|" and value "1|0|" split into three entries
                // each, and only pairs (1,1) and (2,0) are processed; tp_type needs at least as
                // many entries as the loop reads.
                for (int i = 0; i < tp_value.Length - 1; i++)
                {
                    // Each segment passes through int.Parse before concatenation, so a non-numeric
                    // segment throws FormatException. That exception is not caught below, but the
                    // connection still closes in finally.
                    strSql = "select count(ID) from NT_EmailNotify where UserID=@userID and ItemID=" + int.Parse(tp_type[i].ToString()) + "";

                    // A nonzero count for this UserID and ItemID selects an update, and zero
                    // selects an insert, so there is at most one write per pair on each call.
                    int cout = Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.Text, strSql, par));

                    if (cout != 0)
                    {
                        strSql = "update NT_EmailNotify set Announce=" + int.Parse(tp_value[i].ToString()) + ",PostTime=getdate(),PostIP=@IP where UserID=@userID and ItemID=" + int.Parse(tp_type[i].ToString()) + "";
                    }
                    else
                    {
                        strSql = "insert NT_EmailNotify (UserID,ItemID,Announce,PostTime,PostIP) values(@userID," + int.Parse(tp_type[i].ToString()) + "," + int.Parse(tp_value[i].ToString()) + ",getdate(),@IP)";
                    }
                    n = DbHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, par);



                }

                trans.Commit();
                // n holds only the last statement's row count, and it stays 0 when value contains
                // no '|' and the loop never runs.
                return n;
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }

        }
        #endregion

        #region 发送email -bool sendEmailStr(int userid,string email,string username,int day)
        /// <summary>
        /// 发送email
        /// </summary>
        /// <param name="userid">userid</param>
        /// <param name="email">发送的email地址</param>
        /// <param name="username">用户姓名</param>
        /// <param name="day">天数</param>
        public bool sendEmailStr(int userid, string email, string username, int day)
        {
            // The connection opened here is shared by every getEmailUser query, with no
            // transaction. Each query keeps only entries whose PostTime is earlier than getdate()
            // minus day days.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                string strHtml = "";
                string strSql = "";
                SqlParameter par = new SqlParameter("@userid", userid);
                // Only items with Announce=1 come back, and an ItemID without a branch below, such
                // as 5 or 9, adds nothing to the mail.
                DataTable dt = getEmail(userid, 3);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        int ItemID = 0;
                        for (int i = 0; i < (dt.Rows.Count); i++)
                        {
                            // ItemID is parsed from its string form, so the branches compare plain
                            // ints.
                            ItemID = int.Parse(dt.Rows[i]["ItemID"].ToString());
                            if (ItemID == 1)//信件
                            {
                                // This query and the ones below select a UserName column, because
                                // getEmailUser reads only that column.
                                strSql = "select DISTINCT b.UserName from NT_Mail as a inner join NT_User as b on a.Sender=b.UserID left Join Nt_Photo as d On b.Portrait=d.PhotoID And d.IsLock=0 where (a.ID IN (SELECT letterid FROM NT_Mailinbox WHERE userid=@userid) and a.TopicID=0) and a.PostTime<(getdate()-" + day + ")";
                                strHtml += getEmailUser(conn, strSql, "个好友向你打招呼 来自：", par);
                            }
                            if (ItemID == 2)
                            {//好友请求
                                strSql = "select DISTINCT b.UserName from NT_Request a inner join NT_User as b on b.UserID=a.Sender where a.RequestType=1 and a.Receiver=@userid and a.isLock=0 and a.isDel=0 and a.ReplyResult=0 and a.PostTime<(getdate()-" + day + ")";
                                strHtml += getEmailUser(conn, strSql, "个好友请求，来自：", par);
                            }
                            if (ItemID == 3)
                            {
                                //留言
                                strSql = "select DISTINCT b.UserName from NT_gbook a inner join NT_User b on a.SendID=b.UserID where a.RecID=@userid and a.IsLock=0 and a.PostTime<(getdate()-" + day + ")";
                                strHtml += getEmailUser(conn, strSql, "个新留言，来自：", par);
                            }
                            if (ItemID == 4)
                            {//打招呼

                                strSql = "select DISTINCT b.UserName from NT_Greet a inner join NT_User b on a.UserID=b.UserID where a.IsRead=0 and a.FriendID=@userid and a.PostTime<(getdate()-" + day + ")";
                                strHtml += getEmailUser(conn, strSql, "个好友向你打招呼，来自：", par);
                            }
                            if (ItemID == 6)
                            {//邀请好友
                                strSql = "select DISTINCT b.UserName from  NT_FriendInvite a inner join NT_User b on a.InviteeID=b.UserID  where a.UserID=@userid and Reply=1 and  Method=1 and a.PostTime<(getdate()-" + day + ")";
                                strHtml += getEmailUser(conn, strSql, "个人接受你的邀请加入了示例社区，分别是：", par);
                            }
                            if (ItemID == 7)
                            {//照片标记
                                strSql = "select DISTINCT b.UserName from NT_PhotoLasso a inner join NT_User b on a.Userid=b.UserID where FriendID=@userid and IsLock=0 and a.PostTime<(getdate()-" + day + ") and a.userid<>@userid";
                                strHtml += getEmailUser(conn, strSql, "个好友在照片中圈了你，分别是：", par);
                            }
                            if (ItemID == 8)
                            {//照片评论
                                strSql = "select DISTINCT b.UserName from  NT_PhotoComment a inner join NT_User b on a.UserID=b.UserID where PhotoID in(select PhotoID from dbo.NT_Photo c where c.UploadUser=@userid) and a.PostTime<(getdate()-" + day + ") and a.userid<>@userid";
                                strHtml += getEmailUser(conn, strSql, "条照片新评论，来自：", par);
                            }
                            if (ItemID == 10)
                            {//照片回复
                                strSql = "select DISTINCT b.UserName from  NT_PhotoComment a inner join NT_User b on a.UserID=b.UserID Where [CommentID] in (select a.ID from  NT_PhotoComment a where PhotoID in(select PhotoID from dbo.NT_Photo c  where c.UploadUser=@userid)) and a.PostTime<(getdate()-" + day + ") and a.userid<>@userid";
                                strHtml += getEmailUser(conn, strSql, "条新照片评论回复，来自：", par);
                            }
                            if (ItemID == 11)
                            {//群组邀请
                                strSql = "select DISTINCT b.UserName  from NT_GroupInvite a inner join NT_User b on a.UserID=b.UserID where a.InviteFlag=1 and a.JoinUserID=@userid and Response=0 and a.PostTime<(getdate()-" + day + ")";
                                strHtml += getEmailUser(conn, strSql, "个群组邀请,来自：", par);
                            }
                            if (ItemID == 12)
                            {//设为群组管理员
                                // GroupName is aliased as UserName so getEmailUser can read it,
                                // and this branch filters on JoinTime with <= instead of PostTime.
                                strSql = "select DISTINCT UserName=b.GroupName from NT_GroupMember a inner join dbo.NT_UserGroup b on a.UserID=b.UserId where a.Grade=1 and a.UserID=@userid and a.JoinTime<=getdate()-" + day;
                                strHtml += getEmailUser(conn, strSql, "你成为了群组管理员", par);
                            }
                            if (ItemID == 14)
                            {//群组主题新回复
                                strSql = "select DISTINCT b.UserName from NT_GroupDiscuss as a inner join NT_User as b on a.UserID=b.UserID where BelongTopic in (select GroupID from dbo.NT_GroupMember where UserID=@userid) and a.posttime<(getdate()-" + day + ") and a.UserID<>@userid";
                                strHtml += getEmailUser(conn, strSql, "个新主题回复，来自：", par);
                            }
                            if (ItemID == 15)
                            {//日志评论
                                strSql = "select DISTINCT b.UserName from NT_BLogComment a inner join NT_User b on a.UserID=b.UserID where a.IsLock=0 and a.BlogID in (select ID from dbo.NT_Blog where UserID=@userid) and a.userid<>@userid and a.PostTime<(getdate()-" + day + ")";
                                strHtml += getEmailUser(conn, strSql, "个日志新评论，来自：", par);
                            }
                            if (ItemID == 16)
                            {
                                // This query compares PostTime with getdate() itself, so day has
                                // no effect on this item.
                                strSql = "select DISTINCT b.UserName from NT_BLogComment a inner join NT_User b on a.UserID=b.UserID where a.IsLock=0 and a.BlogID in (select ID from dbo.NT_Blog where UserID=@userid) and a.userid<>@userid and a.PostTime<(getdate()) and commentID in(select BlogID from dbo.NT_BlogComment)";
                                strHtml += getEmailUser(conn, strSql, "个新日志评论回复，来自：", par);
                            }
                            if (ItemID == 19)
                            {

                                strSql = "Select DISTINCT b.UserName From [NT_ShareComment] a inner join NT_User b on a.userID=b.UserID Where a.shareID in (select ID from  dbo.NT_Share where UserID=@userid) and postTime<(getdate()-" + day + ") and a.userid<>@userid";
                                strHtml += getEmailUser(conn, strSql, "个分享新评论，来自：", par);
                            }

                        }

                    }
                }
                // Mail goes out only when at least one query returned names.
                if (strHtml != "")
                {
                    EMail mail = EMail.CreateInstance();
                    // The letter template's placeholders are filled in; the name is HTML-encoded
                    // in the body, the date is written as year, month and day with Chinese unit
                    // characters, and {Content} receives the joined lines.
                    string emailall = emailsetConfig.letter;
                    emailall = emailall.Replace("{SiteName}", UiConfig.SiteName);
                    emailall = emailall.Replace("{UserName}", System.Net.WebUtility.HtmlEncode(username));
                    emailall = emailall.Replace("{Domain}", UiConfig.Domain);
                    emailall = emailall.Replace("{Date}", DateTime.Now.ToString("yyyy年MM月dd日"));
                    emailall = emailall.Replace("{Url}", UiConfig.RootUrl);
                    emailall = emailall.Replace("{Content}", strHtml);
                    mail.Body = emailall;
                    // The subject uses username as given, without the HTML encoding applied in the
                    // body.
                    mail.Subject = "亲爱的" + username + "，你在" + UiConfig.SiteName + "有新消息";
                    mail.To = email;
                    mail.From = UiConfig.SiteName + "<" + EmailConfig.from + ">";
                    mail.Send();
                }
                // true is returned even when nothing was sent, and any exception, including one
                // from mail.Send, yields false.
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }
        #endregion

        #region 发送邮件过程 -string getEmailUser(SqlConnection Conn,string strSql,string content,SqlParameter param)
        /// <summary>
        /// 发送邮件过程
        /// </summary>
        /// <param name="Conn">数据库连接</param>
        /// <param name="strSql">sql查询语句</param>
        /// <param name="content">发送内容</param>
        /// <param name="param">参数</param>
        public string getEmailUser(SqlConnection Conn, string strSql, string content, SqlParameter param)
        {
            string strHtml = "";
            try
            {
                // The query runs on the caller's already open Conn with the single shared
                // parameter.
                DataTable dt = DbHelper.ExecuteTable(Conn, CommandType.Text, strSql, param);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int m = 0; m < dt.Rows.Count; m++)
                        {
                            // The last name is not followed by a separator, and every other name
                            // is followed by "、".
                            if (m == dt.Rows.Count - 1)
                            {
                                strHtml = strHtml + System.Net.WebUtility.HtmlEncode(dt.Rows[m]["UserName"].ToString()) + "";
                            }
                            else
                            {
                                strHtml = strHtml + System.Net.WebUtility.HtmlEncode(dt.Rows[m]["UserName"].ToString()) + "、";
                            }
                        }
                        // For two rows A and B the line is "2" + content + "A、B" + "<br/>", and an
                        // empty or null result returns "".
                        strHtml = dt.Rows.Count + content + strHtml + "<br/>";

                    }
                }
                return strHtml;

            }
            catch (SqlException e)
            {
                throw e;
            }
        }
        #endregion

        public int DelUserSelf(int UserID)
        {
            SqlParameter par1 = new SqlParameter("@UserID", UserID);
            // Deletion is left to the SollaDor_DelUserSelf stored procedure, and the return value
            // is whatever row count ExecuteNonQuery reports for it.
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_DelUserSelf", par1);
        }
		#endregion
	}
}
