/*
 * Keeps group membership in NT_GroupMember consistent with related tables. Joining and leaving
 * adjust the NT_UserGroup Members counter, and leaving also clears the user's invites,
 * discussions, group-request notices and group dynamics. Grade changes (set admin, remove admin,
 * step down) update the member row and the matching notices. Each write method opens its own
 * connection and transaction, passes that transaction to the privacy check, UserDyn and Notify,
 * commits at the end, and rolls back and rethrows on SqlException. Read methods run single queries
 * without a transaction and return DataTables, booleans or a GroupMemberInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
	/// <summary>
	/// 数据访问类:GroupMember
	/// </summary>
	public class GroupMember : DbBase, SollaDor.Factory.IGroupMember
	{
		#region IGroupMember 成员

		/// <summary>
		/// 加入群
		/// </summary>
		/// <param name="Info"></param>
		/// <returns></returns>
		public int Join(SollaDor.Model.GroupMemberInfo Info)
		{
			System.Data.SqlClient.SqlConnection connection=new SqlConnection(DBConfig.CnString);
			connection.Open();
			System.Data.SqlClient.SqlTransaction tran=connection.BeginTransaction();

			try
			{
				int l=0;
				System.Data.SqlClient.SqlParameter[] cmdParms =getParameters(Info);
				// A row for this group and user in any grade, including grade 3, blocks the
				// insert. The method then returns 0 and changes nothing.
				string sql="Select Count([ID]) From [NT_GroupMember] Where [GroupID]=@GroupID And [UserID]=@UserID";
				int i=Convert.ToInt32(DbHelper.ExecuteScalar(tran,System.Data.CommandType.Text,sql,cmdParms));
				if(i==0)
				{
					// The @@IDENTITY read after the insert is the new member ID. It becomes the
					// return value and the last argument passed to UserDyn.
					sql="Insert Into [NT_GroupMember]([GroupID],[UserID],[JoinTime],[Grade]) Values(@GroupID,@UserID,@JoinTime,@Grade);Select @@IDENTITY";

					l=Convert.ToInt32(DbHelper.ExecuteScalar(tran,System.Data.CommandType.Text, sql, cmdParms));
					// Members is incremented only when a new row was inserted, so joining again
					// does not raise the count.
					sql="Update [NT_UserGroup] Set [Members]=[Members]+1 Where [GroupID]=@GroupID";
					DbHelper.ExecuteNonQuery(tran,System.Data.CommandType.Text, sql, cmdParms);

					//添加群加入产生的Dyn
					JUser buser = new JUser();
					// The join dynamic is written only when CheckPrivacyInfo returns true for
					// "ActDeliver".
					if(buser.CheckPrivacyInfo(tran,Info.UserID,"ActDeliver")==true)
					{
						UserDyn(tran,0,0,"joingroup",Info.UserID,0,Info.GroupID,"加入了群",l.ToString());
					}
				}
				tran.Commit();
				return l;
			}
			catch (System.Data.SqlClient.SqlException E)
			{
				tran.Rollback();
				// The rollback runs before the rethrow, and the finally block closes the
				// connection whether the call commits or fails.
				throw E;
			}
			finally
			{
				if (connection.State == System.Data.ConnectionState.Open) connection.Close();
			}
		}

		/// <summary>
		/// 太出群
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public int Out(int UserID,int GroupID)
		{
			System.Data.SqlClient.SqlConnection connection=new SqlConnection(DBConfig.CnString);
			connection.Open();
			System.Data.SqlClient.SqlTransaction tran=connection.BeginTransaction();
			try
			{
				string str="Delete From [NT_GroupMember] Where [GroupID]="+GroupID+" And [UserID]="+UserID;
				int i=DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);

				// All cleanup below runs only when a membership row was deleted. Otherwise the
				// commit writes nothing and 0 is returned.
				if(i>0)
				{
					//添加退出群产生的Dyn
					JUser buser = new JUser();
					if(buser.CheckPrivacyInfo(tran,UserID,"ActDeliver")==true)
					{
						// This 'outgroup' dynamic is written before the dynamic delete below. That
						// delete removes only 'joingroup' and 'posttopic' rows, so this entry is
						// not matched.
						UserDyn(tran,0,0,"outgroup",UserID,0,GroupID,"退出群",GroupID.ToString());
					}

					//删除动态
					str="delete from NT_dyn where cID="+GroupID+" and UserID="+UserID+" and (dynType='joingroup' or dynType='posttopic')";
					DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);

					// This mirrors Join's increment and runs at most once per call because of the
					// i>0 guard.
					str="Update [NT_UserGroup] Set [Members]=[Members]-1 Where [GroupID]="+GroupID;
					DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);

					// Removes invites in both directions: those the user sent (UserID) and those
					// sent to them (JoinUserID).
					str="Delete From [NT_GroupInvite] Where [GroupID]="+GroupID+" And ([UserID]="+UserID+" Or [JoinUserID]="+UserID+")";
					DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);
					str="Delete From [NT_GroupDiscuss] Where [UserID]="+UserID+" And [GroupID]="+GroupID;
					DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);
					str="Delete From [NT_Notice] Where [Receiver]="+UserID+" And [MsgType]="+(int)EnumNotifyType.GroupRequest+" And [Correspond]="+GroupID;
					DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);
				}
				tran.Commit();
				// Returns the number of NT_GroupMember rows deleted.
				return i;
			}
			catch (System.Data.SqlClient.SqlException E)
			{
				tran.Rollback();
				throw E;
			}
			finally
			{
				if (connection.State == System.Data.ConnectionState.Open) connection.Close();
			}
		}


		/// <summary>
		/// 设置管理员
		/// </summary>
		/// <param name="GroupUserID"></param>
		/// <param name="GroupID"></param>
		/// <returns></returns>
		public int SetAdmin(int GroupUserID , int GroupID,int UserID)
		{
			System.Data.SqlClient.SqlConnection connection=new SqlConnection(DBConfig.CnString);
			connection.Open();
			System.Data.SqlClient.SqlTransaction tran=connection.BeginTransaction();
			try
			{
				// The subquery yields GroupID only when UserID owns the group in NT_UserGroup.
				// Otherwise it yields NULL and the update matches no row. Example: group 5 is
				// owned by user 7. SetAdmin(9,5,7) sets user 9's Grade to 1, while SetAdmin(9,5,8)
				// changes nothing.
				string str="Update [NT_GroupMember] Set [Grade]=1 Where [UserID]="+GroupUserID+" And [GroupID]=(Select [GroupID] From [NT_UserGroup] Where [GroupID]="+GroupID+" And [UserID]="+UserID+")";
				DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);

				//消息通知
				int i=Notify(tran,EnumNotifyType.GroupRequest,UserID,GroupUserID,"成为了群管理员",GroupID);

				//添加成为管理员动态
				JUser buser = new JUser();
				// Notify and this dynamic run whether or not the update above matched a row. The
				// method returns Notify's result.
				if(buser.CheckPrivacyInfo(tran,GroupUserID,"ActDeliver")==true)
				{
					UserDyn(tran,0,0,"groupAdmin",GroupUserID,UserID,GroupID,"成为了管理员",GroupID.ToString());
				}

				tran.Commit();
				return i;
			}
			catch (System.Data.SqlClient.SqlException E)
			{
				tran.Rollback();
				throw E;
			}
			finally
			{
				if (connection.State == System.Data.ConnectionState.Open) connection.Close();
			}
		}


		/// <summary>
		/// 取消管理员
		/// </summary>
		/// <param name="GroupUserID"></param>
		/// <param name="GroupID"></param>
		/// <returns></returns>
		public int DelAdmin(int GroupUserID,int GroupID,int UserID)
		{
			System.Data.SqlClient.SqlConnection connection=new SqlConnection(DBConfig.CnString);
			connection.Open();
			System.Data.SqlClient.SqlTransaction tran=connection.BeginTransaction();
			try
			{
				// Uses the same owner check as SetAdmin, but sets Grade to 2.
				string str="Update [NT_GroupMember] Set [Grade]=2 Where [UserID]="+GroupUserID+" And [GroupID]=(Select [GroupID] From [NT_UserGroup] Where [GroupID]="+GroupID+" And [UserID]="+UserID+")";
				DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);
				// Deletes notices with the same type, sender, receiver and group that SetAdmin
				// passes to Notify. The method returns this delete's count, not the update's.
				str="Delete From [NT_Notice] Where [Receiver]="+GroupUserID+" And [MsgType]="+(int)(EnumNotifyType.GroupRequest)+" And [Correspond]="+GroupID+" And [Sender]="+UserID;
				int i=DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);
				tran.Commit();
				return i;
			}
			catch (System.Data.SqlClient.SqlException E)
			{
				tran.Rollback();
				throw E;
			}
			finally
			{
				if (connection.State == System.Data.ConnectionState.Open) connection.Close();
			}
		}


		/// <summary>
		/// 退位让贤
		/// </summary>
		/// <param name="UserID"></param>
		/// <param name="GroupID"></param>
		/// <returns></returns>
		public int QuitGroup(int UserID,int GroupID)
		{
			System.Data.SqlClient.SqlConnection connection=new SqlConnection(DBConfig.CnString);
			connection.Open();
			System.Data.SqlClient.SqlTransaction tran=connection.BeginTransaction();
			try
			{
				// Has no owner check. It sets UserID's own row in this group to
				// EnumGroupGrade.Member.
				string str="Update [NT_GroupMember] Set [Grade]="+(int)EnumGroupGrade.Member+" Where [UserID]="+UserID+" And [GroupID]="+GroupID;
				DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);
				// Removes every GroupRequest notice UserID received for this group, from any
				// sender. This count is the return value.
				str="Delete From [NT_Notice] Where [MsgType]="+(int)(EnumNotifyType.GroupRequest)+" And [Correspond]="+GroupID+" And [Receiver]="+UserID;
				int i=DbHelper.ExecuteNonQuery(tran,CommandType.Text,str);
				tran.Commit();
				return i;
			}
			catch (System.Data.SqlClient.SqlException E)
			{
				tran.Rollback();
				throw E;
			}
			finally
			{
				if (connection.State == System.Data.ConnectionState.Open) connection.Close();
			}
		}


		/// <summary>
		/// 获取用户的等级信息
		/// </summary>
		/// <param name="Grade"></param>
		/// <param name="UserID"></param>
		/// <returns></returns>
		public DataTable GroupMemberGradeList(int Grade,int GroupID)
		{
			string str="";
			switch(Grade)
			{
				case 0://所有成员
					// Lists every member except the Buffoon grade, in ascending Grade order. The
					// inner join to NT_Dict_Area drops members whose Province has no area row,
					// here and in every other case.
					str="Select a.[UserID],a.[Grade],b.[UserName],c.[Name] From [NT_GroupMember] As a Inner Join NT_User As b On a.[UserID]=b.[UserID] Inner Join [NT_Dict_Area] As c On b.[Province]=c.[ID] Where a.[GroupID]="+GroupID+" And a.[Grade]<>"+(int)EnumGroupGrade.Buffoon+" Order By a.[Grade] Asc";break;
				case 1://邀请
					// Lists pending invites (Response=0) and returns invitee columns, a different
					// shape from the other cases.
					str="Select a.[JoinUserID],b.[UserName],c.[Name] From [NT_GroupInvite] As a Inner Join [NT_User] As b On a.[JoinUserID]=b.[UserID]Inner Join [NT_Dict_Area] As c On b.[Province]=c.[ID] Where a.[Response]=0 And a.[GroupID]="+GroupID;break;
				case 2://管理员
					// Lists only members whose grade is Canceler or Admin.
					str="Select a.[UserID],a.[Grade],b.[UserName],c.[Name] From [NT_GroupMember] As a Inner Join NT_User As b On a.[UserID]=b.[UserID] Inner Join [NT_Dict_Area] As c On b.[Province]=c.[ID] Where a.[GroupID]="+GroupID+" And (a.[Grade]="+(int)(EnumGroupGrade.Canceler )+" Or a.[Grade]="+(int)(EnumGroupGrade.Admin)+ ") Order By a.[Grade] Asc";break;
				case 3://已经离开
					// Lists Buffoon-grade rows, newest member row ID first.
					str="Select a.[UserID],a.[Grade],b.[UserName],c.[Name] From [NT_GroupMember] As a Inner Join [NT_User] As b On a.[UserID]=b.[UserID] Inner Join [NT_Dict_Area] As c On b.[Province]=c.[ID] Where a.[GroupID]="+GroupID+" And a.[Grade]="+(int)(EnumGroupGrade.Buffoon)+" Order By a.[ID] Desc";break;
			}
			// Any Grade outside 0 to 3 leaves str empty before this call.
			return DbHelper.ExecuteTable(CommandType.Text,str);
		}

		/// <summary>
		/// 取得前10个会员标志
		/// </summary>
		/// <param name="GroupID"></param>
		/// <returns></returns>
		public DataTable Top6GroupMemberList(int GroupID)
		{
			// Returns at most 10 members of any grade, newest JoinTime first. The left join keeps
			// members with no portrait or a locked photo, leaving FilePath NULL.
			string str="Select top 10 a.[UserID],b.[UserName],c.[FilePath] From [NT_GroupMember] As a Inner Join [NT_User] As b On a.[UserID]=b.[UserID] Left Join [Nt_Photo] As c On b.[Portrait]=c.[PhotoID] And c.[IsLock]=0 Where a.[GroupID]="+GroupID+" Order By [JoinTime] Desc";
			return DbHelper.ExecuteTable(CommandType.Text,str);
		}

		/// <summary>
		/// 验证用户是否成员
		/// </summary>
		/// <param name="UserID"></param>
		/// <param name="GroupID"></param>
		/// <returns></returns>
		public bool IsGroupMember(int UserID,int GroupID)
		{
			bool b=false;
			// Rows with grade 3 are not counted as membership.
			string str="Select Count([ID]) From [NT_GroupMember] Where [GroupID]="+GroupID+" And [UserID]="+UserID+" And [Grade]<>3";
			int i=Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text,str));
			if(i>0)
				b=true;
			
			return b;
		}

		/// <summary>
		/// 验证用户是不是圈子的管理员
		/// </summary>
		/// <param name="UserID"></param>
		/// <param name="GroupID"></param>
		/// <returns></returns>
		public bool IsGroupAdmin(int UserID,int GroupID)
		{
			bool b=false;
			// Only grade 1 counts. Grade 2, as set by DelAdmin, and every other grade return
			// false.
			string str="Select Count([ID]) From [NT_GroupMember] Where [GroupID]="+GroupID+" And [UserID]="+UserID+" And [Grade]=1";
			int i=Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text,str));
			if(i>0)
				b=true;
			
			return b;
		}

		/// <summary>
		/// 获取用户的圈子请求
		/// </summary>
		/// <param name="UserID"></param>
		/// <returns></returns>
		public DataTable getGroupRequest(int UserID)
		{
			// Returns pending invites (Response=0) addressed to UserID as JoinUserID, with group
			// details and the inviter's UserName joined on b.UserID.
			string str="Select a.GroupID,a.GroupName,a.Portrait,b.Postscript,b.UserID,b.ID,c.UserName From NT_UserGroup as a inner Join NT_GroupInvite as b on a.GroupID=b.GroupID inner Join NT_User as c on b.UserID=c.UserID Where b.Response=0 And b.JoinUserID="+UserID;
			return DbHelper.ExecuteTable(CommandType.Text,str);
		}


		/// <summary>
		/// 获取一个实体
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public SollaDor.Model.GroupMemberInfo Info(int ID)
		{
			SollaDor.Model.GroupMemberInfo Model=new SollaDor.Model.GroupMemberInfo();
			string str="Select [ID],[GroupID],[UserID],[JoinTime],[Grade] From [NT_GroupMember] Where [ID]="+ID;
			System.Data.IDataReader dataReader=DbHelper.ExecuteReader(CommandType.Text,str);

			// When no row has this ID, the new model is returned with default field values.
			if(dataReader.Read())
			{
				// Each column goes through ToString and Convert, so a NULL column becomes an empty
				// string and makes Convert throw.
				Model.ID=Convert.ToInt32(dataReader["ID"].ToString());
				Model.GroupID=Convert.ToInt32(dataReader["GroupID"].ToString());
				Model.UserID=Convert.ToInt32(dataReader["UserID"].ToString());
				Model.JoinTime=Convert.ToDateTime(dataReader["JoinTime"].ToString());
				Model.Grade=(SollaDor.Model.EnumGroupGrade)Convert.ToInt32(dataReader["Grade"].ToString());
			}
			dataReader.Close();
			return Model;
		}


		#region 私有方法=======================================
		/// <summary>
		/// 获取参数
		/// </summary>
		/// <param name="Info"></param>
		/// <returns></returns>
		private System.Data.SqlClient.SqlParameter[] getParameters(SollaDor.Model.GroupMemberInfo Info)
		{
			// Indexes 0 to 4 map to ID, GroupID, UserID, JoinTime and Grade, and the assignments
			// below rely on that order. Join's statements use every parameter except @ID.
			System.Data.SqlClient.SqlParameter[] parameters = new System.Data.SqlClient.SqlParameter[]{
																										   new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int,4),
																										   new System.Data.SqlClient.SqlParameter("@GroupID", System.Data.SqlDbType.Int,4),
																										   new System.Data.SqlClient.SqlParameter("@UserID", System.Data.SqlDbType.Int,4),
																										   new System.Data.SqlClient.SqlParameter("@JoinTime", System.Data.SqlDbType.DateTime,8),
																										   new System.Data.SqlClient.SqlParameter("@Grade", System.Data.SqlDbType.Int,4)};

			parameters[0].Value = Info.ID;
			parameters[1].Value = Info.GroupID;
			parameters[2].Value = Info.UserID;
			parameters[3].Value = Info.JoinTime;
			// Grade is passed as the enum's int value, matching the integer grades compared
			// elsewhere.
			parameters[4].Value = (int)Info.Grade;

			return parameters;
		}
		#endregion

		#endregion
	}
}
