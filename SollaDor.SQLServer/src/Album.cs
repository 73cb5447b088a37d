/*
 * Reads and writes photo albums in SQL Server tables through the DbHelper wrapper, turning rows
 * into AlbumInfo objects. Creating and deleting an album each open their own connection and
 * transaction, so the album row and its dependent rows change together or not at all. Dependent
 * rows are activity feed entries, notices, photo comments, lassos and photos. Reads make separate
 * helper calls without a transaction and build AlbumInfo from either a data reader or a paged
 * DataTable. Add and Edit share getParameters, which turns an AlbumInfo into typed parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Common;
using SollaDor.Profile;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Config;
namespace SollaDor.SQLServer
{
    public class Album : DbBase, IAlbum
    {
        public int Add(AlbumInfo Info)
        {
            SqlConnection Conn = new SqlConnection(DBConfig.CnString);
            Conn.Open();
            SqlTransaction Trans = Conn.BeginTransaction();
            try
            {
                SqlParameter[] parameters = getParameters(Info);
                string SqlString = "Insert Into [NT_Album]([UserID],[Title],[Description],[ImagesCount],[CreateTime],[Privacy],[GroupID]) Values(@UserID,@Title,@Description,@ImagesCount,@CreateTime,@Privacy,@GroupID);Select @@IDENTITY";
                // @@IDENTITY comes back as a numeric value, so Convert.ToInt32 turns it into the
                // int album key that is returned and used for the feed entry.
                int AlbumID = Convert.ToInt32(DbHelper.ExecuteScalar(Trans, CommandType.Text, SqlString, parameters));
                // 动态信息
                JUser juser = new JUser();
                // The feed entry is written only when CheckPrivacyInfo, run inside the same
                // transaction, returns true for this user and key. The album key is passed both as
                // an int and as a string.
                if (juser.CheckPrivacyInfo(Trans, Info.UserID, "ActPicComment")) { UserDyn(Trans, 0, 0, "creatlbum", Info.UserID, 0, AlbumID, "创建相册", AlbumID + ""); };
                Trans.Commit();
                User user = new User();
                // This points update runs after Commit and takes no transaction argument, so it is
                // not part of the insert's transaction.
                user.updateinte(Info.UserID, 5, 0, 0, "创建相册");
                return AlbumID;
            }
            catch (SqlException ex)
            {
                Trans.Rollback();
                throw ex;
            }
            finally
            {
                // Closing here covers every path, including the one where an exception is rethrown
                // after rollback.
                if (Conn.State == ConnectionState.Open)
                    Conn.Close();
            }
        }

        /// <summary>
        /// Updates only title, description and privacy. The UserID condition means only the owner's
        /// row changes, so the returned affected-row count is 0 when the album is missing or
        /// belongs to another user.
        /// </summary>
        public int Edit(AlbumInfo Info)
        {
            SqlParameter[] parameters = getParameters(Info);
            string SqlString = "Update [NT_Album] Set [Title]=@Title,[Description]=@Description,[Privacy]=@Privacy Where [AlbumID]=@AlbumID and [UserID]=@UserID";
            return DbHelper.ExecuteNonQuery(CommandType.Text, SqlString, parameters);
        }
        /// <summary>
        /// Deletes an album and everything hanging off it without an ownership check, returning 1
        /// once all deletes commit. Statements that find photos through a subquery on NT_Photo must
        /// run before NT_Photo itself is emptied. Otherwise they would match nothing and leave
        /// notices, comments and lassos behind.
        /// </summary>
        public int Del(int AlbumID)
        {
            SqlConnection Conn = new SqlConnection(DBConfig.CnString);
            Conn.Open();
            SqlTransaction Trans = Conn.BeginTransaction();
            try
            {
                // Removes every feed entry whose cID equals the album key, of any type and for any
                // user.
                string SqlString = "delete from NT_Dyn where cID=" + AlbumID;
                DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);

                // Only notices of the PicComment type that point at a photo in this album are
                // removed.
                SqlString = "Delete From [NT_Notice] Where [MsgType]=" + (int)EnumNotifyType.PicComment + " And [Correspond] In(Select [PhotoID] From [NT_Photo] Where [AlbumID]=" + AlbumID + ")";
                DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);

                SqlString = "Delete From [NT_Album] Where [AlbumID]=" + AlbumID;
                DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);

                SqlString = "Delete From [NT_PhotoComment] Where [PhotoID] In(" + "Select [PhotoID] From [NT_Photo] Where [AlbumID]=" + AlbumID + ")";
                DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);

                SqlString = "Delete From [NT_PhotoLasso] Where [PhotoID] In(" + "Select [PhotoID] From [NT_Photo] Where [AlbumID]=" + AlbumID + ")";
                DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);

                SqlString = "Delete From [NT_Photo] Where [AlbumID]=" + AlbumID;
                DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);
               
                // Nothing is committed until all six deletes succeed, and a SqlException in any of
                // them rolls back the earlier ones.
                Trans.Commit();
                return 1;
            }
            catch (SqlException ex)
            {
                Trans.Rollback();
                throw ex;
            }
            finally
            {
                if (Conn.State == ConnectionState.Open)
                    Conn.Close();
            }
        }
        /// <summary>
        /// Owner-checked delete that returns -1 without starting a transaction when the album is
        /// not the user's. Otherwise it returns the total number of rows deleted across all tables.
        /// For example, an album with 3 photos, 2 comments and no feed entries, notices or lassos
        /// gives 0+0+1+2+0+3 = 6.
        /// </summary>
        public int Del(int AlbumID, int UserID)
        {
            SqlConnection Conn = new SqlConnection(DBConfig.CnString);
            Conn.Open();
            // Check runs on the plain connection before BeginTransaction. The early return closes
            // the connection itself because the try/finally has not been entered yet.
            if (!Check(Conn, UserID, AlbumID))
            { Conn.Close(); return -1; }
            SqlTransaction Trans = Conn.BeginTransaction();
            try
            {

                string SqlString = "select Title from NT_Album where AlbumID=" + AlbumID;
                string atitle = Convert.ToString(DbHelper.ExecuteScalar(Trans, CommandType.Text, SqlString, null));

                // Unlike the unchecked Del, only this user's feed entries of the dellbum type are
                // removed.
                SqlString = "delete from NT_Dyn where cID=" + AlbumID + " and UserID=" + UserID + " and dynType='dellbum'";
                int num = DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);

                SqlString = "Delete From [NT_Notice] where [MsgType]=" + (int)EnumNotifyType.PicComment + " And [Correspond] In(Select [PhotoID] From [NT_Photo] Where [AlbumID]=" + AlbumID + ")";
                num += DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);

                SqlString = "Delete From [NT_Album] Where [AlbumID]=" + AlbumID;
                num += DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);
                User user = new User();
                // The points update is issued in the middle of the delete sequence and is not
                // given the transaction.
                user.updateinte(UserID, 5, 0, 1, "删除相册");
                SqlString = "Delete From [NT_PhotoComment] Where [PhotoID] In(" + "Select [PhotoID] From [NT_Photo] Where [AlbumID]=" + AlbumID + ")";
                num += DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);

                SqlString = "Delete From [NT_PhotoLasso] Where [PhotoID] In(" + "Select [PhotoID] From [NT_Photo] Where [AlbumID]=" + AlbumID + ")";
                num += DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);

                SqlString = "Delete From [NT_Photo] Where [AlbumID]=" + AlbumID;
                num += DbHelper.ExecuteNonQuery(Trans, CommandType.Text, SqlString, null);
                
                Trans.Commit();
                return num;
            }
            catch (SqlException ex)
            {
                Trans.Rollback();
                throw ex;
            }
            finally
            {
                if (Conn.State == ConnectionState.Open)
                    Conn.Close();
            }
        }
        /// <summary>
        /// Returns the stored ImagesCount column rather than counting NT_Photo rows, so it is only
        /// as accurate as whatever keeps that column up to date.
        /// </summary>
        public int Count(int AlbumID)
        {
            string SqlString = "Select [ImagesCount] From [NT_Album] Where [AlbumID]=" + AlbumID;
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, SqlString, null));
        }
        /// <summary>
        /// Ownership test on an already open connection, true when at least one album row matches
        /// both the user and the album key.
        /// </summary>
        private bool Check(SqlConnection Conn, int UserID, int AlbumID)
        {
            bool Reval = false;
            string SqlString = "Select Count([AlbumID]) From [NT_Album] Where [UserID]="
                                + UserID + " And [AlbumID]=" + AlbumID;
            int count = Convert.ToInt32(DbHelper.ExecuteScalar(Conn, CommandType.Text, SqlString, null));
            if (count > 0) Reval = true;
            return Reval;
        }
        /// <summary>
        /// Joins the FilePath of every photo in the album with commas, for example "a.jpg,b.jpg".
        /// An album with no photos gives an empty string.
        /// </summary>
        public string A_s_PPath(int AlubmID)
        {
            string path = "";
            string SqlString = "Select [FilePath] From [NT_Photo] Where [AlbumID]=" + AlubmID;
            IDataReader Reader = DbHelper.ExecuteReader(CommandType.Text, SqlString, null);
            while (Reader.Read())
            {
                path = path + Reader["FilePath"].ToString()+",";
            }
            Reader.Close();
            // Strips the comma the loop leaves after the last path.
            if (path != "") { path = path.TrimEnd(',');}
            return path;
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="AlbumID"></param>
        /// <returns></returns>
        public AlbumInfo Info(int AlbumID)
        {
            // If no row matches, this object is returned unfilled, carrying whatever defaults
            // AlbumInfo gives it.
            AlbumInfo Info = new AlbumInfo();
            string SqlString = "Select [AlbumID],[UserID],[Title],[Description],[ImagesCount],[CreateTime],[Privacy],[GroupID] From [NT_Album] Where [AlbumID]=" + AlbumID;
            IDataReader Reader = DbHelper.ExecuteReader(CommandType.Text, SqlString, null);
            if (Reader.Read())
            {
                Info.AlbumID = Convert.ToInt32(Reader["AlbumID"].ToString());
                Info.UserID = Convert.ToInt32(Reader["UserID"].ToString());
                // Title and Description keep their defaults when the column is NULL.
                if (Reader["Title"] != DBNull.Value) Info.Title = Reader["Title"].ToString();
                if (Reader["Description"] != DBNull.Value) Info.Description = Reader["Description"].ToString();
                Info.ImagesCount = Convert.ToInt32(Reader["ImagesCount"].ToString());
                Info.CreateTime = Convert.ToDateTime(Reader["CreateTime"].ToString());
                Info.Privacy = (EnumPrivacy)Convert.ToInt32(Reader["Privacy"].ToString());
                // A NULL GroupID turns into an empty string, which Convert.ToInt32 rejects with an
                // exception. The empty catch keeps GroupID at its default in that case.
                try
                {
                    Info.GroupID = Convert.ToInt32(Reader["GroupID"].ToString());
                }
                catch { }
            }
            Reader.Close();
            return Info;
        }
        /// <summary>
        /// Returns all albums of one user, newest first by AlbumID, using the same column mapping
        /// as Info.
        /// </summary>
        public List<AlbumInfo> AlbumList(int UserID)
        {
            List<AlbumInfo> List = new List<AlbumInfo>();
            string SqlString = "Select [AlbumID],[UserID],[Title],[Description],[ImagesCount],[CreateTime],[Privacy],[GroupID] From [NT_Album] Where [UserID]=" + UserID + " order by AlbumID desc";
            IDataReader Reader = DbHelper.ExecuteReader(CommandType.Text, SqlString, null);
            while (Reader.Read())
            {
                AlbumInfo Info = new AlbumInfo();
                Info.AlbumID = Convert.ToInt32(Reader["AlbumID"].ToString());
                Info.UserID = Convert.ToInt32(Reader["UserID"].ToString());
                if (Reader["Title"] != DBNull.Value) Info.Title = Reader["Title"].ToString();
                if (Reader["Description"] != DBNull.Value) Info.Description = Reader["Description"].ToString();
                Info.ImagesCount = Convert.ToInt32(Reader["ImagesCount"].ToString());
                Info.CreateTime = Convert.ToDateTime(Reader["CreateTime"].ToString());
                Info.Privacy = (EnumPrivacy)Convert.ToInt32(Reader["Privacy"].ToString());
                try
                {
                    Info.GroupID = Convert.ToInt32(Reader["GroupID"].ToString());
                }
                catch { }

                List.Add(Info);
            }

            Reader.Close();
            return List;
        }

        /// <summary>
        /// Returns albums of every user listed as FriendID in the NT_Friend rows whose UserID is
        /// the given user, newest album first. Privacy is copied into each item but is not used to
        /// filter.
        /// </summary>
        public List<AlbumInfo> FriendAlbumList(int UserID)
        {
            List<AlbumInfo> List = new List<AlbumInfo>();
            string SqlString = "Select [AlbumID],[UserID],[Title],[Description],[ImagesCount],[CreateTime],[Privacy],[GroupID] From [NT_Album] Where [UserID] in (select FriendID from [NT_Friend] where UserID=" + UserID + ") order by AlbumID desc";
            IDataReader Reader = DbHelper.ExecuteReader(CommandType.Text, SqlString, null);
            while (Reader.Read())
            {
                AlbumInfo Info = new AlbumInfo();
                Info.AlbumID = Convert.ToInt32(Reader["AlbumID"].ToString());
                Info.UserID = Convert.ToInt32(Reader["UserID"].ToString());
                if (Reader["Title"] != DBNull.Value) Info.Title = Reader["Title"].ToString();
                if (Reader["Description"] != DBNull.Value) Info.Description = Reader["Description"].ToString();
                Info.ImagesCount = Convert.ToInt32(Reader["ImagesCount"].ToString());
                Info.CreateTime = Convert.ToDateTime(Reader["CreateTime"].ToString());
                Info.Privacy = (EnumPrivacy)Convert.ToInt32(Reader["Privacy"].ToString());
                try
                {
                    Info.GroupID = Convert.ToInt32(Reader["GroupID"].ToString());
                }
                catch { }

                List.Add(Info);
            }

            Reader.Close();
            return List;
        }

        /// <summary>
        /// The query is ordered by AlbumID descending, so the scalar is the user's highest album
        /// key. When the user has no albums and the scalar is null, Convert.ToInt32 gives 0.
        /// </summary>
        public int LastAlbumID(int UserID)
        {
            string SqlString = "Select [AlbumID]From [NT_Album] Where [UserID]=" + UserID + " order by AlbumID desc";
            object obj = DbHelper.ExecuteScalar(CommandType.Text, SqlString, null);
            return Convert.ToInt32(obj);
        }


        /// <summary>
        /// Returns the FilePath of a photo flagged IsCover=1 in the album, or an empty string when
        /// Convert.ToString receives a null scalar. The join of NT_Photo with itself repeats each
        /// cover row once per photo in the album, and only the first value is used.
        /// </summary>
        public string CoverPath(int AlbumID)
        {
            string SqlString = "Select a.[FilePath]  From [NT_Photo] a inner join [NT_Photo] b on b.AlbumID=a.AlbumID Where a.AlbumID=" + AlbumID + " and a.IsCover=1";
            object obj = DbHelper.ExecuteScalar(CommandType.Text, SqlString, null);
            return Convert.ToString(obj);
        }
        public List<AlbumInfo> GroupAlbumList(int GroupID)
        {
            List<AlbumInfo> List = new List<AlbumInfo>();
            string SqlString = "Select [AlbumID],[UserID],[Title],[Description],[ImagesCount],[CreateTime],[Privacy],[GroupID] From [NT_Album] Where [GroupID]=" + GroupID + " order by AlbumID desc";
            IDataReader Reader = DbHelper.ExecuteReader(CommandType.Text, SqlString, null);
            while (Reader.Read())
            {
                AlbumInfo Info = new AlbumInfo();
                Info.AlbumID = Convert.ToInt32(Reader["AlbumID"].ToString());
                Info.UserID = Convert.ToInt32(Reader["UserID"].ToString());
                if (Reader["Title"] != DBNull.Value) Info.Title = Reader["Title"].ToString();
                if (Reader["Description"] != DBNull.Value) Info.Description = Reader["Description"].ToString();
                Info.ImagesCount = Convert.ToInt32(Reader["ImagesCount"].ToString());
                Info.CreateTime = Convert.ToDateTime(Reader["CreateTime"].ToString());
                Info.Privacy = (EnumPrivacy)Convert.ToInt32(Reader["Privacy"].ToString());
                try
                {
                    Info.GroupID = Convert.ToInt32(Reader["GroupID"].ToString());
                }
                catch { }

                List.Add(Info);
            }

            Reader.Close();
            return List;
        }
        /// <summary>
        /// 打包数据
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        private SqlParameter[] getParameters(AlbumInfo Info)
        {
            // The parameter sizes follow the column limits: Title up to 50 characters and
            // Description up to 255.
            SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@AlbumID", SqlDbType.Int,4),
                new SqlParameter("@UserID", SqlDbType.Int,4),
                new SqlParameter("@Title", SqlDbType.NVarChar,50),
                new SqlParameter("@Description", SqlDbType.NVarChar,255),
                new SqlParameter("@ImagesCount", SqlDbType.Int,4),
                new SqlParameter("@CreateTime", SqlDbType.DateTime,8),
                new SqlParameter("@Privacy", SqlDbType.Int,4),
                new SqlParameter("@GroupID", SqlDbType.Int,4),
            };
            parameters[0].Value = Info.AlbumID;
            parameters[1].Value = Info.UserID;
            parameters[2].Value = Info.Title;
            parameters[3].Value = Info.Description;
            // A null Description is sent as an empty string, so the column receives "" rather than
            // no value.
            if (Info.Description == null)
            {
                parameters[3].Value = "";
            }
            parameters[4].Value = Info.ImagesCount;
            parameters[5].Value = Info.CreateTime;
            parameters[6].Value = (int)Info.Privacy;
            parameters[7].Value = Info.GroupID;
            return parameters;
        }
            //用户的相册,topnum条一页,page从1开始
        public List<AlbumInfo> getByUserID(int userID, int topnum, int page)
        {
            int rc, pc;
            // ExecutePage fetches one page of the user's albums ordered by AlbumID descending and
            // filters through a real @UserID parameter. The total row and page counts come back in
            // rc and pc.
            DataTable dt = DbHelper.ExecutePage("[AlbumID],[UserID],[Title],[Description],[ImagesCount],[CreateTime],[Privacy],[GroupID]", "[NT_Album] Where [UserID]=@UserID",
                "AlbumID", "order by AlbumID desc", page, topnum, out rc, out pc, new SqlParameter[] { new SqlParameter("@UserID", SqlDbType.Int) { Value = userID } });
            List<AlbumInfo> list = new List<AlbumInfo>();
            // Unlike the reader-based lists, a NULL Title or Description becomes an empty string
            // here because DBNull.ToString() returns "". GroupID is tested for DBNull instead of
            // relying on a caught exception.
            foreach (DataRow r in dt.Rows)
            {
                AlbumInfo Info = new AlbumInfo();
                Info.AlbumID = Convert.ToInt32(r["AlbumID"]);
                Info.UserID = Convert.ToInt32(r["UserID"]);
                Info.Title = r["Title"].ToString();
                Info.Description = r["Description"].ToString();
                Info.ImagesCount = Convert.ToInt32(r["ImagesCount"]);
                Info.CreateTime = Convert.ToDateTime(r["CreateTime"]);
                Info.Privacy = (EnumPrivacy)Convert.ToInt32(r["Privacy"]);
                if (r["GroupID"] != DBNull.Value) Info.GroupID = Convert.ToInt32(r["GroupID"]);
                list.Add(Info);
            }
            return list;
        }
    }
}
