/*
 * Stores and reads blog posts, drafts and post comments in SQL Server, and also handles locking,
 * recommendation, read counts and paged lists. Most write methods open their own SqlConnection and
 * check ownership with a count or select query first. They then run their statements in one
 * SqlTransaction, which is committed on success and rolled back and rethrown on any exception, and
 * a finally block closes the connection. Each @PostIP parameter comes from ClientIPParameter,
 * which builds a new one on every call. The list methods share ListFields and ListTables and go
 * through BlogPage, which maps DbHelper.ExecutePage rows into BlogInfo objects.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using SollaDor.Common;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;
using SollaDor.Config;

namespace SollaDor.SQLServer {
	/// <summary>
	/// 日志处理类
	/// </summary>
	public class Blog : DbBase,IBlog {
		#region IBlog 成员

		//客户端IP参数
		private static SqlParameter ClientIPParameter() {
			// A null client IP is stored as an empty string, so the parameter is never left
			// without a value.
			SqlParameter parm = new SqlParameter("@PostIP", SqlDbType.NVarChar, 50);
			string ip = Public.GetClientIP();
			parm.Value = ip == null ? string.Empty : ip;
			return parm;
		}

		//获取一篇日志信息
		BlogInfo IBlog.GetBlog(int blogid, bool isdraft) {
			// When no row matches, the method returns an empty BlogInfo rather than null, so
			// callers must check the fields instead of testing for null.
			BlogInfo info = new BlogInfo();
			// Both queries select the same columns in the same order, so the ordinal reads below
			// work for the draft table and the published table alike.
			string sqltxt = "select UserID,Title,Content,PicPath,Privacy,LastModTime,PostTime from NT_BlogDraft where ID=" + blogid;
			if (isdraft == false) {
				sqltxt = "select UserID,Title,Content,PicPath,Privacy,LastModTime,PostTime from NT_Blog where ID=" + blogid;
			}
			IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, sqltxt);
			if (dr.Read()) {
				info.ID = blogid;
				// UserID and Privacy are read without a DBNull check, so a NULL in either column
				// throws here.
				info.UserID = dr.GetInt32(0);
				if (!dr.IsDBNull(1)) info.Title = dr.GetString(1);
				if (!dr.IsDBNull(2)) info.Content = dr.GetString(2);
				if (!dr.IsDBNull(3)) info.PicPath = dr.GetString(3);
				info.Privacy = (EnumPrivacy)dr.GetInt32(4);
				if (!dr.IsDBNull(6)) info.PostTime = dr.GetDateTime(6);
				if (!dr.IsDBNull(5)) info.LastModTime = dr.GetDateTime(5);
			}
			dr.Close();
			return info;
		}

		//发表日志草稿
		int IBlog.DeliverDraft(int userid, int draftid) {
			SqlConnection cn = new SqlConnection(DBConfig.CnString);
			cn.Open();
			try {
				// Matching on both UserID and ID means a draft that is missing or owned by someone
				// else returns -1 before any transaction starts.
				string sqltxt = "select count(ID) from NT_BlogDraft where UserID="+userid+" and ID="+draftid;
				int num = (int)DbHelper.ExecuteScalar(cn, CommandType.Text, sqltxt);
				if (num < 1) return -1;
				SqlTransaction tran = cn.BeginTransaction();
				try {
					DateTime dt = DateTime.Now;
					// Copies the draft row into NT_Blog, using the current time as both PostTime
					// and LastModTime and starting IsLock and Comments at 0.
					sqltxt = "insert into NT_Blog (UserID,Title,Content,PicPath,PostTime,PostIP,Privacy,IsLock,Comments,LastModTime) select ";
					sqltxt += "UserID,Title,Content,PicPath,'"+dt+"',@PostIP,Privacy,0,0,'"+dt+"' from ";
					sqltxt += "NT_BlogDraft where ID="+draftid;
					int result = DbHelper.ExecuteNonQuery(tran, CommandType.Text, sqltxt, ClientIPParameter());
					//删除草稿
					sqltxt = "delete from NT_BlogDraft where ID="+draftid;
					// The result adds the inserted and deleted row counts, so a successful publish
					// returns 2.
					result += DbHelper.ExecuteNonQuery(tran, CommandType.Text, sqltxt);
					// Because the commit comes after both statements, the draft is never deleted
					// unless its copy was inserted too.
					tran.Commit();
					return result;
				}catch {
					tran.Rollback();
					throw;
				}
			}
			finally {
				if (cn.State == ConnectionState.Open) cn.Close();
			}
		}
		//修改 日志或草稿
		int IBlog.Edit(BlogInfo info, int draftSate) {
			// draftSate 0 edits a published post, 1 updates a draft in place, and 2 publishes a
			// draft as a new post and deletes the draft. Any other value passes the draft
			// ownership check, commits an empty transaction and returns 0.
			SqlParameter[] parms = new SqlParameter[] {
									   new SqlParameter("@Title",SqlDbType.NVarChar,40),
									   new SqlParameter("@Content",SqlDbType.NText),
									   new SqlParameter("@PicPath",SqlDbType.NVarChar,255),
									   ClientIPParameter(),
								   };
			parms[0].Value = info.Title;
			parms[1].Value = info.Content;
			// A null or whitespace-only PicPath is stored as NULL rather than an empty string.
			if (info.PicPath==null || info.PicPath.Trim()==string.Empty) parms[2].Value = DBNull.Value;
			else parms[2].Value = info.PicPath;

			SqlConnection conn = new SqlConnection(DBConfig.CnString);
			conn.Open();
			try {
				//验证日志是否存在及修改权限
				string sqltxt = "select count(ID) from NT_BlogDraft where ID="+info.ID+" and UserID="+info.UserID;
				if (draftSate == 0) {//编辑已经发表的日志时
					sqltxt = "select count(ID) from NT_Blog where UserID="+info.UserID+" and ID="+info.ID;
				}
				int num = (int)DbHelper.ExecuteScalar(conn,CommandType.Text,sqltxt);
				// A missing row or a different owner is reported by throwing, whereas DeliverDraft
				// returns -1 for the same case.
				if (num<1) throw new Exception("该日志不存在,或者你没有权力修改该日志");
				DateTime dt = DateTime.Now;

				if (draftSate==1) { //编辑日志草稿时
					// Editing a draft is a single statement, so it runs outside any transaction
					// and returns the number of rows affected.
					sqltxt = "update NT_BlogDraft set Title=@Title,Content=@Content,PicPath=@PicPath,LastModTime='"+dt+"' where ID="+info.ID;
					return DbHelper.ExecuteNonQuery(conn, CommandType.Text,sqltxt,parms);
				}
				SqlTransaction tran = conn.BeginTransaction();
				try {
					int result = 0;
					if (draftSate==0) {//编辑已经发表的日志时
						sqltxt = "update NT_Blog set Title=@Title,Content=@Content,PicPath=@PicPath,LastModTime='"+dt+"' where ID="+info.ID;
						result = DbHelper.ExecuteNonQuery(tran,CommandType.Text,sqltxt,parms);
					}
					else if (draftSate==2) { //发表时传2
						sqltxt = "insert into NT_Blog (UserID,Title,Content,PicPath,PostTime,PostIP,Privacy,IsLock,Comments,LastModTime) values (";
						// The new post is built from the values in info, not from the stored draft
						// row. The result is the new post ID, while info.ID still holds the draft
						// ID that is deleted below.
						sqltxt += info.UserID+",@Title,@Content,@PicPath,'"+dt+"',@PostIP,"+(int)info.Privacy+",0,0,'"+dt+"');select @@IDENTITY";
						result = Convert.ToInt32(DbHelper.ExecuteScalar(tran,CommandType.Text,sqltxt,parms));
                        JUser user = new JUser();
                        // UserDyn is called inside the same transaction, so a failure there also
                        // rolls back the insert.
                        if (user.CheckPrivacyInfo(tran, info.UserID, "ActLogComment"))
                        {
                            this.UserDyn(tran, 0, 0, "blog", info.UserID, 0, result, "发表了新日志", result.ToString());
                        }
						//删除草稿
						sqltxt = "delete from NT_BlogDraft where ID="+info.ID;
						// The row count from deleting the draft is ignored, so the method returns
						// the new post's ID.
						DbHelper.ExecuteNonQuery(tran,CommandType.Text,sqltxt);
					}
					tran.Commit();
					return result;
				}catch {
					tran.Rollback();
					throw;
				}
			}
			finally {
				if (conn.State == ConnectionState.Open) conn.Close();
			}
		}
		//发表日志
		int IBlog.Deliver(BlogInfo info, bool isdraft) {
			// The parameter set matches Edit's, because both insert paths bind @Title, @Content,
			// @PicPath and @PostIP.
			SqlParameter[] parms = new SqlParameter[] {
									   new SqlParameter("@Title",SqlDbType.NVarChar,40),
									   new SqlParameter("@Content",SqlDbType.NText),
									   new SqlParameter("@PicPath",SqlDbType.NVarChar,255),
									   ClientIPParameter(),
								   };
			parms[0].Value = info.Title;
			parms[1].Value = info.Content;
			if (info.PicPath==null || info.PicPath.Trim()==string.Empty) parms[2].Value = DBNull.Value;
			else parms[2].Value = info.PicPath;

			SqlConnection conn = new SqlConnection(DBConfig.CnString);
			conn.Open();
			try {
				DateTime dtNow = DateTime.Now;
				string sqltxt;
				// Saving a draft is one insert with no transaction, and it returns the new draft
				// ID from @@IDENTITY. Draft rows have no Comments column.
				if (isdraft) { //保存为日志草稿
					sqltxt = "insert into NT_BlogDraft (UserID,Title,Content,PicPath,PostTime,PostIP,Privacy,IsLock,LastModTime) values (";
					sqltxt += info.UserID+",@Title,@Content,@PicPath,'"+DbHelper.DateText(dtNow)+"',@PostIP,"+(int)info.Privacy+",0,'"+DbHelper.DateText(dtNow)+"');";
					sqltxt += "SELECT @@IDENTITY";
					return Convert.ToInt32(DbHelper.ExecuteScalar(conn,CommandType.Text,sqltxt,parms));
				}
				SqlTransaction tran = conn.BeginTransaction();
				try {
					sqltxt = "insert into NT_Blog (UserID,Title,Content,PicPath,PostTime,PostIP,Privacy,IsLock,Comments,LastModTime) values (";
					sqltxt += info.UserID+",@Title,@Content,@PicPath,'"+DbHelper.DateText(dtNow)+"',@PostIP,"+(int)info.Privacy+",0,0,'"+DbHelper.DateText(dtNow)+"');";
					sqltxt += "select @@IDENTITY";
					// Returns the new post's ID. The activity call below runs in the same
					// transaction, so if it fails the post is not kept.
					int result = Convert.ToInt32(DbHelper.ExecuteScalar(tran,CommandType.Text,sqltxt, parms));
                    JUser user = new JUser();
                    if (user.CheckPrivacyInfo(tran, info.UserID, "ActLogComment"))
                    {
                        this.UserDyn(tran, 0, 0, "blog", info.UserID, 0, result, "发表新日志", result.ToString());
                    }
					tran.Commit();
					return result;
				}catch {
					tran.Rollback();
					throw;
				}
			}
			finally {
				if (conn.State == ConnectionState.Open) conn.Close();
			}
		}

		int IBlog.CommentsBlog(int blogid, int userid, string content) {
			SqlConnection conn = new SqlConnection(DBConfig.CnString);
			conn.Open();
			try {
				// Reads the post author's ID, which is used below to decide whether the author is
				// notified.
				string sqltxt = "select UserID from NT_BLog where ID="+blogid;
				object result = DbHelper.ExecuteScalar(conn, CommandType.Text, sqltxt);

				SqlTransaction tran = conn.BeginTransaction();
				try {
					sqltxt = "insert into NT_BLogComment (BlogID,UserID,Content,PostTime,PostIP,IsLock) values (";
					// The comment is stored unlocked, and @@IDENTITY returns its new ID, which is
					// passed to UserDyn as the key.
					sqltxt += blogid + "," + userid + ",@Content,'" + DbHelper.DateText(DateTime.Now) + "',@PostIP,0);";
					sqltxt += "select @@IDENTITY";
					SqlParameter parm = new SqlParameter("@Content",SqlDbType.NVarChar,300);
					parm.Value = content;
					int key = Convert.ToInt32(DbHelper.ExecuteScalar(tran,CommandType.Text,sqltxt,parm,ClientIPParameter()));

					//评论数加1
					sqltxt = "update NT_BLog set Comments=Comments+1 where ID="+blogid;
					// num starts from the counter update only, not from the insert, so a comment
					// without a notification returns 1.
					int num = DbHelper.ExecuteNonQuery(tran,CommandType.Text,sqltxt);
                    JUser user = new JUser();
                    if (user.CheckPrivacyInfo(tran, userid, "ActLogComment"))
                    {
                        this.UserDyn(tran, 0, 0, "blogcomment", userid, 0, key, "发表了日志评论", blogid.ToString());
                    }
					// Commenting on your own post does not notify you. Otherwise Notify's return
					// value is added to num.
					if (Convert.ToInt32(result) != userid) //评论日志时 通知日志作者
						num += this.Notify(tran,EnumNotifyType.Blog,userid,(int)result,null,blogid);

					tran.Commit();
					return num;
				}catch {
					tran.Rollback();
					throw;
				}
			}
			finally {
				if (conn.State == ConnectionState.Open) conn.Close();
			}
		}
		
		int IBlog.DelComment(int userid, int commentid) {
			SqlConnection conn = new SqlConnection(DBConfig.CnString);
			conn.Open();
			try {
				// The join returns the post's ID only when the comment exists and the caller wrote
				// either the comment or the post, so a post's author can delete other people's
				// comments.
				string sqltxt = "select b.ID from NT_BLogComment a inner join NT_Blog b on a.BlogID=b.ID where a.ID="+commentid;
				sqltxt += " and (a.UserID=" + userid + " or b.UserID=" + userid + ")";
				object result = DbHelper.ExecuteScalar(conn, CommandType.Text, sqltxt);
				if (result == null || result == DBNull.Value) {
					throw new Exception("对不起,你没有删除该日志评论的权限");
				}
				SqlTransaction tran = conn.BeginTransaction();
				try {
					sqltxt = "delete from NT_BLogComment where ID=" + commentid;
					int num = DbHelper.ExecuteNonQuery(tran, CommandType.Text, sqltxt);
					//删除相关的回复评论
					sqltxt = "delete from NT_BLogComment where CommentID=" + commentid;
					num += DbHelper.ExecuteNonQuery(tran, CommandType.Text, sqltxt);
					//修改日志的评论计数器数字
					sqltxt = "update NT_Blog set Comments=Comments-1 where ID=" + result;
					num += DbHelper.ExecuteNonQuery(tran,CommandType.Text,sqltxt);
					tran.Commit();
					return num;
				}catch {
					tran.Rollback();
					throw;
				}
			}
			finally {
				if (conn.State == ConnectionState.Open) conn.Close();
			}
		}

		int IBlog.DelBlog(int userid, int blogid, bool isAdmin) {
			SqlConnection conn = new SqlConnection(DBConfig.CnString);
			conn.Open();
			try {
				// Administrators skip the ownership check. A non-owner gets 0 instead of an
				// exception.
				if (!isAdmin) { //不是管理员时
					//验证是否有删除权限
					string sqltxt = "select count(ID) from NT_BLog where ID="+blogid+" and UserID="+userid;
					int num = (int)DbHelper.ExecuteScalar(conn,CommandType.Text,sqltxt);
					if (num<1) {
						return 0;
					}
				}

				SqlTransaction tran = conn.BeginTransaction();
				try {
					//删除日志内容
					string sqltxt = "delete from NT_BLog where ID="+blogid;
					int result = DbHelper.ExecuteNonQuery(tran,CommandType.Text,sqltxt);

					//删除相关的评论
					sqltxt = "delete from NT_BLogComment where BlogID="+blogid;
					// The result adds the post row and all of its comment rows. Drafts are not
					// touched.
					result += DbHelper.ExecuteNonQuery(tran,CommandType.Text,sqltxt);
					tran.Commit();
					return result;
				}catch {
					tran.Rollback();
					throw;
				}
			}
			finally {
				if (conn.State == ConnectionState.Open) conn.Close();
			}
		}

		public int Rec(int t, int blogId) {
			// Writes t into isRec for one post with no transaction and returns the number of rows
			// affected.
			string sqltxt = "update NT_Blog set isRec=" + t + " where ID=" + blogId;
			return DbHelper.ExecuteNonQuery(CommandType.Text,sqltxt);
		}
		//删除日志草稿
		int IBlog.DelDraft(int userid, int draftid) {
			// Ownership is enforced by the where clause itself, so a missing draft or another
			// user's draft returns 0 without an error.
			string sqltxt = "delete from NT_BlogDraft where ID="+draftid+" and UserID="+userid;
			return DbHelper.ExecuteNonQuery(CommandType.Text,sqltxt);
		}

		int IBlog.GetAllInfo(int userId, int blogId, bool increaseReads, out BlogInfo blogInf, out List<BlogCommentInfo> comment) {
			// Both out values are assigned before any query runs, as C# requires before any
			// return.
			blogInf = new BlogInfo();
			comment = new List<BlogCommentInfo>();

			//1.查找日志日志
			//2.添加日志查阅数量
			//3.找到该日志的评论
			SqlConnection cn = new SqlConnection(DBConfig.CnString);
			cn.Open();
			try {
				bool exist = false;
				string sqltxt = "select a.ID,a.UserID,a.Title,a.Content,a.PostTime,a.Comments,a.Privacy,a.PicPath,a.Reads,b.UserName,c.FilePath ";
				// Only unlocked posts are found. The portrait comes from a left join on unlocked
				// photos, so a missing portrait leaves UserPortrait unset.
				sqltxt += "from NT_BLog a inner join NT_User b on a.UserID=b.UserID left join NT_Photo c on (b.Portrait=c.PhotoID and c.IsLock=0) where a.IsLock=0 and a.ID=" + blogId;
				IDataReader dr= DbHelper.ExecuteReader(cn, CommandType.Text, sqltxt);
				if (dr.Read()) {
					blogInf.ID = dr.GetInt32(0);
					blogInf.UserID = dr.GetInt32(1);
					if (!dr.IsDBNull(2)) blogInf.Title = dr.GetString(2);
					if (!dr.IsDBNull(3)) blogInf.Content = dr.GetString(3);
					blogInf.PostTime = dr.GetDateTime(4);
					blogInf.Comments = dr.GetInt32(5);
					blogInf.Privacy = (EnumPrivacy)dr.GetInt32(6);
					if (!dr.IsDBNull(7)) blogInf.PicPath = dr.GetString(7);
					blogInf.Reads = dr.GetInt32(8);
					blogInf.UserName = dr.GetString(9);
					if (!dr.IsDBNull(10)) blogInf.UserPortrait = dr.GetString(10);
					exist = true;
				}
				dr.Close();
				// Throws when the post is missing or locked, so the steps below can rely on
				// blogInf being filled.
				if (!exist) throw new Exception("没有找到相关的日志");

				//判断日志是否存在
				sqltxt="select count(ID) from NT_BLog where UserID="+ blogInf.UserID;
				// This counts all of the author's posts, locked ones included. Since the post just
				// read belongs to that author, the count is normally at least 1, and it is the
				// method's return value.
				int blogCount = (int)DbHelper.ExecuteScalar(cn, CommandType.Text, sqltxt);
				if (blogCount < 1) {
					return blogCount;
				}
				//判断查看权限
				if (userId!=blogInf.UserID && !CheckPrivacy(cn, blogInf.Privacy, userId, blogInf.UserID)) {
					throw new Exception("对不起,你没有查看该日志的权限");
				}
				//找到该日志的评论
				sqltxt = "select a.ID,a.BlogID,a.UserID,a.Content,a.PostTime,b.UserName,c.Name,d.FilePath from NT_BLogComment a inner join NT_User b on a.UserID=b.UserID ";
				// The inner join on NT_Dict_Area leaves out comments whose author's Province has
				// no matching area row. Ordering by ascending ID lists the oldest comment first.
				sqltxt += "inner join NT_Dict_Area c on b.Province=c.ID left join NT_Photo d on (b.Portrait=d.PhotoID and d.IsLock=0) where a.IsLock=0 and a.BlogID="+blogId;
				sqltxt += " order by a.ID Asc";
				dr = DbHelper.ExecuteReader(cn, CommandType.Text, sqltxt);
				while (dr.Read()) {
					BlogCommentInfo info = new BlogCommentInfo();
					info.ID = dr.GetInt32(0);
					info.BlogID = dr.GetInt32(1);
					info.UserID = dr.GetInt32(2);
					if (!dr.IsDBNull(3)) info.Content = dr.GetString(3);
					info.PostTime = dr.GetDateTime(4);
					info.UserName = dr.GetString(5);
					info.UserNetwork = dr.GetString(6);
					if (!dr.IsDBNull(7)) info.UserPortrait = dr.GetString(7);
					comment.Add(info);
				}
				dr.Close();
				//日志查阅数量 + 1
				if (increaseReads) {
					sqltxt = "update NT_BLog set Reads=Reads+1 where ID=" + blogId;
					DbHelper.ExecuteNonQuery(cn, CommandType.Text, sqltxt);
					blogInf.Reads += 1;
				}
				return blogCount;
			}
			finally {
				if (cn.State == ConnectionState.Open) cn.Close();
			}
		}

		public void UpdateBlogFoot(int BlogID, int UserID) {
			SqlConnection cn = new SqlConnection(DBConfig.CnString);
			cn.Open();
			try {
				// The same three-parameter array is passed to the lookup procedure and then to
				// whichever update procedure runs.
				SqlParameter[] para = new SqlParameter[]{
														new SqlParameter("@UserID",SqlDbType.Int,4),
														new SqlParameter("@BlogID",SqlDbType.Int,4),
														new SqlParameter("@Date",SqlDbType.DateTime,8)};
				para[0].Value = UserID;
				para[1].Value = BlogID;
				para[2].Value = System.DateTime.Now;
				int r = 0;
				// The first procedure's scalar result chooses the follow-up: 0 runs
				// SollaDor_UpdateBlogFoot, any other value runs SollaDor_UpdateBlogFoot1. Both get
				// the same three parameters.
				r=Convert.ToInt32(DbHelper.ExecuteScalar(cn,CommandType.StoredProcedure,"SollaDor_BlogFootIDValue",para));
				if (r == 0) {
					DbHelper.ExecuteNonQuery(cn,CommandType.StoredProcedure, "SollaDor_UpdateBlogFoot", para);
				}else {
					DbHelper.ExecuteNonQuery(cn, CommandType.StoredProcedure, "SollaDor_UpdateBlogFoot1", para);
				}
			}
			finally {
				if(cn.State == ConnectionState.Open) cn.Close();
			}
		}
		/// <summary>
		/// 后台管理 - 搜索指定条件的日志
		/// </summary>
		/// <param name="searchCondition">1-按用户 2-按标题</param>
		/// <param name="keyword">关键字</param>
		/// <param name="orderType">排序类型0-ID 1-发布时间 2-用户名 3-评论数</param>
		/// <param name="recordCount">总记录数</param>
		/// <param name="pageCount">总页数</param>
		public DataTable Search(int searchCondition, string keyword, int orderType, int pageIndex, int pageSize, out int recordCount, out int pageCount) {
			// The results include isRec, so the admin list can show which posts are recommended.
			string columns = "a.ID,a.UserID,a.Title,a.PostTime,a.IsLock,a.Comments,a.Privacy,b.UserName,a.isRec";
			string tables = "NT_Blog a inner join NT_User b on a.UserID=b.UserID";
			if (keyword != null && keyword.Trim() != string.Empty) {
                // Single quotes are doubled before the keyword is put inside the LIKE literal. A
                // blank keyword, or a searchCondition other than 1 or 2, adds no where clause.
                string keyword1 = keyword.Replace("'", "''");
				if (searchCondition == 1) tables += " where b.UserName like '%" + keyword1 + "%'";
				else if (searchCondition == 2) tables += " where a.Title like '%" + keyword1 + "%'";
			}
			string pkey = "a.ID";
			string orderField = "order by a.ID Desc";
			// Any orderType other than 1, 2 or 3 keeps the default of newest ID first.
			switch (orderType) {
				case 1: orderField = "order by a.PostTime Desc"; break;
				case 2: orderField = "order by b.UserName Desc"; break;
				case 3: orderField = "order by a.Comments Desc"; break;
			}
			return Pagination.ProcPage(columns,tables,pkey,orderField,pageIndex,pageSize,out recordCount, out pageCount);
		}

		//设置日志的锁定状态
		public int ChangeLock(int userId, int blogId, bool lockSate) {
			int isLock = 0;
			// true stores 1 and false stores 0, in both the post and all of its comments.
			if(lockSate) isLock = 1;
			SqlConnection conn=new SqlConnection(DBConfig.CnString);
			conn.Open();
			SqlTransaction tran=conn.BeginTransaction();
			try {
				string sqltxt="update NT_Blog set IsLock="+isLock+" where ID="+blogId;
				int result= DbHelper.ExecuteNonQuery(tran,CommandType.Text,sqltxt);
				sqltxt="update NT_BlogComment set IsLock="+isLock+" where BlogID="+blogId ;
				// The result adds the post row and every comment row changed, all committed
				// together.
				result+= DbHelper.ExecuteNonQuery(tran,CommandType.Text,sqltxt);
				tran.Commit();
				return result;
			}catch {
				tran.Rollback();
				throw;
			}finally {
				if (conn.State==ConnectionState.Open) conn.Close();
			}
		}
		#endregion
		#region 日志列表
		/// <summary>
		/// BlogPage reads these columns by name, so renaming one here requires changing it there
		/// too.
		/// </summary>
		private const string ListFields = "a.ID,a.UserID,a.Title,a.Content,a.PicPath,a.Privacy,a.PostTime,a.LastModTime,a.Comments,a.Reads,b.UserName,c.FilePath";
		/// <summary>
		/// The text ends with a where clause, so every filter appended to it must start with "
		/// and".
		/// </summary>
		private const string ListTables = "NT_Blog a inner join NT_User b on a.UserID=b.UserID left join NT_Photo c on b.Portrait=c.PhotoID where a.IsLock=0";
		/// <summary>
		/// Used by the two-argument getAllByUserId and by getCommentById.
		/// </summary>
		private const int DefaultPageSize = 10;

		//blogType: -1 all, 0 personal, 1 group; every NT_Blog post is personal
		private static string TypeFilter(int blogType) {
			// For example, TypeFilter(1) adds " and 1=0", so group queries return no rows and a
			// count of 0, while -1 and 0 add nothing.
			return blogType == 1 ? " and 1=0" : "";
		}

		/// <summary>
		/// Passes the caller's where text and parameters through to DbHelper.ExecutePage, discards
		/// pageCount and hands back recordCount.
		/// </summary>
		private static List<BlogInfo> BlogPage(string where, string order, int pageSize, int page, out int recordCount, params SqlParameter[] parms) {
			int pageCount;
			DataTable dt = DbHelper.ExecutePage(ListFields, ListTables + where, "a.ID", order, page, pageSize, out recordCount, out pageCount, parms);
			List<BlogInfo> list = new List<BlogInfo>();
			foreach (DataRow r in dt.Rows) {
				BlogInfo info = new BlogInfo();
				info.ID = Convert.ToInt32(r["ID"]);
				info.UserID = Convert.ToInt32(r["UserID"]);
				// DBNull.ToString() returns an empty string, so a NULL Title, Content, PicPath or
				// portrait becomes "" here, unlike the reader-based methods, which leave the field
				// unset.
				info.Title = r["Title"].ToString();
				info.Content = r["Content"].ToString();
				info.PicPath = r["PicPath"].ToString();
				info.Privacy = (EnumPrivacy)Convert.ToInt32(r["Privacy"]);
				info.PostTime = Convert.ToDateTime(r["PostTime"]);
				if (r["LastModTime"] != DBNull.Value) info.LastModTime = Convert.ToDateTime(r["LastModTime"]);
				info.Comments = Convert.ToInt32(r["Comments"]);
				info.Reads = Convert.ToInt32(r["Reads"]);
				info.UserName = r["UserName"].ToString();
				info.UserPortrait = r["FilePath"].ToString();
				list.Add(info);
			}
			return list;
		}

		public List<BlogInfo> getAllByUserId(int UserID, int page) {
			// Returns one page of 10 of the user's newest posts, of every type.
			return getAllByUserId(UserID, DefaultPageSize, page, -1);
		}

		public List<BlogInfo> getAllByUserId(int UserID, int topnum, int page, int blogType) {
			int rc;
			return BlogPage(" and a.UserID=@UserID" + TypeFilter(blogType), "order by a.ID desc", topnum, page, out rc, new SqlParameter("@UserID", SqlDbType.Int) { Value = UserID });
		}

		public List<BlogInfo> getBlogByUserId(int UserID, int topnum, int page) {
			// Type 0 adds no filter, so this returns the same rows as type -1.
			return getAllByUserId(UserID, topnum, page, 0);
		}

		//the post, when it belongs to userID
		public BlogInfo getByTypeID(int BlogID, int userID) {
			int rc;
			// With a page size of 1, this returns an empty BlogInfo when the post is missing,
			// locked or owned by someone else.
			List<BlogInfo> list = BlogPage(" and a.ID=@ID and a.UserID=@UserID", "order by a.ID", 1, 1, out rc,
				new SqlParameter("@ID", SqlDbType.Int) { Value = BlogID }, new SqlParameter("@UserID", SqlDbType.Int) { Value = userID });
			return list.Count > 0 ? list[0] : new BlogInfo();
		}

		public int updateBlogReads(int BlogID) {
			// Does not check IsLock, and returns 0 for an unknown ID.
			return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_Blog set Reads=Reads+1 where ID=@ID", new SqlParameter("@ID", SqlDbType.Int) { Value = BlogID });
		}

		public int UserBlogCount(int userID, int blogtype) {
			// Counts only unlocked posts, and type 1 always gives 0.
			return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "select count(ID) from NT_Blog a where a.IsLock=0 and a.UserID=@UserID" + TypeFilter(blogtype),
				new SqlParameter("@UserID", SqlDbType.Int) { Value = userID }));
		}

		public List<BCommentInfo> getCommentById(int blogID, int Page) {
			int rc, pc;
			// Pages of 10 comments, oldest first. The area join is a left join here, so comments
			// whose author has no area are kept with UserNetwork set to "".
			DataTable dt = DbHelper.ExecutePage("a.ID,a.BlogID,a.UserID,a.Content,a.PostTime,b.UserName,d.Name,c.FilePath",
				"NT_BlogComment a inner join NT_User b on a.UserID=b.UserID left join NT_Photo c on b.Portrait=c.PhotoID left join NT_Dict_Area d on b.Province=d.ID where a.IsLock=0 and a.BlogID=@BlogID",
				"a.ID", "order by a.ID", Page, DefaultPageSize, out rc, out pc, new SqlParameter[] { new SqlParameter("@BlogID", SqlDbType.Int) { Value = blogID } });
			List<BCommentInfo> list = new List<BCommentInfo>();
			foreach (DataRow r in dt.Rows) {
				BCommentInfo info = new BCommentInfo();
				info.ID = Convert.ToInt32(r["ID"]);
				info.BlogID = Convert.ToInt32(r["BlogID"]);
				info.UserID = Convert.ToInt32(r["UserID"]);
				info.Content = r["Content"].ToString();
				info.PostTime = Convert.ToDateTime(r["PostTime"]);
				info.UserName = r["UserName"].ToString();
				info.UserNetwork = r["Name"].ToString();
				info.UserPortrait = r["FilePath"].ToString();
				list.Add(info);
			}
			return list;
		}

		public List<BlogInfo> getAllByblogId(int topNum, int Page, int blogType) {
			int rc;
			// Lists unlocked posts from all users, newest first.
			return BlogPage(TypeFilter(blogType), "order by a.ID desc", topNum, Page, out rc);
		}

		//admin search; empty arguments are not filtered, orderName is PostTime, Reads or Comments (else newest first)
		private static string SearchFilter(string username, string title, string content, string posttime, List<SqlParameter> parms) {
			// Each non-empty argument adds one clause and its parameter in matching pairs. LIKE
			// values are wrapped in % on both sides, for substring matching.
			string where = "";
			if (!string.IsNullOrEmpty(username)) { where += " and b.UserName like @UserName"; parms.Add(new SqlParameter("@UserName", SqlDbType.NVarChar, 50) { Value = "%" + username + "%" }); }
			if (!string.IsNullOrEmpty(title)) { where += " and a.Title like @Title"; parms.Add(new SqlParameter("@Title", SqlDbType.NVarChar, 40) { Value = "%" + title + "%" }); }
			if (!string.IsNullOrEmpty(content)) { where += " and a.Content like @Content"; parms.Add(new SqlParameter("@Content", SqlDbType.NVarChar, 4000) { Value = "%" + content + "%" }); }
			DateTime day;
			// A parseable posttime covers that whole calendar day, from midnight up to the next
			// midnight, whatever its time part. A null or unparseable value adds no date filter.
			if (DateTime.TryParse(posttime, out day)) { where += " and a.PostTime>=@Day and a.PostTime<@Next"; parms.Add(new SqlParameter("@Day", SqlDbType.DateTime) { Value = day.Date }); parms.Add(new SqlParameter("@Next", SqlDbType.DateTime) { Value = day.Date.AddDays(1) }); }
			return where;
		}

		public List<BlogInfo> getBySome(int topnum, int page, string username, string title, string content, string posttime, string orderName, int blogtype) {
			List<SqlParameter> parms = new List<SqlParameter>();
			string where = SearchFilter(username, title, content, posttime, parms) + TypeFilter(blogtype);
			// Only the three listed column names can reach the SQL text. Any other orderName falls
			// back to newest ID first.
			string order = orderName == "PostTime" || orderName == "Reads" || orderName == "Comments" ? "order by a." + orderName + " desc" : "order by a.ID desc";
			int rc;
			return BlogPage(where, order, topnum, page, out rc, parms.ToArray());
		}

		public int getBySomeCount(string username, string title, string content, string posttime, string orderName, int blogtype) {
			List<SqlParameter> parms = new List<SqlParameter>();
			string where = SearchFilter(username, title, content, posttime, parms) + TypeFilter(blogtype);
			// Uses the same filter and ListTables as getBySome, so the count matches the rows that
			// method can page through, locked posts excluded.
			return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "select count(a.ID) from " + ListTables + where, parms.ToArray()));
		}
		#endregion
	}
}
