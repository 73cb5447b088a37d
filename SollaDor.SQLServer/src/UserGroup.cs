/*
 * Stores and reads user groups in SQL Server: it creates, deletes and edits rows in NT_UserGroup
 * together with their members, invitations, discussions, activity entries and requests. Add
 * inserts the group and the owner's membership in one transaction, may log an activity entry,
 * commits, and only then awards points. The two Del overloads clear dependent tables inside one
 * transaction before removing the group row. The read methods map NT_UserGroup columns onto
 * UserGroupInfo the same way. getParameters builds one shared parameter array that Add, EditInfo
 * and EditHead each draw on by name.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data;
using System.Collections.Generic;
using SollaDor.Config;
using SollaDor.Profile;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.Factory;

namespace SollaDor.SQLServer
{
    public class UserGroup:DbBase,IUserGroup
    {
        /// <summary>
        /// 增加群资料
        /// </summary>
        /// <param name="Info">群实体</param>
        public int Add(UserGroupInfo Info)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction transaction = conn.BeginTransaction();
            
            try
            {
                SqlParameter[] Parameters = getParameters(Info);
                string strSql = "Insert Into [NT_UserGroup]([GroupName],[UserID],[Members],[Bulletin],[NetWork],[Portrait],[Publicity],[State],[PostTime],[PostIP]) Values(@GroupName,@UserID,@Members,@Bulletin,@NetWork,@Portrait,@Publicity,@State,@PostTime,@PostIP);Select @@IDENTITY";

                // The batch ends with Select @@IDENTITY, so the scalar read here is the identity
                // value produced by the insert in this session, and it becomes the new GroupID.
                int GroupID = Convert.ToInt32(DbHelper.ExecuteScalar((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])Parameters));

                // GroupID is spliced in as text, while @UserID and @PostTime come from the same
                // parameter array used for the group insert. The owner is therefore added as a
                // member with Grade 0 and the group's own post time as the join time.
                strSql = "Insert Into [NT_GroupMember]([GroupID],[UserID],[JoinTime],[Grade]) Values(" + GroupID.ToString() + ",@UserID,@PostTime," + "0" + ")";
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])Parameters);

                //动态设置
                JUser ujy = new JUser();
                // The activity entry is written only when the privacy check for "ActDeliver"
                // passes for the owner. It uses the same transaction, so it is rolled back
                // together with the group if a later step fails.
                if (ujy.CheckPrivacyInfo(transaction, Info.UserID, "ActDeliver"))
                {
                    // GroupID is passed twice here, once as a number and once as its string form.
                    UserDyn(transaction, 0, 0, "creatgroup", Info.UserID, Info.UserID, GroupID, "创建了一个群", GroupID.ToString());
                }

                // Commit comes before the points update, so that update runs outside the
                // transaction and cannot undo the group.
                transaction.Commit();

                #region 积分处理
                User obj_user = new User();
                // Del(int, int) makes the same call with the same values, except that it passes 1
                // as the fourth argument.
                obj_user.updateinte(Info.UserID, 5, 0, 0, "创建群");
                #endregion

                return GroupID;
            }
            catch (SqlException E)
            {
                // Only a SqlException triggers the explicit rollback. Other exceptions pass
                // straight through, and the finally block still closes the connection.
                transaction.Rollback();
                throw E;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }
        /// <summary>
        /// 删除群
        /// </summary>
        /// <param name="GroupID">群编号</param>
        public int Del(int GroupID)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction transaction = conn.BeginTransaction();

            try
            {
                // Dependent rows are removed before the group row, all within one transaction.
                // These are activity entries, type-8 notices, invitations, discussions, members
                // and type 3 or 4 requests. Any SqlException undoes every delete.
                string strSql = string.Empty;
                
                //删除跟该群相关的动态信息
                strSql = "delete from NT_Dyn where infoarr='" + GroupID + "' and (dyntype='posttopic' or dyntype='replytopic')";
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);
                strSql = "delete from NT_Dyn where cID=" + GroupID + " and (DynType='creatgroup' or DynType='joingroup')";
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                strSql = "Delete From [NT_Notice] Where [MsgType]=8 And [Correspond]=" + GroupID;
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);


                strSql = "Delete From [NT_GroupInvite] Where [GroupID]=" + GroupID;
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                strSql = "Delete From [NT_GroupDiscuss] Where [GroupID]=" + GroupID;
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                strSql = "Delete From [NT_GroupMember] Where [GroupID]=" + GroupID;
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                strSql = "Delete From [NT_UserGroup] Where [GroupID]=" + GroupID;
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                strSql = "Delete From [NT_Request] Where [CorrespondInfo]=" + GroupID + " And ([RequestType]=3 Or [RequestType]=4)";
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                transaction.Commit();

                // The method returns 1 whenever the commit succeeds, even if no row matched
                // GroupID.
                return 1;
            }
            catch (SqlException E)
            {
                transaction.Rollback();
                throw E;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }
        /// <summary>
        /// 设置群推荐
        /// </summary>
        public int isRec(int GroupId, int st)
        {
            // st is written into isRec exactly as given. The return value is the count of affected
            // rows, so it is 0 when the GroupID does not exist.
            string strSql = "update NT_userGroup set isRec=" + st + " where GroupID=" + GroupId;
            return DbHelper.ExecuteNonQuery(CommandType.Text, strSql, (DbParameter[])null);
        }
        /// <summary>
        /// 删除群
        /// </summary>
        /// <param name="GroupID">群编号</param>
        /// <param name="UserID">用户编号</param>
        public int Del(int GroupID, int UserID)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();

            // Ownership is checked on the open connection before the transaction starts. A user
            // who does not own the group gets -1 and nothing is deleted. The connection is closed
            // here by hand because this return sits outside the try/finally.
            if (!Check(conn, UserID, GroupID)) { conn.Close(); return -1; }

            SqlTransaction transaction = conn.BeginTransaction();

            try
            {
                // The result is always 1 once the commit succeeds, so callers can tell success (1)
                // apart from the ownership failure (-1).
                int MemberGrade = 1;

                // Only this user's creatgroup and joingroup entries are removed, whereas Del(int)
                // removes them for every user. This overload also leaves NT_Notice rows untouched.
                string strSql = "delete from NT_Dyn where cID=" + GroupID + " and UserID="+UserID+" and (DynType='creatgroup' or DynType='joingroup')";
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                //删除跟该群相关的动态信息
                strSql = "delete from NT_Dyn where infoarr='" + GroupID + "' and (dyntype='posttopic' or dyntype='replytopic')";
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                strSql = "Delete From [NT_GroupInvite] Where [GroupID]=" + GroupID;
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                strSql = "Delete From [NT_GroupDiscuss] Where [GroupID]=" + GroupID;
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                strSql = "Delete From [NT_GroupMember] Where [GroupID]=" + GroupID;
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                // The group row is matched on both GroupID and UserID, which the earlier Check
                // already confirmed exist together.
                strSql = "Delete From [NT_UserGroup] Where [GroupID]=" + GroupID + " And [UserID]=" + UserID;
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                strSql = "Delete From [NT_Request] Where [CorrespondInfo]=" + GroupID + " And ([RequestType]=3 Or [RequestType]=4)";
                DbHelper.ExecuteNonQuery((DbTransaction)transaction, CommandType.Text, strSql, (DbParameter[])null);

                transaction.Commit();

                #region 积分处理
                User obj_user = new User();
                obj_user.updateinte(UserID, 5, 0, 1, "删除群");
                #endregion

                return MemberGrade;
            }
            catch (SqlException E)
            {
                transaction.Rollback();
                throw E;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }
        /// <summary>
        /// 编辑群资料
        /// </summary>
        /// <param name="Info">群实体</param>
        public int EditInfo(UserGroupInfo Info)
        {
            // Only name, bulletin, network and publicity are changed, and the row must match both
            // GroupID and UserID. If the user is not the owner, 0 rows are affected and 0 is
            // returned.
            SqlParameter[] Parameters = getParameters(Info);
            string strSql = "Update [NT_UserGroup] Set [GroupName]=@GroupName,[Bulletin]=@Bulletin,[NetWork]=@NetWork,[Publicity]=@Publicity Where [GroupID]=@GroupID And [UserID]=@UserID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, strSql, (DbParameter[])Parameters);
        }
        /// <summary>
        /// 编辑群头像
        /// </summary>
        /// <param name="Info">群实体</param>
        public int EditHead(UserGroupInfo Info)
        {
            // Same owner-matched update as EditInfo, but it changes only Portrait. The result is
            // the affected row count.
            SqlParameter[] Parameters = getParameters(Info);
            string strSql = "Update [NT_UserGroup] Set [Portrait]=@Portrait Where [GroupID]=@GroupID And [UserID]=@UserID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, strSql, (DbParameter[])Parameters);
        }
        /// <summary>
        /// 群资料统计
        /// </summary>
        /// <param name="UserID">用户ID</param>
        public int Count(int UserID,string a)
        {
            SqlParameter[] Parameters = new SqlParameter[2];
            Parameters[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            Parameters[0].Value = UserID;
            Parameters[1] = new SqlParameter("@a",SqlDbType.NVarChar,6);
            Parameters[1].Value = a;
            // A null scalar from the procedure becomes 0 through Convert.ToInt32. The @a value is
            // sent as NVarChar with size 6.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.StoredProcedure, "SollaDor_GroupCount", (DbParameter[])Parameters));
        }
        /// <summary>
        /// 是否属于该群
        /// </summary>
        /// <param name="GroupID">群编号</param>
        /// <param name="UserID">用户编号</param>
        public bool IsMyGroup(int GroupID, int UserID)
        {
            // The result is true only when the user is the group's owner in NT_UserGroup. Plain
            // membership in NT_GroupMember does not count.
            bool Result = false;
            string strSql = "Select Count([GroupID]) From [NT_UserGroup] Where [GroupID]=" + GroupID + " And [UserID]=" + UserID;
            int totalcount = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, strSql, (DbParameter[])null));
            if (totalcount > 0) Result = true;
            return Result;
        }
        /// <summary>
        /// 获得群实体
        /// </summary>
        /// <param name="GroupID">群编号</param>
        public UserGroupInfo Info(int GroupID)
        {
            // When GroupID does not match, the caller gets this freshly constructed object rather
            // than null.
            UserGroupInfo MyInfo = new UserGroupInfo();
            string strSql = "Select [GroupID],[GroupName],[UserID],[Members],[Bulletin],[NetWork],[Portrait],[Publicity],[State],[PostTime],[PostIP] From [NT_UserGroup] " +
                            "Where [GroupID]=" + GroupID;
            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, strSql, (DbParameter[])null);

            // Text columns are copied only when they are not DBNull, so the object keeps its own
            // defaults for them. The integer and date columns are converted through ToString
            // without a DBNull check.
            if (reader.Read())
            {
                MyInfo.GroupID = Convert.ToInt32(reader["GroupID"].ToString());
                if (reader["GroupName"] != DBNull.Value) MyInfo.GroupName = reader["GroupName"].ToString();
                MyInfo.UserID = Convert.ToInt32(reader["UserID"].ToString());
                MyInfo.Members = Convert.ToInt32(reader["Members"].ToString());
                if (reader["Bulletin"] != DBNull.Value) MyInfo.Bulletin = reader["Bulletin"].ToString();
                MyInfo.NetWork = Convert.ToInt32(reader["NetWork"].ToString());
                if (reader["Portrait"] != DBNull.Value) MyInfo.Portrait = reader["Portrait"].ToString();
                // Publicity is stored as an integer and cast back to EnumGroupPrivacy.
                // getParameters writes it out through an Int parameter, so the two directions
                // match.
                MyInfo.Publicity = (EnumGroupPrivacy)(Convert.ToInt32(reader["Publicity"].ToString()));
                MyInfo.State = Convert.ToInt32(reader["State"].ToString());
                MyInfo.PostTime = Convert.ToDateTime(reader["PostTime"].ToString());
                if (reader["PostIP"] != DBNull.Value) MyInfo.PostIP = reader["PostIP"].ToString();
            }
            reader.Close();
            return MyInfo;
        }
        /// <summary>
        /// 是否属于该群
        /// </summary>
        /// <param name="UserID">用户编号</param>
        /// <param name="GroupID">群编号</param>
        private bool Check(SqlConnection Conn, int UserID, int GroupID)
        {
            bool Result = false;
            // Same ownership test as IsMyGroup, but it runs on the caller's open connection. This
            // lets Del(int, int) use it before beginning its transaction.
            string strSql = "Select Count([GroupID]) From [NT_UserGroup] Where [UserID]=" + UserID + " And GroupID=" + GroupID;
            int totalcount = Convert.ToInt32(DbHelper.ExecuteScalar((DbConnection)Conn, CommandType.Text, strSql, (DbParameter[])null));
            if (totalcount > 0) Result = true;
            return Result;
        }
        /// <summary>
        /// 用户所加入的群
        /// </summary>
        /// <param name="UserID">用户ID</param>
        public List<UserGroupInfo> GetUserGroup(int UserID)
        {
            List<UserGroupInfo> MyList = new List<UserGroupInfo>();
            
            SqlParameter Parameter = new SqlParameter("@UserID", SqlDbType.Int, 4);
            Parameter.Value = UserID;

            // Groups are selected through NT_GroupMember, so the list includes groups the user
            // joined as well as groups they own, since Add inserts the owner as a member. A user
            // with no memberships gets an empty list.
            string strSql = "Select [GroupID],[GroupName],[UserID],[Members],[Bulletin],[NetWork],[Portrait],[Publicity],[State],[PostTime],[PostIP] From [NT_UserGroup] Where [GroupID] in (select GroupID from NT_GroupMember where UserID=@UserID)";
            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, strSql, (DbParameter[])new SqlParameter[] { Parameter });

            while (reader.Read())
            {
                UserGroupInfo MyInfo = new UserGroupInfo();

                MyInfo.GroupID = Convert.ToInt32(reader["GroupID"].ToString());
                if (reader["GroupName"] != DBNull.Value) MyInfo.GroupName = reader["GroupName"].ToString();
                MyInfo.UserID = Convert.ToInt32(reader["UserID"].ToString());
                MyInfo.Members = Convert.ToInt32(reader["Members"].ToString());
                if (reader["Bulletin"] != DBNull.Value) MyInfo.Bulletin = reader["Bulletin"].ToString();
                MyInfo.NetWork = Convert.ToInt32(reader["NetWork"].ToString());
                if (reader["Portrait"] != DBNull.Value) MyInfo.Portrait = reader["Portrait"].ToString();
                MyInfo.Publicity = (EnumGroupPrivacy)(Convert.ToInt32(reader["Publicity"].ToString()));
                MyInfo.State = Convert.ToInt32(reader["State"].ToString());
                MyInfo.PostTime = Convert.ToDateTime(reader["PostTime"].ToString());
                if (reader["PostIP"] != DBNull.Value) MyInfo.PostIP = reader["PostIP"].ToString();
                
                MyList.Add(MyInfo);
            }
            reader.Close();

            return MyList;
        }
        /// <summary>
        /// 获取sql参数实体
        /// </summary>
        /// <param name="Info">群资料实体</param>
        private SqlParameter[] getParameters(UserGroupInfo Info)
        {
            // Every field gets a named parameter with a fixed type and size, for example GroupName
            // as NVarChar(15) and PostIP as VarChar(15). Each statement refers only to the names
            // it needs: Add skips @GroupID, and EditHead uses @Portrait, @GroupID and @UserID.
            SqlParameter[] Parameters = new SqlParameter[11];
            Parameters[0] = new SqlParameter("@GroupID", SqlDbType.Int, 4);
            Parameters[1] = new SqlParameter("@GroupName", SqlDbType.NVarChar, 15);
            Parameters[2] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            Parameters[3] = new SqlParameter("@Members", SqlDbType.Int, 4);
            Parameters[4] = new SqlParameter("@Bulletin", SqlDbType.NVarChar, 255);
            Parameters[5] = new SqlParameter("@NetWork", SqlDbType.Int, 4);
            Parameters[6] = new SqlParameter("@Portrait", SqlDbType.NVarChar, 255);
            Parameters[7] = new SqlParameter("@Publicity", SqlDbType.Int, 4);
            Parameters[8] = new SqlParameter("@State", SqlDbType.Int, 4);
            Parameters[9] = new SqlParameter("@PostTime", SqlDbType.DateTime, 8);
            Parameters[10] = new SqlParameter("@PostIP", SqlDbType.VarChar, 15);

            // Values are copied straight from Info without conversion. Publicity holds the enum,
            // which the Int parameter carries as its integer value.
            Parameters[0].Value = Info.GroupID;
            Parameters[1].Value = Info.GroupName;
            Parameters[2].Value = Info.UserID;
            Parameters[3].Value = Info.Members;
            Parameters[4].Value = Info.Bulletin;
            Parameters[5].Value = Info.NetWork;
            Parameters[6].Value = Info.Portrait;
            Parameters[7].Value = Info.Publicity;
            Parameters[8].Value = Info.State;
            Parameters[9].Value = Info.PostTime;
            Parameters[10].Value = Info.PostIP;

            return Parameters;
        }

        public DataTable GetUserGroupDis(int GroupID,int TopNum)
        {
            // Returns up to TopNum discussion rows of the group whose BelongTopic is 0 and whose
            // Topic is longer than 5 characters. They are ordered newest LastPostTime first, with
            // ties broken by higher id. For example, TopNum 5 builds "select top 5 …", and TopNum
            // 0 returns an empty table.
            string strSql = "select top " + TopNum + " ID,Topic,GroupID from NT_groupdiscuss where GroupID=" + GroupID + " and BelongTopic=0 and len(Topic)>5 order by LastPostTime desc,id desc";
            return DbHelper.ExecuteTable(CommandType.Text, strSql, (DbParameter[])null);
        }
    }
}
