/*
 * Implements the vote data layer on SQL Server. The write methods insert into, delete from and
 * increment counts in NT_Vote, and the read methods build SQL text by joining integer arguments
 * into the string and pass it to DbHelper, which returns a scalar, a filled VoteInfo or a
 * DataTable. Add and Del open their own connection and transaction and pass that transaction to
 * every DbHelper call and to UserDyn, so their statements commit or roll back together. All other
 * methods call DbHelper overloads that take no transaction. getParameters turns VoteInfo fields
 * into typed SqlParameters for Add.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
using SollaDor.Factory;
using SollaDor.Config;
using SollaDor.Common;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
	/// <summary>
	/// 通过繁殖器创建的数据层:投票操作类
	/// </summary>
	public class Vote:DbBase,IVote
	{
		#region"数据修改"

		/// <summary>
		/// 新增投票
		/// </summary>
		/// <param name="Info">实体</param>
		/// <returns>返回数整数</returns>
		public int Add(VoteInfo Info)
		{
			// Add owns this connection, and the finally block closes it whether the insert commits
			// or throws.
			SqlConnection Cn = new SqlConnection(DBConfig.CnString);
			Cn.Open();
			SqlTransaction Tran = Cn.BeginTransaction();
			try
			{
				// The parameters come from getParameters, so a change to a column's type or length
				// belongs there.
				SqlParameter[] Params=getParameters(Info);
				string SqlStr="Insert Into [NT_Vote]([Title],[Intro],[UserID],[AddTime],[Mode],[EndTime],[JCnt],[VCnt],[IsFriend])";
				// Appending Select @@IDENTITY in the same batch makes ExecuteScalar return the
				// identity value this insert generated, which Convert.ToInt32 turns into the new
				// vote's ID.
				SqlStr+=" Values(@Title,@Intro,@UserID,@AddTime,@Mode,@EndTime,@JCnt,@VCnt,@IsFriend);Select @@IDENTITY;";
				int ID=Convert.ToInt32(DbHelper.ExecuteScalar(Tran,CommandType.Text,SqlStr,Params));
				JUser UserBll=new JUser();
				// The UserDyn entry is written only when CheckPrivacyInfo returns true for the
				// vote's owner and the "ActMovieComment" key; it runs on the same transaction, so
				// a SqlException there also rolls back the vote insert.
				if(UserBll.CheckPrivacyInfo(Tran,Info.UserID,"ActMovieComment"))
				{
					UserDyn(Tran,0,0,"addvote",Info.UserID,0,ID,"添加了一个投票",ID.ToString());
				}

				// Commit happens only after the insert and the optional UserDyn call both finish,
				// and the new ID is returned after it.
				Tran.Commit(); 
				return ID;
			}
			catch(SqlException e)
			{
				// Only a SqlException leads to this rollback and rethrow; other exception types
				// skip this block and go straight to finally, which still closes the connection.
				Tran.Rollback(); 
				throw e;
			}
			finally
			{
				if (Cn.State == ConnectionState.Open) Cn.Close();
			}
		}

		/// <summary>
		/// 删除投票
		/// </summary>
		/// <param name="VoteID">投票编号</param>
		/// <param name="UserID">发起者</param>
		/// <returns>返回成功状态</returns>
		public int Del(int VoteID,int UserID)
		{
			SqlConnection Cn = new SqlConnection(DBConfig.CnString);
			Cn.Open();
			SqlTransaction Tran = Cn.BeginTransaction();
			try
			{
				// Matching on both UserID and ID means a caller who is not the vote's owner
				// deletes nothing and gets 0 back.
				string SqlStr="Delete From [NT_Vote] Where [UserID]="+UserID+" And [ID]="+VoteID+"";
				int count=Convert.ToInt32(DbHelper.ExecuteNonQuery(Tran,CommandType.Text,SqlStr,null));
				// The rows in NT_VoteOption, NT_ToVote, NT_VoteComm, NT_DisVote and NT_Notice are
				// deleted only when exactly one vote row was removed. For example, Del(5, 9) where
				// vote 5 belongs to user 3 gives count 0, so no other table is touched and 0 is
				// returned.
				if(count==1)
				{
					SqlStr="Delete From [NT_VoteOption] Where [VoteID]="+VoteID+"";
					DbHelper.ExecuteNonQuery(Tran,CommandType.Text,SqlStr,null);
					SqlStr="Delete From [NT_ToVote] Where [VoteID]="+VoteID+"";
					DbHelper.ExecuteNonQuery(Tran,CommandType.Text,SqlStr,null);
					SqlStr="Delete From [NT_VoteComm] Where [VoteID]="+VoteID+"";
					DbHelper.ExecuteNonQuery(Tran,CommandType.Text,SqlStr,null);
					SqlStr="Delete From [NT_DisVote] Where [VoteID]="+VoteID+"";
					DbHelper.ExecuteNonQuery(Tran,CommandType.Text,SqlStr,null);
					// Notices are matched on both the integer value of ActionType.ActVote and
					// Correspond equal to the vote ID, so notices of other types with the same
					// Correspond value remain.
					SqlStr="Delete From [NT_Notice] Where [MsgType]="+(int)ActionType.ActVote+"And [Correspond]="+VoteID+"";
					DbHelper.ExecuteNonQuery(Tran,CommandType.Text,SqlStr,null);
				}

				// The commit also runs when count is 0. The affected-row count of the NT_Vote
				// delete is the return value.
				Tran.Commit();
				return count;
			}
			catch(SqlException e)
			{
				Tran.Rollback(); 
				throw e;
			}
			finally
			{
				if (Cn.State == ConnectionState.Open) Cn.Close();
			}
		}

		/// <summary>
		/// 增加投票数量
		/// </summary>
		/// <param name="ID">投票编号</param>
		/// <returns>返回成功状态</returns>
		public int AddJCnt(int ID)
		{
			// The increment is done in SQL as a single JCnt=JCnt+1 statement without a
			// transaction, and the affected-row count is returned, which is 0 when no vote has
			// this ID.
			string SqlStr="Update [NT_Vote] Set [JCnt]=[JCnt]+1 Where [ID]="+ID+"";
			return Convert.ToInt32(DbHelper.ExecuteNonQuery(CommandType.Text,SqlStr,null));
		}

		#endregion

		#region"数据读取"
		/// <summary>
		/// 获取我发起投票数量
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <returns>返回数整数</returns>
		public int MyAddCnt(int UserID)
		{
			// Count([ID]) yields 0 for a user with no votes, so the scalar converts cleanly.
			string SqlStr="Select Count([ID]) From [NT_Vote] Where [UserID]="+UserID+"";
			return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text,SqlStr,null));
		}

		/// <summary>
		/// 获取实体
		/// </summary>
		/// <param name="ID">主键</param>
		/// <returns>实体</returns>
		public VoteInfo Info(int ID)
		{
			// When no row matches, this newly constructed VoteInfo is returned without any fields
			// set from the database.
			VoteInfo Info=new VoteInfo();
			string SqlStr="Select [ID],[Title],[Intro],[UserID],[AddTime],[Mode],[EndTime],[JCnt],[VCnt],[IsFriend] From [NT_Vote] Where [ID]="+ID+"";
			IDataReader Dr=DbHelper.ExecuteReader(CommandType.Text,SqlStr,null);
			if(Dr.Read())
			{
				Info.ID=Convert.ToInt32(Dr["ID"].ToString());
				// Only Title and Intro are checked for DBNull. The other columns go through
				// ToString and Convert, where a NULL becomes an empty string that Convert cannot
				// parse.
				if(Dr["Title"]!=DBNull.Value) Info.Title=Dr["Title"].ToString();
				if(Dr["Intro"]!=DBNull.Value) Info.Intro=Dr["Intro"].ToString();
				Info.UserID=Convert.ToInt32(Dr["UserID"].ToString());
				Info.AddTime=Convert.ToDateTime(Dr["AddTime"].ToString());
				Info.Mode=Convert.ToInt32(Dr["Mode"].ToString());
				Info.EndTime=Convert.ToDateTime(Dr["EndTime"].ToString());
				Info.JCnt=Convert.ToInt32(Dr["JCnt"].ToString());
				Info.VCnt=Convert.ToInt32(Dr["VCnt"].ToString());
				Info.IsFriend=Convert.ToInt32(Dr["IsFriend"].ToString());
			}

			Dr.Close();
			return Info;
		}

		/// <summary>
		/// 好友最新举办投票列表
		/// </summary>
		/// <param name="Num">获取数量</param>
		/// <param name="UserID">用户编号</param>
		/// <returns>数据集</returns>
		public DataTable FriendNewVoteList(int Num,int UserID)
		{
			// Num is placed directly after Top and caps the row count. The left join on unlocked
			// photos keeps users without a matching portrait, with FilePath returned as null.
			string SqlStr="Select Top "+Num+" a.ID,a.Title,a.Intro,a.UserID,a.AddTime,a.Mode,a.EndTime,a.JCnt,b.UserName,c.FilePath From NT_Vote AS a INNER JOIN NT_User AS b ON a.[userid]=b.[userid] Left Join Nt_Photo as c On b.Portrait=c.PhotoID And c.IsLock=0";
			SqlStr+=" Where a.UserID In(Select FriendID From NT_Friend Where UserID="+UserID+")";
			// Votes for which this user already has rows in Nt_DisVote or NT_ToVote are excluded,
			// leaving only friends' votes with no such row.
			SqlStr+=" And a.ID Not In(Select VoteID From Nt_DisVote Where UserID="+UserID+")";
			SqlStr+=" And a.ID Not In(Select VoteID From NT_ToVote Where UserID="+UserID+")";
			SqlStr+=" Order By a.AddTime Desc";
			return DbHelper.ExecuteTable(CommandType.Text,SqlStr,null);
		}

		/// <summary>
		///好友最新参与投票列表
		/// </summary>
		/// <param name="Num">获取数量</param>
		/// <param name="UserID">用户编号</param>
		/// <returns>数据集</returns>
		public DataTable FriendNewJoinVoteList(int Num,int UserID)
		{
			// Each result row is one NT_ToVote entry, so a vote appears once for each
			// participating friend, with the highest NT_ToVote ID first.
			string SqlStr="Select Top "+Num+" a.ID,a.Title,c.UserID,c.UserName From NT_Vote AS a INNER JOIN Nt_ToVote AS b ON a.[ID]=b.[VoteID] ";
			SqlStr+=" Inner Join NT_User  As c On b.userid=c.userid";
			SqlStr+=" Where exists(Select FriendID From NT_Friend Where UserID="+UserID+" and FriendID=c.UserID)";
			SqlStr+=" Order By b.ID Desc";
			return DbHelper.ExecuteTable(CommandType.Text,SqlStr,null);
		}

		/// <summary>
		///热门投票
		/// </summary>
		/// <param name="Num">获取数量</param>
		/// <returns>数据集</returns>
		public DataTable HotVote(int Num)
		{
			string SqlStr="Select Top "+Num+" a.ID,a.Title,a.UserID,b.UserName";
			SqlStr+=" From NT_Vote AS a INNER JOIN NT_User AS b ON a.[userid]=b.[userid]";
			// AddTime is the primary sort key, so JCnt only orders votes that share the same
			// AddTime.
			SqlStr+=" Order By a.AddTime Desc,a.JCnt Desc";
			return DbHelper.ExecuteTable(CommandType.Text,SqlStr,null);
		}

		/// <summary>
		///我发起的投票
		/// </summary>
		/// <param name="Num">获取数量</param>
		/// <param name="UserID">用户编号</param>
		/// <returns>数据集</returns>
		public DataTable MyAddVote(int Num,int UserID)
		{
			string SqlStr="Select Top "+Num+" ID,Title,Intro,Mode,JCnt,AddTime From NT_Vote Where UserID="+UserID+" Order By AddTime Desc";
			return DbHelper.ExecuteTable(CommandType.Text,SqlStr,null);
		}

		/// <summary>
		///我发起的其他投票
		/// </summary>
		/// <param name="Num">获取数量</param>
		/// <param name="UserID">编号</param>
		/// <param name="VoteID">投票编号</param>
		/// <returns>数据集</returns>
		public DataTable MyAddVote(int Num,int UserID,int VoteID)
		{
			// This works like the two-argument overload but leaves out the vote whose ID equals
			// VoteID.
			string SqlStr="Select Top "+Num+" ID,Title,Intro,Mode,JCnt,AddTime From NT_Vote Where UserID="+UserID+" And ID!="+VoteID+" Order By AddTime Desc";
			return DbHelper.ExecuteTable(CommandType.Text,SqlStr,null);
		}

		/// <summary>
		///我参与的投票
		/// </summary>
		/// <param name="Num">获取数量</param>
		/// <param name="UserID">用户编号</param>
		/// <returns>数据集</returns>
		public DataTable MyJoinVote(int Num,int UserID)
		{
			string SqlStr="Select Top "+Num+" a.ID,a.Title,a.Intro,a.Mode,a.JCnt From NT_Vote As a Inner Join Nt_ToVote As b On a.ID=b.VoteID Where b.UserID="+UserID+" Order By b.ID Desc";
			return DbHelper.ExecuteTable(CommandType.Text,SqlStr,null);
		}
		#endregion

		#region"自定义"

		/// <summary>
		///好友有哪些人参与了投票
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <param name="VoteID">投票编号</param>
		/// <returns>数据集</returns>
		public DataTable FriendVote(int UserID,int VoteID)
		{
			// FriendVote and OtherVote split a vote's participants. This query keeps users found
			// in the caller's NT_Friend list, while OtherVote keeps users who are neither in that
			// list nor the caller.
			string SqlStr="Select a.ID,a.UserID,a.VoteID,a.OptionID,b.UserName,c.FilePath From Nt_ToVote As a Inner Join NT_User as b on a.UserID=b.UserID";
			SqlStr+=" Left Join Nt_Photo as c On b.Portrait=c.PhotoID And c.IsLock=0";
			SqlStr+=" Where a.UserID In(Select FriendID From NT_Friend Where UserID="+UserID+") And a.VoteID="+VoteID+"";
			SqlStr+=" Order By a.ID Desc";
			return DbHelper.ExecuteTable(CommandType.Text,SqlStr,null);
		}

		/// <summary>
		///除了好友有哪些人参与了投票
		/// </summary>
		/// <param name="UserID">用户编号</param>
		/// <param name="VoteID">投票编号</param>
		/// <returns>数据集</returns>
		public DataTable OtherVote(int UserID,int VoteID)
		{
			string SqlStr="Select a.ID,a.UserID,a.VoteID,a.OptionID,b.UserName,c.FilePath From Nt_ToVote As a Inner Join NT_User as b on a.UserID=b.UserID";
			SqlStr+=" Left Join Nt_Photo as c On b.Portrait=c.PhotoID And c.IsLock=0";
			SqlStr+=" Where a.UserID Not In(Select FriendID From NT_Friend Where UserID="+UserID+") And a.UserID!="+UserID+" And VoteID="+VoteID+"";
			SqlStr+=" Order By a.ID Desc";
			return DbHelper.ExecuteTable(CommandType.Text,SqlStr,null);
		}
		#endregion

		#region "参数处理"
		/// <summary>
		///返回参数
		/// </summary>
		private SqlParameter[] getParameters(VoteInfo Info)
		{
			// The SQL refers to parameters by name, not by position, so the array order does not
			// matter, but each name, type and size must agree with the statement and its column.
			SqlParameter[] param = new SqlParameter[10];
			param[0]=new SqlParameter("@ID",SqlDbType.Int,4);
			param[0].Value=Info.ID;
			param[1]=new SqlParameter("@Title",SqlDbType.NVarChar,100);
			param[1].Value=Info.Title;
			param[2]=new SqlParameter("@Intro",SqlDbType.NVarChar,200);
			param[2].Value=Info.Intro;
			param[3]=new SqlParameter("@UserID",SqlDbType.Int,4);
			param[3].Value=Info.UserID;
			param[4]=new SqlParameter("@AddTime",SqlDbType.DateTime,8);
			param[4].Value=Info.AddTime;
			param[5]=new SqlParameter("@Mode",SqlDbType.Int,4);
			param[5].Value=Info.Mode;
			param[6]=new SqlParameter("@EndTime",SqlDbType.DateTime,8);
			param[6].Value=Info.EndTime;
			param[7]=new SqlParameter("@JCnt",SqlDbType.Int,4);
			param[7].Value=Info.JCnt;
			param[8]=new SqlParameter("@VCnt",SqlDbType.Int,4);
			param[8].Value=Info.VCnt;
			param[9]=new SqlParameter("@IsFriend",SqlDbType.Int,4);
			param[9].Value=Info.IsFriend;
			return param;
		}
		#endregion

	}
}
