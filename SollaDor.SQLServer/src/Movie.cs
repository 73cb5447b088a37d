/*
 * Reads and writes movie data in SQL Server: movies, categories, per-user comments and scores,
 * posters and movie links, mostly through DbHelper with SQL text or stored procedures.
 * NT_MovieComment keeps one row per user and movie whose Score is a rating above 0, or 0 (set by
 * UpdateWanna), -1 (set by UpdateWonna) or -3 (set when either flag is cleared). The Seen, Wanna,
 * Wonna, comment and Score counters on NT_Movie are changed in step with that row by SaveScore,
 * SaveComment, UpdateWanna and UpdateWonna, and UpdateScore then recomputes the movie's average.
 * NT_MovieSort holds category rows (ID, SortName) and also movie-to-category rows (MovieID,
 * SortID). Multi-statement writes open their own connection and SqlTransaction, commit on success,
 * roll back and rethrow on SqlException, and close the connection in finally.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Profile;
using SollaDor.Model;
using SollaDor.Factory;
using SollaDor.Config;
using SollaDor.Common;

namespace SollaDor.SQLServer
{
	/// <summary>
	/// Movie data operation inquiry class SQL updating.
	/// </summary>
	public class Movie:DbBase,IMovie
	{

		public DataTable GetTopMovie(int Num,int flg)
		{
			// Both values go to the stored procedure as 4-byte ints; which rows come back and in
			// what order is decided inside the procedure.
			SqlParameter[] parameters=new SqlParameter[2];
			parameters[0]=new SqlParameter("@Num",SqlDbType.Int,4);
			parameters[0].Value=Num;
			parameters[1]=new SqlParameter("@flg",SqlDbType.Int,4);
			parameters[1].Value=flg;
			return DbHelper.ExecuteTable(CommandType.StoredProcedure,"SollaDor_GetTopMovie",parameters);
		}

		/// <summary>
		/// Random movie.
		/// </summary>
		/// <returns>Random movie list</returns>
		public DataTable RandMovie()
		{
			// String.
			string sql="select Top 4 MovieID,Title,PosterFile from NT_Movie Order By Rand(MovieID)";
			// Return movies.
			return DbHelper.ExecuteTable(CommandType.Text,sql);
		}
		
		/// <summary>
		/// Friends look movie.
		/// </summary>
		/// <param name="UsreID">User ID</param>
		/// <returns>User ID look movie</returns>
		public DataTable FriendThinkLookMovie(int UsreID)
		{
			// String.
			string sql="Select Top 200 a.MovieID,a.Title,(Select Count(ID) From NT_MovieComment Where UserID In (Select FriendID From NT_Friend Where UserID="+UsreID+") And Score=0) As Cnt From NT_Movie AS a INNER JOIN NT_MovieComment AS b ON a.[MovieID]=b.[MovieID] INNER JOIN NT_User AS c ON b.[UserID]=c.[UserID] where b.[UserID] In (Select FriendID From NT_Friend Where UserID="+UsreID+") And a.Score=0";
			// Return movies.
			return DbHelper.ExecuteTable(CommandType.Text,sql);
		}

		/// <summary>
		/// Friends movie comment list.
		/// </summary>
		/// <param name="UserID">User ID</param>
		/// <param name="MovieID">Movie ID</param>
		/// <returns>Friends movie comment set</returns>
		public DataTable FriendMovieComm(int UserID,int MovieID)
		{
			// String.
			string sql="Select a.MovieID,a.Title,a.PosterFile,b.Score,b.Comment,c.UserID,c.UserName,d.FilePath From NT_Movie AS a INNER JOIN NT_MovieComment AS b ON a.[MovieID]=b.[MovieID] INNER JOIN NT_User AS c ON b.[UserID]=c.[UserID] Left Join Nt_Photo As d On c.Portrait=d.PhotoID And d.IsLock=0 where b.[UserID] In (Select FriendID From NT_Friend Where UserID="+UserID+") And a.MovieID="+MovieID+" order by b.[PostTime] desc";
			// Return movies.
			return DbHelper.ExecuteTable(CommandType.Text,sql);
		}

		/// <summary>
		/// My look movie.
		/// </summary>
		/// <param name="UserID">User ID</param>
		/// <returns>Me look movie</returns>
		public DataTable MyThinkLookMovie(int UserID)
		{
			// String.
			string sql="Select Top 200 a.MovieID,a.Title From NT_Movie AS a INNER JOIN NT_MovieComment AS b ON a.[MovieID]=b.[MovieID] where b.[UserID]="+UserID+" And b.Score=0";
			// Return movies.
			return DbHelper.ExecuteTable(CommandType.Text,sql);
		}

		/// <summary>
		/// Get user comment top.
		/// </summary>
		/// <param name="UserID">User ID</param>
		/// <returns>Comment top</returns>
		public DataTable getTopFriendMovie(int UserID)
		{
			// String.
			string sql="select a.userid,count(id) as cnt,b.Username from NT_MOVIECOMMENT as a inner join Nt_User as b on a.UserID=b.UserID where ((a.UserID In(Select FriendID From Nt_Friend Where userID="+
				UserID+"))"+" or a.UserID="+UserID+") and a.Score>0 group by a.userid,b.Username order by cnt desc";
			// Return movies.

			DataTable dt=DbHelper.ExecuteTable(CommandType.Text,sql);
			// The query counts only comments with Score>0, so only real ratings count, for the
			// user and their friends, grouped per user with the busiest first. Num is then added
			// in memory as a rank.
			dt.Columns.Add("Num",typeof(System.Int32));
			for(int i=0;i<dt.Rows.Count;i++)
			{
				// The rank is the 1-based row position in the cnt-descending order, so ties still
				// get distinct numbers: counts 7, 5, 5 give Num 1, 2, 3.
				dt.Rows[i]["Num"]=i+1;
			}
			// With no matching users the table is empty but still has the Num column.
			return dt;
		}

		/// <summary>
		/// Add movie kind.
		/// </summary>
		/// <param name="SortName">Kind name</param>
		/// <returns>Int value</returns> 
		public int AddMovieSort(string SortName)
		{
			// The name is sent as NVarChar(50), so longer values are cut by the parameter size
			// before the stored procedure sees them.
			SqlParameter par=new SqlParameter("@SortName",SqlDbType.NVarChar,50);
			par.Value=SortName;
			return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure,"SollaDor_AddMovieSort",par);
		}

		/// <summary>
		/// Get movie kind list.
		/// </summary>
		/// <returns>Movie kind table</returns>
		public DataTable getDictMovieSortList()
		{
			return DbHelper.ExecuteTable(CommandType.StoredProcedure,"SollaDor_GetDictMovieSortList");		
		}

		/// <summary>
		/// Edit movie kind values.
		/// </summary>
		/// <param name="SortName">Kind name</param>
		/// <param name="ID">Movie kind ID</param>
		/// <returns>Int value</returns>
		public int EditMovieSort(string SortName,int ID)
		{
			// One parameter serves both statements below: the name is bound, while the ID, an int,
			// is concatenated into the text.
			SqlParameter par=new SqlParameter("@SortName",SqlDbType.NVarChar,50);
			par.Value=SortName;
			string cmdText=string.Empty;
			// A positive ID renames that category row. Zero or a negative ID inserts a new row, so
			// a caller can use ID=0 to mean "new".
			if(ID>0)
			{
				cmdText="Update NT_MovieSort Set SortName=@SortName Where ID="+ID;
			}
			else
			{
				cmdText="insert into NT_MovieSort (SortName)values(@SortName)";
			}
			return DbHelper.ExecuteNonQuery(CommandType.Text,cmdText,par);
		}

		/// <summary>
		/// Get movie kind info.
		/// </summary>
		/// <param name="ID">Movie kind ID</param>
		/// <returns>Movie kind info</returns>
		public SollaDor.Model.Dict_MovieSortInfo MovieSortInfo(int ID)
		{
			// If no row matches, the returned object keeps its default values, so the caller can
			// tell "not found" only by checking its fields.
			SollaDor.Model.Dict_MovieSortInfo Info=new SollaDor.Model.Dict_MovieSortInfo();
			string cmdText="select ID,SortName from NT_MovieSort where ID="+ID;
			IDataReader dr=DbHelper.ExecuteReader(CommandType.Text,cmdText);
			// The ID is the key, so at most one row is expected; if several came back, the last
			// one read would win.
			while(dr.Read())
			{
				Info.ID=Convert.ToInt32(dr["ID"]);
				// SortName is nullable in the row; a NULL leaves the model's default value in
				// place.
				if(dr["SortName"]!=DBNull.Value)Info.SortName=dr["SortName"].ToString();
			}
			dr.Close();
			return Info;
		}

		/// <summary>
		/// Get all poster files.
		/// </summary>
		/// <param name="SortID">Movie kind ID</param>
		/// <returns>Movie kind ID all poster path</returns>
		public DataTable getMoviePostFileForSort(int SortID)
		{
			// The subquery reads the movie-to-category rows of NT_MovieSort to find the movies in
			// the category, then returns each one's PosterFile from NT_Movie.
			string cmdText="Select PosterFile From NT_Movie Where MovieID In(Select MovieID From NT_MovieSort Where SortID="+SortID+")";
			return DbHelper.ExecuteTable(CommandType.Text,cmdText);
		}

		/// <summary>
		/// Get all Up File.
		/// </summary>
		/// <param name="SortID">Movie kind ID</param>
		/// <returns>Movie kind poster path</returns>
		public DataTable getMovieUpFileForSort(int SortID)
		{
			// Same movie selection as getMoviePostFileForSort, but returns the file names stored
			// in NT_MoviePoster, so a movie can give several rows.
			string cmdText="Select FileName From NT_MoviePoster Where MovieID In(Select MovieID From NT_MovieSort Where SortID="+SortID+")";
			return DbHelper.ExecuteTable(CommandType.Text,cmdText);
		}

		/// <summary>
		/// Delete movie kind for kind ID.
		/// </summary>
		/// <param name="ID">Movie kind ID</param>
		/// <returns>Int value</returns>
		public int DelMovieSort(int ID)
		{
			// All four deletes below share this connection and transaction, so they commit
			// together or not at all.
			SqlConnection conn=new SqlConnection(DBConfig.CnString);
			conn.Open();
			SqlTransaction trans=conn.BeginTransaction();
			try
			{
				// Only the category row whose ID matches is removed here. The movie-to-category
				// rows with SortID=ID are separate rows, so the subqueries in the next three
				// deletes still find the movies.
				string cmdText="Delete From NT_MovieSort Where ID="+ID;
				int flag=DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
				cmdText="Delete From NT_Movie Where MovieID In(Select MovieID From NT_MovieSort Where SortID="+ID+")";
				DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
				cmdText="Delete From NT_MovieComment Where MovieID In(Select MovieID From NT_MovieSort Where SortID="+ID+")";
				DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
				cmdText="Delete From NT_MoviePoster Where MovieID In(Select MovieID From NT_MovieSort Where SortID="+ID+")";
				DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
				// Commit.
				trans.Commit();
				// The result of the first delete, the category row, is returned; the counts from
				// the other deletes are not used.
				return flag;
			}
			catch(SqlException e)
			{
				// The rollback undoes every delete already run on this transaction before the
				// exception is rethrown.
				trans.Rollback();
				throw(e);
			}
			finally
			{
				// Runs on success and on failure, so the connection opened above is always closed.
				if(conn.State==ConnectionState.Open)
				{
					conn.Close();
				}
			}
		}

		///<summary>
		/// Get movie GUT.
		///</summary>
		///<param name="MovieID">Movie ID</param>
		///<returns>Movie GUT</returns>
		public DataTable getMovieGut(int MovieID)
		{
			// NT_MovieSort is joined to itself: b is a movie-to-category row for the movie and a
			// is the category row whose id equals b.SortID, which gives the movie's category ids
			// and names.
			string cmdText="Select a.id,a.SortName from NT_MovieSort as a inner join NT_MovieSort as b on a.id=b.SortID where b.movieid="+MovieID;
			return DbHelper.ExecuteTable(CommandType.Text,cmdText);
		}

		/// <summary>
		/// Add movie.
		/// </summary>
		/// <param name="Info">Movie info</param>
		/// <returns>Int value</returns>
		public int AddMovie(MovieInfo Info)
		{
			// Builds the shared 20-parameter set. @MovieID is in it but not used by this insert,
			// because the identity column supplies the ID.
			SqlParameter[] parameters=getMovieParameters(Info);
			// The Comment counter column is set to the literal 0 rather than taken from Info. The
			// trailing Select @@IDENTITY returns the new row's identity value.
			string cmdText="Insert Into NT_Movie(Title,Director,Billing,YearOnShow,Gut,Comments,Seen,Wanna,Wonna,Score,PosterFile,zt_dy,zt_dy1,zt_url,zt_url1,Hits,UserID,CreatTime,Comment,SortID) Values(@Title,@Director,@Billing,@YearOnShow,@Gut,@Comments,@Seen,@Wanna,@Wonna,@Score,@PosterFile,@ztdy,@ztdy1,@zturl,@zturl1,@Hits,@UserID,@CreatTime,0,@SortID);Select @@IDENTITY";
			// The scalar from @@IDENTITY is converted to int and returned as the new movie's ID.
			return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text,cmdText,parameters));
		}

		/// <summary>
		/// Edit movie
		/// </summary>
		/// <param name="Info">Movie info</param>
		/// <returns>Int value</returns>
		public int EditMovie(MovieInfo Info)
		{
			// A single update runs inside its own transaction, following the same open, commit and
			// rollback pattern as the other writes.
			SqlConnection conn=new SqlConnection(DBConfig.CnString);
			conn.Open();
			SqlTransaction trans=conn.BeginTransaction();

			try
			{
				SqlParameter[] parameters=getMovieParameters(Info);
				// Comments, Seen, Wanna, Wonna, Score, comment and UserID are left out of the SET
				// list, so edits keep the counters maintained by the scoring and comment methods.
				// @MovieID picks the row.
				string cmdText="Update NT_Movie Set Title=@Title,Director=@Director,Billing=@Billing,YearOnShow=@YearOnShow,Gut=@Gut,PosterFile=@PosterFile,zt_dy=@ztdy,zt_dy1=@ztdy1,zt_url=@zturl,zt_url1=@zturl1,hits=@Hits,CreatTime=@CreatTime,SortID=@SortID Where MovieID=@MovieID";
				// The result of ExecuteNonQuery is returned; zero would mean no movie had that
				// MovieID.
				int flag=Convert.ToInt32(DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText,parameters));				
				// Commit.
				trans.Commit();
				return flag;
			}
			catch(SqlException e)
			{
				trans.Rollback();
				throw(e);
			}
			finally
			{
				if(conn.State==ConnectionState.Open)
				{
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Delete movie.
		/// </summary>
		/// <param name="MovieID">Movie ID</param>
		/// <returns>Int value</returns>
		public int DelMovie(int MovieID)
		{
			SqlConnection conn=new SqlConnection(DBConfig.CnString);
			conn.Open();
			SqlTransaction trans=conn.BeginTransaction();

			try
			{
				// The movie row and all of its comment rows are deleted together, so no comments
				// are left pointing at a missing movie.
				string cmdText="Delete From NT_Movie Where MovieID="+MovieID;
				int flag=DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
				cmdText="Delete From NT_MovieComment Where MovieID="+MovieID;
				DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
				// Commit.
				trans.Commit();
				// Returns the result of the NT_Movie delete only.
				return flag;
			}
			catch(SqlException e)
			{
				trans.Rollback();
				throw(e);
			}
			finally
			{
				if(conn.State==ConnectionState.Open)
				{
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Add movie sort.
		/// </summary>
		/// <param name="Info">Movie sort info</param>
		/// <returns>Int value</returns>
		public int AddSortForMovie(MovieSortInfo Info)
		{
			// Adds one movie-to-category row; the ID and SortName columns used by category rows
			// are not set here.
			SqlParameter[] parameters=getMovieSortParameters(Info);
			string cmdText="Insert Into NT_MovieSort(MovieID,SortID,PostTime,PostIP,CreatorID) Values(@MovieID,@SortID,@PostTime,@PostIP,@CreatorID)";
			return Convert.ToInt32(DbHelper.ExecuteNonQuery(CommandType.Text,cmdText,parameters));
		}

		/// <summary>
		/// Gets the special movie sort by ID.
		/// </summary>
		/// <param name="movieid">Movie id.</param>
		/// <returns>Sort id.</returns>
		public DataTable getSortForMovie(int movieid)
		{
			// Reads the movie-to-category rows, giving one SortID per category the movie is in.
			string cmdText="Select SortID From NT_MovieSort Where MovieID="+movieid;
			return DbHelper.ExecuteTable(CommandType.Text,cmdText);
		}

		/// <summary>
		/// Get movie by sort.
		/// </summary>
		/// <param name="SortID">Sort ID</param>
		/// <returns>Movies information</returns>
		public DataTable getMovieForSort(int SortID)
		{
			// The reverse lookup of getSortForMovie: one MovieID per movie in the category.
			string cmdText="Select MovieID From NT_MovieSort Where SortID="+SortID;
			return DbHelper.ExecuteTable(CommandType.Text,cmdText);
		}

		/// <summary>
		/// Get movie poster.
		/// </summary>
		/// <param name="movieid">Movie ID</param>
		/// <returns>Movie ID all poster</returns>
		public DataTable getMoviePoster(int movieid)
		{
			// Returns every file name for the movie, whatever its isLock value.
			string cmdText="Select FileName From NT_MoviePoster Where MovieID="+movieid;
			return DbHelper.ExecuteTable(CommandType.Text,cmdText);
		}

		/// <summary>
		/// Set Poster Flie Path.
		/// </summary>
		/// <param name="MovieID">Movie id</param>
		/// <param name="PosterFile">Poster file path</param>
		/// <returns>Int value</returns>
		public int SetPosterFile(int MovieID,string PosterFile)
		{
			// The path is bound as NVarChar(255); the movie ID is an int in the text.
			SqlParameter par=new SqlParameter("@PosterFile",SqlDbType.NVarChar,255);
			par.Value=PosterFile;
			string cmdText="Update NT_Movie Set PosterFile=@PosterFile Where MovieID="+MovieID;
			return Convert.ToInt32(DbHelper.ExecuteNonQuery(CommandType.Text,cmdText,par));
		}

		/// <summary>
		/// Save comment.
		/// </summary>
		/// <param name="UserID">User Id</param>
		/// <param name="MovieID">Movie Id</param>
		/// <param name="Comment">Comment</param>
		/// <returns>Int value</returns>
		public int SaveComment(int UserID,int MovieID,string Comment)
		{
			// Saves the user's comment text for a movie. An existing comment row is updated;
			// otherwise a row is inserted with Score 0 and, on that first insert only, the comment
			// counter and the activity entry are added.
			SqlConnection conn = new SqlConnection(DBConfig.CnString);
			conn.Open();
			SqlTransaction trans = conn.BeginTransaction();
			
			try
			{
				SqlParameter par=new SqlParameter("@Comment",SqlDbType.NVarChar,255);
				par.Value=Comment;
				string cmdText="select ID from NT_MovieComment where UserID="+UserID+" and MovieID="+MovieID;
				// ExecuteScalar gives null when the user has no row for this movie.
				// Convert.ToInt32(null) is 0, which sends control to the insert branch.
				int Id=Convert.ToInt32(DbHelper.ExecuteScalar(trans,CommandType.Text,cmdText));
				SqlParameter ipPar=new SqlParameter("@PostIP",SqlDbType.VarChar,15);
				// The client IP is bound once and reused by whichever branch runs, as VarChar(15).
				ipPar.Value=Public.GetClientIP();
				// The existing row keeps its Score, so a rating or a 0/-1 flag survives when the
				// comment text is edited.
				if(Id>0)
				{
					// The post time comes from the server clock, formatted by DbHelper.DateText,
					// and is written into the SQL text as a quoted literal.
					cmdText="update NT_MovieComment set Comment=@Comment,PostTime='"+DbHelper.DateText(System.DateTime.Now)+"',PostIP=@PostIP where ID="+Id ;
					DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText,par,ipPar);				
				}
				else
				{
					// A new row gets Score 0, the same value UpdateWanna sets. The batch returns
					// the new comment ID through @@IDENTITY.
					cmdText="insert into NT_MovieComment(MovieID,UserID,Score,Comment,PostTime,PostIP) values ("+MovieID+","+UserID+",0,@Comment,'"+DbHelper.DateText(System.DateTime.Now)+"',@PostIP);Select @@IDENTITY";
					int ShareID=Convert.ToInt32(DbHelper.ExecuteScalar(trans,CommandType.Text,cmdText,par,ipPar));
					// The movie's comment counter is raised only when the user's first row is
					// created, so editing a comment does not count it twice.
					cmdText="update NT_Movie set comment=comment+1 where MovieID="+MovieID;
					DbHelper.ExecuteNonQuery(CommandType.Text,cmdText);
					JUser user=new JUser();
					// The activity entry is written only when CheckPrivacyInfo returns true for
					// the user's ActMovieComment setting; the check runs on the same transaction.
					if(user.CheckPrivacyInfo(trans,UserID,"ActMovieComment"))
					{
						// The new comment ID is passed twice, once as an int and once as text,
						// together with the fixed activity text.
						UserDyn(trans,0,0,"commentmovie",UserID,0,ShareID,"评论了电影",ShareID.ToString());
					}
				}
				// Commit.
				trans.Commit();
				// Returns 1 on both the update and the insert path; a failure surfaces as an
				// exception instead.
				return 1;
			}
			catch(SqlException e)
			{
				trans.Rollback();
				throw(e);
			}
			finally
			{
				if(conn.State==ConnectionState.Open)
				{
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Get score.
		/// </summary>
		/// <param name="UserID">User ID</param>
		/// <param name="MovieID">Movie ID</param>
		/// <returns>Int value</returns>
		public int getScore(int UserID,int MovieID)
		{
			// The row is counted first so that "no row" can be told apart from a stored Score of
			// 0.
			string cmdText="Select Count(ID) From NT_MovieComment Where MovieID="+MovieID+" And UserID="+UserID;
			int Id=Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text,cmdText));
			if(Id>0)
			{
				cmdText="Select Score From NT_MovieComment Where MovieID="+MovieID+" And UserID="+UserID;
				Id=Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text,cmdText));
			}
			else
				Id=-2;
			// Returns -2 when the user has no row. Otherwise it returns the stored Score: a rating
			// above 0, or 0, -1 or -3.
			return Id;
		}

		/// <summary>
		/// Get friend movie comment.
		/// </summary>
		/// <param name="UserID">User ID</param>
		/// <param name="MovieID">Movie ID</param>
		/// <returns>Comment</returns>
		public string getComment(int UserID,int MovieID)
		{
			// Stays null when the user has no row for the movie, so callers can tell "no row"
			// apart from a row whose text is empty.
			string Comment=null;
			string cmdText="Select Count(ID) From NT_MovieComment Where MovieID="+MovieID+" And UserID="+UserID;
			int Id=Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text,cmdText));
			// Same count-first pattern as getScore, which avoids reading from an empty result.
			if(Id>0)
			{
				cmdText="Select Comment From NT_MovieComment Where MovieID="+MovieID+" And UserID="+UserID;
				Comment=Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text,cmdText));
			}
			return Comment;
		}

		/// <summary>
		/// Save score.
		/// </summary>
		/// <param name="UserID">User ID</param>
		/// <param name="MovieID">Movie ID</param>
		/// <param name="Score">Movie Score</param>
		/// <returns>Int value</returns>
		public int SaveScore(int UserID,int MovieID,int Score)
		{
			// Id is 0 when no row exists, because the null scalar converts to 0.
			string cmdText="select ID from NT_MovieComment where UserID="+UserID+" and MovieID="+MovieID;
			int Id=Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text,cmdText));

			cmdText="Select score From NT_MovieComment Where MovieID="+MovieID+" And UserID="+UserID;
			// The previous score decides the Seen counter. With no row the null scalar also
			// converts to 0.
			int Flag=Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text,cmdText));
			// Seen grows only when the user moves from a non-rating (no row, 0, -1 or -3) to a
			// rating. Example: a 0 changed to 4 adds 1, while a 3 changed to 5 adds nothing.
			if(Flag<=0)
			{
				cmdText="update NT_Movie set Seen=Seen+1 where MovieID="+MovieID;
				DbHelper.ExecuteNonQuery(CommandType.Text,cmdText);
			}

			// An existing row keeps its comment text and has only its Score replaced.
			if(Id>0)
			{
				cmdText="update NT_MovieComment set Score="+Score+" where ID="+Id;
				DbHelper.ExecuteNonQuery(CommandType.Text,cmdText);
			}
			else
			{
				SqlParameter ipPar=new SqlParameter("@PostIP",SqlDbType.VarChar,15);
				ipPar.Value=Public.GetClientIP();
				// A new row gets an empty comment and the given Score. Unlike SaveComment, no
				// comment counter or activity entry is written here.
				cmdText="insert into NT_MovieComment(MovieID,UserID,Score,Comment,PostTime,PostIP) values ("+MovieID+","+UserID+","+Score+",'','"+DbHelper.DateText(System.DateTime.Now)+"',@PostIP)";
				DbHelper.ExecuteNonQuery(CommandType.Text,cmdText,ipPar);
			}
			
			// Recomputes the movie's average after the new score is stored. None of these steps
			// share a transaction.
			UpdateScore(MovieID);	
			// Always 1; failures surface as exceptions from DbHelper.
			return 1;
		}
		
		/// <summary>
		/// Update movie score.
		/// </summary>
		/// <param name="MovieID">Movie Id</param>
		protected void UpdateScore(int MovieID)
		{
			// Only ratings above 0 count, so the 0, -1 and -3 flags never pull the average down.
			string cmdText="select Score from NT_MovieComment where Score>0 And MovieID="+MovieID;
			IDataReader dr= DbHelper.ExecuteReader(CommandType.Text,cmdText);
			int SumScore=0;
			int Num=0;
			// Sums in C# over the reader: scores 5, 4 and 4 give SumScore=13 and Num=3.
			while(dr.Read())
			{
				SumScore+=Convert.ToInt32(dr["Score"]);
				Num+=1;
			}
			dr.Close();
			// Integer division truncates, so 13/3 stores 4. SumScore is 0 only when Num is 0,
			// since every score is positive; the guard skips the division and stores 0.
			if(SumScore!=0)SumScore=SumScore/Num;
			// The movie's Score column is overwritten with the new average, or with 0 when it has
			// no ratings.
			cmdText="update NT_Movie set Score="+SumScore+" where MovieID="+MovieID;
			DbHelper.ExecuteNonQuery(CommandType.Text,cmdText);
		}

		/// <summary>
		/// Update Movie seen
		/// </summary>
		/// <param name="trans">Trans</param>
		/// <param name="MovieID">Movie ID</param>
		/// <param name="UserID">User ID</param>
		protected void UpdateSeen(SqlTransaction trans,int MovieID,int UserID)
		{
			// Runs on the caller's transaction, so it reads the score before the caller overwrites
			// it.
			string cmdText="Select score From NT_MovieComment Where MovieID="+MovieID+" And UserID="+UserID;
			int Flag=Convert.ToInt32(DbHelper.ExecuteScalar(trans,CommandType.Text,cmdText));
			// Seen is lowered only when the old value was a rating of 1 or more, undoing the
			// increment SaveScore made when that rating was first given.
			if(Flag>=1)
			{
				cmdText="update NT_Movie set Seen=Seen-1 where MovieID="+MovieID;
				DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
			}
		}

		/// <summary>
		/// Update Movie wanna
		/// </summary>
		/// <param name="MovieID">Movie ID</param>
		/// <param name="UserID">User ID</param>
		/// <param name="tag">Bool</param>
		/// <returns>Int value</returns>
		public int UpdateWanna(int MovieID,int UserID,bool tag)
		{
			// Sets or clears the user's "wanna" flag, stored as Score 0, and keeps NT_Movie.Wanna
			// and Seen in step, all in one transaction.
			SqlConnection conn = new SqlConnection(DBConfig.CnString);
			conn.Open();
			SqlTransaction trans = conn.BeginTransaction();
			try
			{
				// The count taken here is also the return value, so callers learn whether a row
				// already existed before the change.
				string cmdText="Select Count(ID) From NT_MovieComment Where MovieID="+MovieID+" And UserID="+UserID;
				int Flag=Convert.ToInt32(DbHelper.ExecuteScalar(trans,CommandType.Text,cmdText));
				// tag=true sets the flag; tag=false clears it to -3.
				if(tag)
				{
					// UpdateSeen must run before the Score change below, because it reads the old
					// score to decide whether to lower Seen.
					if(Flag>0)
					{
						//Decline seen number.
						UpdateSeen(trans,MovieID,UserID);

						// Overwrites whatever state the row had, whether a rating or -1, with 0.
						cmdText="Update NT_MovieComment Set Score=0 Where MovieID="+MovieID+" And UserID="+UserID;
						DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
					}
					else
					{
						SqlParameter ipPar=new SqlParameter("@PostIP",SqlDbType.VarChar,15);
						ipPar.Value=Public.GetClientIP();
						// A new row is inserted with Score 0, a post time and the client IP, and
						// no comment text.
						cmdText="Insert Into NT_MovieComment(MovieID,UserID,Score,PostTime,PostIP) Values("+MovieID+","+UserID+",0,'"+DbHelper.DateText(System.DateTime.Now)+"',@PostIP)";
						DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText,ipPar);
					}
					// Wanna is raised on both paths when the flag is set.
					cmdText="update NT_Movie set Wanna=Wanna+1 where MovieID="+MovieID;
					DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
				}
				else
				{
					//Decline seen number.
					UpdateSeen(trans,MovieID,UserID);

					// Clearing writes -3, a value no other branch writes, and the Seen correction
					// above runs first for the same reason as on the set path.
					cmdText="Update NT_MovieComment Set Score=-3 Where MovieID="+MovieID+" And UserID="+UserID;
					DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);

					// Wanna is lowered once for each clear.
					cmdText="update NT_Movie set Wanna=Wanna-1 where MovieID="+MovieID;
					DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
				}
				// Commit.
				trans.Commit();
				// Runs after the commit on DbHelper's own connection, so the average is computed
				// from the committed scores rather than while this transaction still holds its
				// changes.
				UpdateScore(MovieID);
				// 0 means the row was created by this call; a positive value means it already
				// existed.
				return Flag;
			}
			catch(SqlException e)
			{
				trans.Rollback();
				throw(e);
			}
			finally
			{
				if(conn.State==ConnectionState.Open)
				{
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Update movie wonna.
		/// </summary>
		/// <param name="MovieID">Movie ID</param>
		/// <param name="UserID">User ID</param>
		/// <param name="tag">Bool</param>
		/// <returns>Int value</returns>
		public int UpdateWonna(int MovieID,int UserID,bool tag)
		{
			// Mirrors UpdateWanna, but the flag is stored as Score -1 and the counter changed is
			// NT_Movie.Wonna.
			SqlConnection conn = new SqlConnection(DBConfig.CnString);
			conn.Open();
			SqlTransaction trans = conn.BeginTransaction();
			try
			{
				string cmdText="Select Count(ID) From NT_MovieComment Where MovieID="+MovieID+" And UserID="+UserID;
				int Flag=Convert.ToInt32(DbHelper.ExecuteScalar(trans,CommandType.Text,cmdText));
				if(tag)
				{
					if(Flag>0)
					{
						//Decline seen number.
						UpdateSeen(trans,MovieID,UserID);

						// UpdateSeen has already read the old score, so a previous rating lowers
						// Seen before it is replaced by -1.
						cmdText="Update NT_MovieComment Set Score=-1 Where MovieID="+MovieID+" And UserID="+UserID;
						DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
					}
					else
					{
						SqlParameter ipPar=new SqlParameter("@PostIP",SqlDbType.VarChar,15);
						ipPar.Value=Public.GetClientIP();
						// The new row is created directly with Score -1.
						cmdText="Insert Into NT_MovieComment(MovieID,UserID,Score,PostTime,PostIP) Values("+MovieID+","+UserID+",-1,'"+DbHelper.DateText(System.DateTime.Now)+"',@PostIP)";
						DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText,ipPar);
					}
					// Wonna is raised whether the row was updated or inserted.
					cmdText="update NT_Movie set Wonna=Wonna+1 where MovieID="+MovieID;
					DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
				}
				else
				{
					//Decline seen number.
					UpdateSeen(trans,MovieID,UserID);

					// Clearing uses the same -3 value as UpdateWanna, so after a clear the row no
					// longer says which flag it had.
					cmdText="Update NT_MovieComment Set Score=-3 Where MovieID="+MovieID+" And UserID="+UserID;
					DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
	
					cmdText="update NT_Movie set Wonna=Wonna-1 where MovieID="+MovieID;
					DbHelper.ExecuteNonQuery(trans,CommandType.Text,cmdText);
				}
				// Commit.
				trans.Commit();
				UpdateScore(MovieID);
				// As in UpdateWanna, the pre-change row count is returned.
				return Flag;
			}
			catch(SqlException e)
			{
				trans.Rollback();
				throw(e);
			}
			finally
			{
				if(conn.State==ConnectionState.Open)
				{
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Add movie data poster.
		/// </summary>
		/// <param name="Info">Movie poster info</param>
		/// <returns>Int value</returns>
		public int AddMoviePoster(MoviePosterInfo Info)
		{
			// The builder also creates @ID, which this insert does not use; the identity column
			// fills ID.
			SqlParameter[] parameters=getMoviePosterParameters(Info);
			// IsLock comes from Info, so a poster can be stored already locked.
			string cmdText="Insert Into NT_MoviePoster([MovieID],[UserID],[PostTime],[PostIP],[FileName],isLock) Values(@MovieID,@UserID,@PostTime,@PostIP,@FileName,@IsLock)";
			return Convert.ToInt32(DbHelper.ExecuteNonQuery(CommandType.Text,cmdText,parameters));
		}

		/// <summary>
		/// Get movies info
		/// </summary>
		/// <param name="MovieID">Movie ID</param>
		/// <returns>Movies info</returns>
		public MovieInfo GetMovieInfo(int MovieID)
		{
			// MovieID is set before the query, so even when no row is found the returned object
			// carries the requested ID and default values.
			MovieInfo Info=new MovieInfo();
			Info.MovieID=MovieID;
			// MoviePic is a correlated count of the movie's posters with islock=0, returned
			// alongside every NT_Movie column.
			string cmdText="select *,(select count(id) from NT_movieposter where NT_movieposter.MovieID=NT_Movie.MovieID and islock=0) as MoviePic from NT_Movie where MovieID="+MovieID;
			IDataReader dr=DbHelper.ExecuteReader(CommandType.Text,cmdText);
			// Only the first row is read; MovieID selects at most one movie.
			if(dr.Read())
			{
				Info.Title=Convert.ToString(dr["Title"]);
				Info.Director=Convert.ToString(dr["Director"]);
				Info.Billing=Convert.ToString(dr["Billing"]);
				if(dr["YearOnShow"]!=null)Info.YearOnShow=Convert.ToInt32(dr["YearOnShow"]);
				Info.Gut=Convert.ToString(dr["Gut"]);
				if(dr["Comments"]!=null)Info.Comments=Convert.ToInt32(dr["Comments"]);
				if(dr["Seen"]!=null)Info.Seen=Convert.ToInt32(dr["Seen"]);
				if(dr["Wanna"]!=null)Info.Wanna=Convert.ToInt32(dr["Wanna"]);
				if(dr["Wonna"]!=null)Info.Wonna=Convert.ToInt32(dr["Wonna"]);
				if(dr["Score"]!=null)Info.Score=Convert.ToInt32(dr["Score"]);
				Info.PosterFile=Convert.ToString(dr["PosterFile"]);
				if(dr["comment"]!=null)Info.comment=Convert.ToInt32(dr["comment"]);
				Info.zt_dy=Convert.ToString(dr["zt_dy"]);
				Info.zt_dy1=Convert.ToString(dr["zt_dy1"]);
				Info.zt_url=Convert.ToString(dr["zt_url"]);
				Info.zt_url1=Convert.ToString(dr["zt_url1"]);
				if(dr["SortID"]!=null)Info.SortID=Convert.ToInt32(dr["SortID"]);
				if(dr["hits"]!=null)Info.hits=Convert.ToInt32(dr["hits"]);
				if(dr["UserID"]!=null)Info.UserID=Convert.ToInt32(dr["UserID"]);
				if(dr["CreatTime"]!=null)Info.CreatTime=Convert.ToDateTime(dr["CreatTime"]);
				if(dr["MoviePic"]!=null)Info.MoviePic=Convert.ToInt32(dr["MoviePic"]);
			}
			dr.Close();
			return Info;
		}

		/// <summary>
		/// Lock movie poster.
		/// </summary>
		/// <param name="id">Poster ID</param>
		/// <param name="islock">Bool is lock</param>
		/// <returns>Int value</returns>
		public int LockMovie(int id,int islock)
		{
			// The flag is written as given, so any int value is stored; GetMovieInfo and
			// FriendMovieComm treat only 0 as unlocked.
			string cmdText="update NT_MoviePoster set islock="+islock+" where ID="+id;
			return DbHelper.ExecuteNonQuery(CommandType.Text,cmdText);
		}

		/// <summary>
		/// Get movies info
		/// </summary>
		/// <param name="ID">Movies ID</param>
		/// <returns>Movies info</returns>
		public MoviePosterInfo getMoviePosterInfo(int ID)
		{
			// ID is preset, so a missing row still returns an object with the requested ID and
			// default fields.
			MoviePosterInfo Info=new MoviePosterInfo();
			Info.ID=ID;
			string cmdText="select ID,MovieID,UserID,PostTime,PostIP,FileName,isLock from NT_MoviePoster where ID="+ID;
			IDataReader dr=DbHelper.ExecuteReader(CommandType.Text,cmdText);
			// MovieID and UserID are converted without a DBNull check; the other four columns are
			// checked first because they may be NULL.
			if(dr.Read())
			{
				Info.MovieID		=Convert.ToInt32(dr["MovieID"]);
				Info.UserID			=Convert.ToInt32(dr["UserID"]);
				if(dr["PostTime"]!=DBNull.Value)Info.PostTime		=Convert.ToDateTime(dr["PostTime"]);
				if(dr["PostIP"]!=DBNull.Value)Info.PostIP			=Convert.ToString(dr["PostIP"]);
				if(dr["FileName"]!=DBNull.Value)Info.FileName		=Convert.ToString(dr["FileName"]);
				if(dr["isLock"]!=DBNull.Value)Info.IsLock			=Convert.ToInt32(dr["isLock"]);
			}
			dr.Close();
			return Info;
		}

		/// <summary>
		/// Delete movie poster.
		/// </summary>
		/// <param name="ID">Movie poster ID</param>
		/// <returns>Int value</returns>
		public int DelMoviePoster(int ID)
		{
			// Removes only the database row; any file named by FileName is not touched here.
			string cmdText="Delete From NT_MoviePoster Where ID="+ID;
			return Convert.ToInt32(DbHelper.ExecuteNonQuery(CommandType.Text,cmdText));
		}

		/// <summary>
		/// Get Movie Sort Name.
		/// </summary>
		/// <param name="SortID">Sort ID</param>
		/// <returns>Sort name</returns>
		public string GetMovieSortName(int SortID)
		{
			// SortID 0 returns a fixed label without querying the database, which covers movies
			// that have no category.
			if(SortID==0)
			{
				return "未分类";
			}
			else
			{
				// This constructor infers the SQL type from the int value.
				SqlParameter par=new SqlParameter("@SortID",SortID);
				return Convert.ToString(DbHelper.ExecuteScalar(CommandType.StoredProcedure,"SollaDor_GetMovieSortName",par));
			}
		}

		/// <summary>
		/// Get movie comment uesr.
		/// </summary>
		/// <param name="MovieID">Movie ID</param>
		/// <returns>User info</returns>
		public DataTable GetMovieUserList(int MovieID)
		{
			// SQL client parameter.
			SqlParameter par=new SqlParameter("@MovieID",MovieID);
			// Return comment user.
			return DbHelper.ExecuteTable(CommandType.StoredProcedure,"SollaDor_GetMovieUserList",par);	
		}

		/// <summary>
		/// Get movie parameters.
		/// </summary>
		/// <param name="Info">Movie info</param>
		/// <returns>SQL parameter</returns>
		private SqlParameter[] getMovieParameters(MovieInfo Info)
		{
			// One array serves both AddMovie and EditMovie. SqlClient binds by name, so each
			// statement uses only the parameters its text refers to.
			SqlParameter[] parameters=new SqlParameter[20];
			parameters[0]=new SqlParameter("@MovieID",SqlDbType.Int,4);
			parameters[0].Value=Info.MovieID;
			parameters[1]=new SqlParameter("@Title",SqlDbType.NVarChar,50);
			parameters[1].Value=Info.Title;
			parameters[2]=new SqlParameter("@Director",SqlDbType.NVarChar,255);
			parameters[2].Value=Info.Director;
			parameters[3]=new SqlParameter("@Billing",SqlDbType.NVarChar,255);
			parameters[3].Value=Info.Billing;
			parameters[4]=new SqlParameter("@YearOnShow",SqlDbType.Int,4);
			parameters[4].Value=Info.YearOnShow;
			parameters[5]=new SqlParameter("@Gut",SqlDbType.NVarChar,4000);
			parameters[5].Value=Info.Gut;
			parameters[6]=new SqlParameter("@Comments",SqlDbType.Int,4);
			parameters[6].Value=Info.Comments;
			parameters[7]=new SqlParameter("@Seen",SqlDbType.Int,4);
			parameters[7].Value	=Info.Seen;
			parameters[8]=new SqlParameter("@Wanna",SqlDbType.Int,4);
			parameters[8].Value=Info.Wanna;
			parameters[9]=new SqlParameter("@Wonna",SqlDbType.Int,4);
			parameters[9].Value=Info.Wonna;
			parameters[10]=new SqlParameter("@Score",SqlDbType.Int,4);
			parameters[10].Value=Info.Score;
			// PosterFile is limited to 50 characters here, while SetPosterFile binds it as 255.
			parameters[11]=new SqlParameter("@PosterFile",SqlDbType.NVarChar,50);
			parameters[11].Value=Info.PosterFile;
			parameters[12]=new SqlParameter("@ztdy",SqlDbType.NVarChar,50);
			parameters[12].Value=Info.zt_dy;
			parameters[13]=new SqlParameter("@ztdy1",SqlDbType.NVarChar,50);
			parameters[13].Value=Info.zt_dy1;
			// Both URL fields are sent as NText with no size limit, unlike the NVarChar fields
			// above.
			parameters[14]=new SqlParameter("@zturl",SqlDbType.NText);
			parameters[14].Value=Info.zt_url;
			parameters[15]=new SqlParameter("@zturl1",SqlDbType.NText);
			parameters[15].Value=Info.zt_url1;
			parameters[16]=new SqlParameter("@Hits",SqlDbType.Int);
			parameters[16].Value=Info.hits;
			parameters[17]=new SqlParameter("@UserID",SqlDbType.Int);
			parameters[17].Value=Info.UserID;
			// CreatTime comes from Info, so the caller chooses the timestamp on both insert and
			// edit.
			parameters[18]=new SqlParameter("@CreatTime",SqlDbType.DateTime,8);
			parameters[18].Value=Info.CreatTime;
			parameters[19]=new SqlParameter("@SortID",SqlDbType.Int);
			parameters[19].Value=Info.SortID;
			return parameters;
		}

		/// <summary>
		/// Get movie poster parameters.
		/// </summary>
		/// <param name="Info">Movie poster info</param>
		/// <returns>SQL client parameters</returns>
		private SqlParameter[] getMoviePosterParameters(MoviePosterInfo Info)
		{
			// The names match the @ placeholders in AddMoviePoster.
			SqlParameter[] parameters=new SqlParameter[7];
			parameters[0]					= new SqlParameter("@ID", SqlDbType.Int,4);
			parameters[0].Value				= Info.ID;
			parameters[1]					= new SqlParameter("@MovieID", SqlDbType.Int,4);
			parameters[1].Value				= Info.MovieID;
			parameters[2]					= new SqlParameter("@UserID", SqlDbType.Int,4);
			parameters[2].Value				= Info.UserID;
			parameters[3]					= new SqlParameter("@PostTime", SqlDbType.DateTime,8);
			parameters[3].Value				= Info.PostTime; 
			parameters[4]					= new SqlParameter("@PostIP", SqlDbType.VarChar,15);
			parameters[4].Value				= Info.PostIP;
			parameters[5]					= new SqlParameter("@FileName", SqlDbType.NVarChar,255);
			parameters[5].Value				= Info.FileName;
			// IsLock is sent as a 1-byte TinyInt.
			parameters[6]					= new SqlParameter("@IsLock", SqlDbType.TinyInt,1);
			parameters[6].Value				= Info.IsLock;
			return parameters;
		}

		/// <summary>
		/// Insert movie URL.
		/// </summary>
		/// <param name="MovieID">Movie ID</param>
		/// <param name="UserID">User ID</param>
		/// <param name="MovieName">Movie name</param>
		/// <param name="MovieURL">Movie URL</param>
		/// <param name="isLock">Islock</param>
		/// <returns>Int value</returns>
		public int InsertMovieURL(int MovieID,int UserID,string MovieName,string MovieURL,int isLock)
		{
			// All six values go to the stored procedure; what is stored and returned is decided
			// there.
			SqlParameter[] parameters=new SqlParameter[6];
			parameters[0]					= new SqlParameter("@MovieID",SqlDbType.Int,4);
			parameters[0].Value				= MovieID;
			parameters[1]					= new SqlParameter("@UserID",SqlDbType.Int,4);
			parameters[1].Value				= UserID;
			parameters[2]					= new SqlParameter("@MovieName",SqlDbType.NVarChar,50);
			parameters[2].Value				= MovieName;
			parameters[3]					= new SqlParameter("@MovieURL",SqlDbType.NVarChar,300);
			parameters[3].Value				= MovieURL;
			parameters[4]					= new SqlParameter("@isLock",SqlDbType.TinyInt,1);
			parameters[4].Value				= isLock;
			parameters[5]					= new SqlParameter("@CreatTime",SqlDbType.DateTime,8);
			// The creation time is taken from the server clock at the call rather than from the
			// caller.
			parameters[5].Value				= System.DateTime.Now;				
			return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure,"SollaDor_InsertMovieURL",parameters);
		}

		/// <summary>
		/// Get movie sort parameters.
		/// </summary>
		/// <param name="Info">Movie sort info</param>
		/// <returns>SQL client parameter</returns>
		private SqlParameter[] getMovieSortParameters(MovieSortInfo Info)
		{
			// The five values fill every column written by AddSortForMovie's insert.
			SqlParameter[] parameters=new SqlParameter[5];
			parameters[0]					= new SqlParameter("@MovieID", SqlDbType.Int,4);
			parameters[0].Value				= Info.MovieID;
			parameters[1]					= new SqlParameter("@SortID", SqlDbType.Int,4);
			parameters[1].Value				= Info.SortID;
			parameters[2]					= new SqlParameter("@PostTime", SqlDbType.DateTime,8);
			parameters[2].Value				= Info.PostTime; 
			parameters[3]					= new SqlParameter("@PostIP", SqlDbType.VarChar,15);
			parameters[3].Value				= Info.PostIP;
			parameters[4]					= new SqlParameter("@CreatorID",SqlDbType.Int,4);
			parameters[4].Value				= Info.CreatorID;
			return parameters;
		}
	}
}
