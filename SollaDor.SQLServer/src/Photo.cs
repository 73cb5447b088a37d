/*
 * Stores and reads photo rows in SQL Server, both album photos (PhotoType 1) and head pictures
 * (PhotoType 0 in the queries, or any value other than 1 in Add). Writes that span several tables,
 * such as adding, deleting or setting a cover, open their own connection and transaction. They
 * commit on success, and on a SqlException they roll back and rethrow. Single-statement reads and
 * updates go straight through DbHelper. Add and both Del overloads keep NT_Album.ImagesCount in
 * step with the NT_Photo rows and clear the photo's rows in NT_Dyn, NT_Notice, NT_PhotoComment and
 * NT_PhotoLasso. The list methods map each returned row into a PhotoInfo, and the paged lists
 * build an optional where clause with matching SqlParameters that PhotoPage passes to
 * DbHelper.ExecutePage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Config;
using SollaDor.Model;
using SollaDor.Factory;
using SollaDor.Profile;
///<summary>
///照片相册
///</summary>
namespace SollaDor.SQLServer
{
    /// <summary>
    /// Keeps no fields, so every method depends only on its arguments and the database. Del creates
    /// a second Photo only to call Info on it.
    /// </summary>
    public class Photo : DbBase, IPhoto
    {
        //更新 修改 删除 添加		
        //添加照片
        public int Add(PhotoInfo Info)
        {
            // The insert, the album counter, the cover flag, the user's portrait and the dynamic
            // entry all share this one transaction, so they commit or roll back together.
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction SqlTran = cn.BeginTransaction();
            try
            {
                // The same 16-entry array is handed to every statement below, and each statement
                // uses only the names it needs, such as @AlbumID or @UploadUser. @PhotoID goes
                // unused in the insert because the database assigns the ID.
                SqlParameter[] parameters = getParameters(Info);
                // The trailing Select @@IDENTITY makes ExecuteScalar return the identity value
                // just inserted, which is the new PhotoID. Later statements in this method build
                // that value into their SQL.
                string sql =
                "Insert Into [NT_Photo]([AlbumID],[UploadUser],[Description],[Views],[FileSize],[State],[IsCover],[Comments],[PostTime],[PostIP],[IsLock],[PhotoType],[Width],[Height],[FilePath]) Values(@AlbumID,@UploadUser,@Description,@Views,@FileSize,@State,@IsCover,@Comments,@PostTime,@PostIP,@IsLock,@PhotoType,@Width,@Height,@FilePath);Select @@IDENTITY";
                int PhotoID = Convert.ToInt32(DbHelper.ExecuteScalar(SqlTran, CommandType.Text, sql, parameters));
                // The album counter is raised for every photo type, including head pictures, and
                // Del lowers it again.
                sql = "Update [NT_Album] set [ImagesCount]=[ImagesCount]+1 where [AlbumID]=@AlbumID";
                DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, parameters);
                // Only album photos (PhotoType 1) take part in the automatic cover rule.
                if (Info.PhotoType == 1)
                {
                    //如果是相册的第一张照片不用用户上传，则系统默认首张图片为该相册的封面
                    sql = "Select [ImagesCount] from [NT_Album] where  [AlbumID]=@AlbumID";
                    // The count is read after the increment and inside the same transaction, so a
                    // result of 1 means this is the album's first photo. For example, 0 before the
                    // insert becomes 1 and the cover is set; 4 becomes 5 and it is not.
                    int count = Convert.ToInt32(DbHelper.ExecuteScalar(SqlTran, CommandType.Text, sql, parameters));
                    if (count == 1)
                    {
                        // The new ID is written into the text, so no parameters are needed and
                        // null is passed.
                        sql = "Update  [NT_Photo] set iscover=1 where PhotoID=" + PhotoID;
                        DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql,null);
                    }
                }
                // go counts only rows changed by the portrait update in the head-picture branch.
                // For album photos it stays 0, so the return value is neither the new PhotoID nor
                // a success flag.
                int go = 0;
                // The privacy check runs on the open transaction, so it sees the same connection
                // state as the writes around it.
                JUser suser = new JUser();
                if (Info.PhotoType == 1)
                {
                    //更新动态
                    if (suser.CheckPrivacyInfo(SqlTran, Info.UploadUser, "ActPicComment"))
                    {
                        // A dynamic entry of type "updatealbum" is written only when the user's
                        // "ActPicComment" setting allows it. Del removes NT_Dyn rows of this type,
                        // and of "headpic", whose cid equals the photo ID.
                        UserDyn(SqlTran, 0, 0, "updatealbum", Info.UploadUser, 0, PhotoID, "上传了新照片", Info.AlbumID.ToString());
                    }
                }
                else
                {
                    //修改用户表
                    sql = "Update [NT_User] Set [Portrait]=" + PhotoID + " Where [UserID]=@UploadUser";
                    // Any PhotoType other than 1 makes the new photo the uploader's current
                    // portrait. @UploadUser comes from the shared parameter array.
                    go += DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, parameters);
                    //更新动态
                    if (suser.CheckPrivacyInfo(SqlTran, Info.UploadUser, "ActUpdateData"))
                    {
                        // Written only when the user's "ActUpdateData" setting allows it, and it
                        // carries the new PhotoID.
                        UserDyn(SqlTran, 0, 0, "headpic", Info.UploadUser, Info.UploadUser,PhotoID, "更新了头像", PhotoID.ToString());
                    }
                }
                // The commit comes before the points update, so the upload stays saved even if
                // that later call fails.
                SqlTran.Commit();
                if (Info.PhotoType == 1)
                {                
                    //增加用户积分
                    User user=new User();
                    // Runs outside the transaction on its own, and only for album photos.
                    // Head-picture uploads change no points here.
                    user.updateinte(Info.UploadUser, 2, 0, 0, "上传新照片");
                }                
                return go;
            }
            catch (SqlException e)
            {
                // Only SqlException triggers an explicit rollback. Any other exception passes
                // straight to the finally block, which closes the connection with the transaction
                // still open.
                SqlTran.Rollback();
                throw e;
            }
            finally
            {
                // The connection is closed on every path: after a commit, after a rollback, or
                // when an exception escapes.
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        //修改照片
        public int Edit(PhotoInfo Info)
        {
            // Changes only Description, IsCover and AlbumID. The WHERE clause needs both PhotoID
            // and UploadUser to match, so the result is 0 when the photo belongs to someone else
            // or does not exist. Neither album's ImagesCount is changed when AlbumID moves.
            SqlParameter[] parameters = getParameters(Info);
            string sql = @"Update [NT_Photo] Set [Description]=@Description,[IsCover]=@IsCover,[AlbumID]=@AlbumID Where [PhotoID]=@PhotoID And [UploadUser]=@UploadUser";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, parameters);
        }

        //增加照片查看数
        public int AddViews(int PhotoID)
        {
            // Returns the number of rows affected: 1 for an existing photo, 0 otherwise.
            string sql = "Update [NT_Photo] Set [Views]=[Views]+1 Where [PhotoID]=" + PhotoID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }

        //增加照片评论数
        public int AddComm(int PhotoID)
        {
            string sql = "Update [NT_Photo] Set [Comments]=[Comments]+1 Where [PhotoID]=" + PhotoID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }

        //照片查看次数
        public int ViewsCount(int PhotoID)
        {
            // ExecuteScalar yields null when no row matches, and Convert.ToInt32(null) is 0, so an
            // unknown photo reads as 0 views.
            string sql = "Select [Views] From [NT_Photo] Where [PhotoID]=" + PhotoID;
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, null));
        }

        //照片评论次数
        public int CommCount(int PhotoID)
        {
            // This counts rows in NT_PhotoComment with this PhotoID.
            string sql = "Select Count([PhotoID]) From [NT_PhotoComment] Where [PhotoID]=" + PhotoID;
            // This counts the comment rows that exist, unlike the NT_Photo.Comments counter that
            // AddComm raises, so the two values can differ.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, null));
        }

        //删除照片
        public int Del(int PhotoID)
        {
            // This overload deletes without checking the owner. The owner-checked version is
            // Del(int, int).
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            Photo photo = new Photo();
            // The photo is read on a separate connection before the transaction starts, because
            // its AlbumID is needed for the counter update. If no row matches, info keeps its
            // constructor values, and the album update then uses that AlbumID.
            PhotoInfo info = photo.Info(PhotoID);
            SqlTransaction SqlTran = cn.BeginTransaction();
            try
            {
                // On success the method always returns 1, even when no photo row existed to
                // delete.
                int go = 1;
                string sql;
                //更新动态
                sql = "delete from NT_Dyn where cid=" + PhotoID + " and (dynType='updatealbum' or dynType='headpic')";
                DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);

                //删除通知
                sql = "Delete From [NT_Notice] Where [MsgType]=" + (int)EnumMsgType.图片评论 + " And [Correspond]=" + PhotoID;
                DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);

                //删除照片评论表
                sql = "Delete From [NT_PhotoComment] Where [PhotoID]=" + PhotoID;
                DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);

                //删除勾人列表
                sql = "Delete From [NT_PhotoLasso] Where [PhotoID]=" + PhotoID;
                DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);

                //删除照片信息
                sql = "Update [NT_Album] set ImagesCount=ImagesCount-1 where AlbumID=" + info.AlbumID;
                DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);
                sql = "Delete From [NT_Photo] Where [PhotoID]=" + PhotoID;
                // The photo row goes last, after everything that refers to it by PhotoID has been
                // removed.
                DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);
                SqlTran.Commit();
                return go;
            }
            catch (SqlException e)
            {
                SqlTran.Rollback();
                throw e;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        //删除照片增加一个用户ID
        public int Del(int PhotoID, int UploadUser)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            Photo photo = new Photo();
            // Info is read before the transaction, the same way as in Del(int), so the AlbumID is
            // known for the counter update.
            PhotoInfo info = photo.Info(PhotoID);
            SqlTransaction SqlTran = cn.BeginTransaction();
            try
            {
                // The delete doubles as the owner check: go is the number of rows deleted, so it
                // is 0 when the photo is missing or belongs to another user.
                string sql = "Delete From [NT_Photo] Where [PhotoID]=" + PhotoID + " And [UploadUser]=" + UploadUser;
                int go = DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);
                // All cleanup and the counter decrement happen only when the photo row was
                // actually deleted, so a call for someone else's photo changes nothing and returns
                // 0.
                if (go > 0)
                {
                    //更新动态
                    sql = "delete from NT_Dyn where cid=" + PhotoID + " and UserID=" + UploadUser + " and (dynType='updatealbum' or dynType='headpic')";
                    DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);

                    sql = "Update [NT_Album] set ImagesCount=ImagesCount-1 where AlbumID=" + info.AlbumID;
                    DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);

                    //删除通知
                    sql = "Delete From [NT_Notice] where [MsgType]=" + (int)EnumMsgType.图片评论 + " And [Correspond]=" + PhotoID;
                    DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);

                    //删除照片评论表
                    sql = "Delete From [NT_PhotoComment] Where [PhotoID]=" + PhotoID;
                    DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);

                    //删除勾人列表
                    sql = "Delete From [NT_PhotoLasso] Where [PhotoID]=" + PhotoID;
                    DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);
                }
                // The transaction is committed even when go is 0, in which case it holds no
                // changes.
                SqlTran.Commit();
                //扣除用户积分
                if (go > 0)
                {
                    User user=new User();
                    // Runs after the commit and only when a row was deleted. It differs from Add's
                    // call only in the fourth argument, 1 here and 0 there.
                    user.updateinte(UploadUser,2,0,1,"删除照片");
                }
                return go;
            }
            catch (SqlException e)
            {
                SqlTran.Rollback();
                throw e;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        public string NonceHead(int UserID)
        {
            string sql = "Select [Portrait] From [NT_User] Where [UserID]=" + UserID;
            // Returns the user's Portrait value as text. A missing user gives null and a NULL
            // column gives DBNull, and both turn into an empty string through Convert.ToString.
            return Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, sql, null));
        }

        //照片信息
        public PhotoInfo Info(int PhotoID)
        {
            // A PhotoInfo is always returned, even when no row matches. In that case its fields
            // keep their constructor values, and PhotoID is how a caller can tell.
            PhotoInfo info = new PhotoInfo();
            string sql = "Select [PhotoID],[AlbumID],[Description],[Views],[FileSize],[State],[IsCover],[Comments],[PostTime],[PostIP],[IsLock],[PhotoType],[Width],[Height],[UploadUser],[FilePath] From [NT_Photo] Where [PhotoID]=" + PhotoID;
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            if (read.Read())
            {
                // Only Description, PostIP and FilePath are checked for DBNull. The other columns
                // go through ToString and Convert, so a NULL in one of them would become an empty
                // string and fail to parse.
                info.PhotoID = Convert.ToInt32(read["PhotoID"].ToString());
                info.AlbumID = Convert.ToInt32(read["AlbumID"].ToString());
                if (read["Description"] != DBNull.Value)info.Description = read["Description"].ToString();
                info.FileSize = Convert.ToInt32(read["FileSize"].ToString());
                info.State = Convert.ToInt32(read["State"].ToString());
                // A bit column becomes the string "True" or "False" through ToString, and
                // Convert.ToBoolean parses that back.
                info.IsCover = Convert.ToBoolean(read["IsCover"].ToString());
                info.Comments = Convert.ToInt32(read["Comments"].ToString());
                // The DateTime goes out to a string and back again using the current culture.
                info.PostTime = Convert.ToDateTime(read["PostTime"].ToString());
                if (read["PostIP"] != DBNull.Value)info.PostIP = read["PostIP"].ToString();
                // The bit is turned into a bool, then into 0 or 1, and that number is cast to
                // EnumIsLock.
                info.IsLock = (EnumIsLock)Convert.ToInt32(Convert.ToBoolean(read["IsLock"].ToString()));
                info.PhotoType = Convert.ToInt32(read["PhotoType"].ToString());
                info.Width = Convert.ToInt32(read["Width"].ToString());
                info.Height = Convert.ToInt32(read["Height"].ToString());
                info.UploadUser = Convert.ToInt32(read["UploadUser"].ToString());
                info.Views = Convert.ToInt32(read["Views"].ToString());
                if (read["FilePath"] != DBNull.Value)info.FilePath = read["FilePath"].ToString();
            }
            read.Dispose();
            return info;
        }

        //指定相册ID或昵称的照片
        public List<PhotoInfo> InfoList(int AlbumID,int UserID)
        {
            // Only unlocked album photos are returned. A zero AlbumID or UserID drops that filter,
            // so (5, 0) gives "... and [AlbumID]=5 order by [PhotoID] desc" and (0, 0) gives every
            // unlocked album photo.
            string sql = "Select [PhotoID],[AlbumID],[Description],[Views],[FileSize],[State],[IsCover],[Comments],[PostTime],[PostIP],[IsLock],[PhotoType],[Width],[Height],[UploadUser],[FilePath] From [NT_Photo] where IsLock=0 and PhotoType=1 ";
            if (AlbumID != 0)
            {
                sql += " and [AlbumID]="+AlbumID;
            }
            if (UserID!=0)
            {
                sql += " and [UploadUser]=" + UserID;
            }
                // PhotoID is an identity column, so descending ID order puts the newest uploads
                // first.
                sql += " order by [PhotoID] desc";
            List<PhotoInfo> list = new List<PhotoInfo>();
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            while (read.Read())
            {
                PhotoInfo info = new PhotoInfo();
                info.PhotoID = Convert.ToInt32(read["PhotoID"].ToString());
                info.AlbumID = Convert.ToInt32(read["AlbumID"].ToString());
                if (read["Description"] != DBNull.Value) info.Description = read["Description"].ToString();
                info.FileSize = Convert.ToInt32(read["FileSize"].ToString());
                info.State = Convert.ToInt32(read["State"].ToString());
                info.IsCover = Convert.ToBoolean(read["IsCover"].ToString());
                info.Comments = Convert.ToInt32(read["Comments"].ToString());
                info.PostTime = Convert.ToDateTime(read["PostTime"].ToString());
                if (read["PostIP"] != DBNull.Value) info.PostIP = read["PostIP"].ToString();
                info.IsLock = (EnumIsLock)Convert.ToInt32(Convert.ToBoolean(read["IsLock"].ToString()));
                info.PhotoType = Convert.ToInt32(read["PhotoType"].ToString());
                info.Width = Convert.ToInt32(read["Width"].ToString());
                info.Height = Convert.ToInt32(read["Height"].ToString());
                info.UploadUser = Convert.ToInt32(read["UploadUser"].ToString());
                info.Views = Convert.ToInt32(read["Views"].ToString());
                if (read["FilePath"] != DBNull.Value) info.FilePath = read["FilePath"].ToString();
                list.Add(info);
            }
            read.Dispose();
            return list;
        }
        //指定相册ID的照片
        public List<PhotoInfo> InfoList(int AlbumID)
        {
            // Unlike the two-argument overload, the AlbumID filter is always applied, so 0 matches
            // only rows whose AlbumID is 0.
            string sql = "Select [PhotoID],[AlbumID],[Description],[Views],[FileSize],[State],[IsCover],[Comments],[PostTime],[PostIP],[IsLock],[PhotoType],[Width],[Height],[UploadUser],[FilePath] From [NT_Photo] where IsLock=0 and PhotoType=1 ";
                sql += " and [AlbumID]=" + AlbumID;
            sql += " order by [PhotoID] desc";
            List<PhotoInfo> list = new List<PhotoInfo>();
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            while (read.Read())
            {
                PhotoInfo info = new PhotoInfo();
                info.PhotoID = Convert.ToInt32(read["PhotoID"].ToString());
                info.AlbumID = Convert.ToInt32(read["AlbumID"].ToString());
                if (read["Description"] != DBNull.Value) info.Description = read["Description"].ToString();
                info.FileSize = Convert.ToInt32(read["FileSize"].ToString());
                info.State = Convert.ToInt32(read["State"].ToString());
                info.IsCover = Convert.ToBoolean(read["IsCover"].ToString());
                info.Comments = Convert.ToInt32(read["Comments"].ToString());
                info.PostTime = Convert.ToDateTime(read["PostTime"].ToString());
                if (read["PostIP"] != DBNull.Value) info.PostIP = read["PostIP"].ToString();
                info.IsLock = (EnumIsLock)Convert.ToInt32(Convert.ToBoolean(read["IsLock"].ToString()));
                info.PhotoType = Convert.ToInt32(read["PhotoType"].ToString());
                info.Width = Convert.ToInt32(read["Width"].ToString());
                info.Height = Convert.ToInt32(read["Height"].ToString());
                info.UploadUser = Convert.ToInt32(read["UploadUser"].ToString());
                info.Views = Convert.ToInt32(read["Views"].ToString());
                if (read["FilePath"] != DBNull.Value) info.FilePath = read["FilePath"].ToString();
                list.Add(info);
            }
            read.Dispose();
            return list;
        }
        //头像照片
        public List<PhotoInfo> HeadInfoList(int AlbumID, int UserID)
        {
            // The same mapping as the other lists, but filtered to PhotoType 0, the head pictures.
            // Zero AlbumID or UserID again means no filter on that column.
            string sql = "Select [PhotoID],[AlbumID],[Description],[Views],[FileSize],[State],[IsCover],[Comments],[PostTime],[PostIP],[IsLock],[PhotoType],[Width],[Height],[UploadUser],[FilePath] From [NT_Photo] where IsLock=0 and PhotoType=0 ";
            if (AlbumID != 0)
            {
                sql += " and [AlbumID]=" + AlbumID;
            }
            if (UserID != 0)
            {
                sql += " and [UploadUser]=" + UserID;
            }
            sql += " order by [PhotoID] desc";
            List<PhotoInfo> list = new List<PhotoInfo>();
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            while (read.Read())
            {
                PhotoInfo info = new PhotoInfo();
                info.PhotoID = Convert.ToInt32(read["PhotoID"].ToString());
                info.AlbumID = Convert.ToInt32(read["AlbumID"].ToString());
                if (read["Description"] != DBNull.Value) info.Description = read["Description"].ToString();
                info.FileSize = Convert.ToInt32(read["FileSize"].ToString());
                info.State = Convert.ToInt32(read["State"].ToString());
                info.IsCover = Convert.ToBoolean(read["IsCover"].ToString());
                info.Comments = Convert.ToInt32(read["Comments"].ToString());
                info.PostTime = Convert.ToDateTime(read["PostTime"].ToString());
                if (read["PostIP"] != DBNull.Value) info.PostIP = read["PostIP"].ToString();
                info.IsLock = (EnumIsLock)Convert.ToInt32(Convert.ToBoolean(read["IsLock"].ToString()));
                info.PhotoType = Convert.ToInt32(read["PhotoType"].ToString());
                info.Width = Convert.ToInt32(read["Width"].ToString());
                info.Height = Convert.ToInt32(read["Height"].ToString());
                info.UploadUser = Convert.ToInt32(read["UploadUser"].ToString());
                info.Views = Convert.ToInt32(read["Views"].ToString());
                if (read["FilePath"] != DBNull.Value) info.FilePath = read["FilePath"].ToString();
                list.Add(info);
            }
            read.Dispose();
            return list;
        }

        private SqlParameter[] getParameters(PhotoInfo Info)
        {
            SqlParameter[] parameters ={
										   new SqlParameter("@PhotoID",SqlDbType.Int,4)
                                           ,new SqlParameter("@AlbumID",SqlDbType.Int,4)
                                           ,new SqlParameter("@Description",SqlDbType.NVarChar,1000)
                                           ,new SqlParameter("@Views",SqlDbType.Int,4)
                                           ,new SqlParameter("@FilePath",SqlDbType.NVarChar,255)
                                           ,new SqlParameter("@FileSize",SqlDbType.Int,4)
                                           ,new SqlParameter("@State",SqlDbType.Int,4)
                                           ,new SqlParameter("@IsCover",SqlDbType.Bit)
                                           ,new SqlParameter("@Comments",SqlDbType.Int,4)
                                           ,new SqlParameter("@PostTime",SqlDbType.DateTime,8)
                                           ,new SqlParameter("@PostIP",SqlDbType.VarChar,15)
                                           ,new SqlParameter("@IsLock",SqlDbType.Bit)
                                           ,new SqlParameter("@PhotoType",SqlDbType.Int,4)
                                           ,new SqlParameter("@Width",SqlDbType.Int,4)
                                           ,new SqlParameter("@Height",SqlDbType.Int,4)
                                           ,new SqlParameter("@UploadUser",SqlDbType.Int,4)
                                        };
            parameters[0].Value = Info.PhotoID;
            parameters[1].Value = Info.AlbumID;
            parameters[2].Value = Info.Description;
            parameters[3].Value = Info.Views;
            parameters[4].Value = Info.FilePath;
            parameters[5].Value = Info.FileSize;
            parameters[6].Value = Info.State;
            parameters[7].Value = Info.IsCover;
            parameters[8].Value = Info.Comments;
            parameters[9].Value = Info.PostTime;
            parameters[10].Value = Info.PostIP;
            parameters[11].Value = Info.IsLock;
            parameters[12].Value = Info.PhotoType;
            parameters[13].Value = Info.Width;
            parameters[14].Value = Info.Height;
            parameters[15].Value = Info.UploadUser;
            return parameters;
        }

        public int PhotoCount(int photoID)
        {
            // Counts every photo in the album of photoID, locked photos and both types included.
            // For an unknown photoID the subquery yields NULL, nothing matches, and the result is
            // 0.
            string sql = @"select Count(*) from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" + photoID + ")";
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, null));
        }
        /// <summary>
        /// Steps forward with wrap-around inside the photo's album. For an album holding IDs {3, 7,
        /// 9}, NextPhotoID(3) is 7 and NextPhotoID(9) falls back to the lowest ID, 3. A one-photo
        /// album returns the photo itself, and an unknown ID returns 0.
        /// </summary>
        public int NextPhotoID(int photoID)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction SqlTran = cn.BeginTransaction();
            try
            {
                int PhotoID = 0;
                // Locked photos and both photo types are included, unlike the list methods.
                string sql = "select  top 1 PhotoID from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" +photoID+ ") and PhotoID>" + photoID + " order by PhotoID asc";
                object o = DbHelper.ExecuteScalar(SqlTran, CommandType.Text, sql, null);
                // ExecuteScalar gives null when the query returns no row, so both null and DBNull
                // are treated as "no next photo".
                if (!Convert.IsDBNull(o) && o != null)
                {
                    PhotoID = Convert.ToInt32(o);
                }
                else
                {
                    // The fallback drops the PhotoID> condition, so it picks the lowest ID in the
                    // album.
                    sql = "select  top 1 PhotoID from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" +photoID+ ")  order by PhotoID asc";
                    o = DbHelper.ExecuteScalar(SqlTran, CommandType.Text, sql, null);
                    if (!Convert.IsDBNull(o) && o != null)
                    {
                        PhotoID = Convert.ToInt32(o);
                    }
                }
                SqlTran.Commit();
                return PhotoID;
            }
            catch (SqlException e)
            {
                SqlTran.Rollback();
                throw e;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }
        /// <summary>
        /// The mirror of NextPhotoID. For IDs {3, 7, 9}, PrePhotoID(7) is 3, and PrePhotoID(3)
        /// wraps around to the highest ID, 9.
        /// </summary>
        public int PrePhotoID(int photoID)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction SqlTran = cn.BeginTransaction();
            try
            {
                int PhotoID = 0;
                string sql = "select top 1 PhotoID from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" + photoID + ") and PhotoID<" + photoID + " order by PhotoID desc";
                object o = DbHelper.ExecuteScalar(SqlTran, CommandType.Text, sql, null);
                if (!Convert.IsDBNull(o) && o != null)
                {
                    PhotoID = Convert.ToInt32(o);
                }
                else
                {
                    sql = "select  top 1 PhotoID from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" + photoID + ")  order by PhotoID desc";
                    o = DbHelper.ExecuteScalar(SqlTran, CommandType.Text, sql, null);
                    if (!Convert.IsDBNull(o) && o != null)
                    {
                        PhotoID = Convert.ToInt32(o);
                    }
                }
                SqlTran.Commit();
                return PhotoID;
            }
            catch (SqlException e)
            {
                SqlTran.Rollback();
                throw e;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }
        public int TheNumber(int photoID)
        {
            int n = 0;
            // Gives the 1-based position of photoID among all photos of its album in ascending ID
            // order. For IDs {3, 7, 9}, photo 7 is number 2. An unknown photo returns 0, because
            // the subquery matches no album and the loop never runs.
            string sql = "select PhotoID from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" + photoID + ") order by PhotoID asc";
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            while (read.Read())
            {
                n = n + 1;
                if (Convert.ToInt32(read[0]) == photoID)
                {
                    break;
                }
            }
            read.Dispose();
            return n;
        }
        /// <summary>
        /// Makes photoID the only cover in its album: the first update sets the flag on it and the
        /// second clears it on every other photo in the same album. When tf is true, the user's
        /// Portrait is also set to this photo, in the same transaction.
        /// </summary>
        public void SetCover(int photoID,int UserID,bool tf)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction SqlTran = cn.BeginTransaction();
            try
            {
                string sql = "update [NT_Photo] set Iscover=(1) where PhotoID=" + photoID;
                DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);
                sql = "update [NT_Photo] set Iscover=(0) where PhotoID<>" + photoID + " and AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" + photoID + ")";
                DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);
                if (tf)
                {
                    sql = "Update [NT_User] Set [Portrait]=" + photoID + " Where [UserID]=" + UserID;
                    DbHelper.ExecuteNonQuery(SqlTran, CommandType.Text, sql, null);
                }
                SqlTran.Commit();
            }
            catch (SqlException e)
            {
                SqlTran.Rollback();
                throw e;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }
        //屏蔽图片
        public int Lock(int PhotoID)
        {
            // Locked photos drop out of InfoList, HeadInfoList, GroupInfoList and the paged lists,
            // which all filter IsLock=0. Navigation, position and count methods still include
            // them.
            string sql = "update [NT_Photo] set IsLock=(1) where PhotoID=" + PhotoID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }
        //解锁图片
        public int unLock(int PhotoID)
        {
            // Returns the number of rows changed, 0 when no such photo exists.
            string sql = "update [NT_Photo] set IsLock=(0) where PhotoID=" + PhotoID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }
        //取得头像的数目
        public int HeadCount(int PhotoID,int UserID)
        {
            // Counts all of the user's head pictures, locked ones included, across every album.
            // The PhotoID argument does not enter the query.
            string sql = "select count(*) from [NT_Photo] where PhotoType=0 and UploadUser=" + UserID;
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, null));
        }
        //取得用户上一个头像
        public int NextPhotoID(int photoID, int UserID)
        {
            
            // The same wrap-around as NextPhotoID(int), limited to head pictures of UserID inside
            // photoID's album. It picks the next higher ID, or else the lowest matching one,
            // whatever the method comment says.
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction SqlTran = cn.BeginTransaction();
            try
            {
                int PhotoID = 0;
                // The album subquery still uses photoID, so only head pictures in the same album
                // as photoID are considered.
                string sql = "select  top 1 PhotoID from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" + photoID + ") and PhotoID>" + photoID + "  and PhotoType=0 and UploadUser=" + UserID + " order by PhotoID asc";
                object o = DbHelper.ExecuteScalar(SqlTran, CommandType.Text, sql, null);
                if (!Convert.IsDBNull(o) && o != null)
                {
                    PhotoID = Convert.ToInt32(o);
                }
                else
                {
                    sql = "select  top 1 PhotoID from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" +photoID+ ")  and PhotoType=0 and UploadUser=" + UserID + " order by PhotoID asc";
                    o = DbHelper.ExecuteScalar(SqlTran, CommandType.Text, sql, null);
                    if (!Convert.IsDBNull(o) && o != null)
                    {
                        PhotoID = Convert.ToInt32(o);
                    }
                }
                SqlTran.Commit();
                return PhotoID;
            }
            catch (SqlException e)
            {
                SqlTran.Rollback();
                throw e;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }
        //取得用户下一个头像
        public int PrePhotoID(int photoID, int UserID)
        {
            // Steps to the next lower head-picture ID of UserID in photoID's album, and wraps to
            // the highest one when none is lower.
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction SqlTran = cn.BeginTransaction();
            try
            {
                int PhotoID = 0;
                string sql = "select top 1 PhotoID from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" + photoID + ") and PhotoID<" + photoID + " and PhotoType=0 and UploadUser=" + UserID + " order by PhotoID desc";
                object o = DbHelper.ExecuteScalar(SqlTran, CommandType.Text, sql, null);
                if (!Convert.IsDBNull(o) && o != null)
                {
                    PhotoID = Convert.ToInt32(o);
                }
                else
                {
                    sql = "select  top 1 PhotoID from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" + photoID + ") and PhotoType=0 and UploadUser=" + UserID + "  order by PhotoID desc";
                    o = DbHelper.ExecuteScalar(SqlTran, CommandType.Text, sql, null);
                    if (!Convert.IsDBNull(o) && o != null)
                    {
                        PhotoID = Convert.ToInt32(o);
                    }
                }
                SqlTran.Commit();
                return PhotoID;
            }
            catch (SqlException e)
            {
                SqlTran.Rollback();
                throw e;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }
        //取得头像是第几个
        public int TheNumber(int photoID, int UserID)
        {
            int n = 0;
            // Because the query already keeps only IDs up to photoID, n ends as the number of
            // matching rows, and the break only fires on the last row. For head pictures {4, 8,
            // 12}, photo 8 gives 2. If photoID is not itself such a head picture, the lower
            // matching ones are still counted.
            string sql = "select PhotoID from [NT_Photo] where AlbumID=(select AlbumID from [NT_Photo] where PhotoID=" + photoID + ") and PhotoID<=" + photoID + " and PhotoType=0 and UploadUser=" + UserID + "  order by PhotoID asc";
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            while (read.Read())
            {
                n = n + 1;
                if (Convert.ToInt32(read[0]) == photoID)
                {
                    break;
                }
            }
            read.Dispose();
            return n;
        }

        //获取社区照片信息
        public List<PhotoInfo> GroupInfoList(int GroupID)
        {
            // Returns at most the 8 newest unlocked album photos from all albums whose GroupID
            // matches, across every uploader.
            string sql = "Select top 8 [PhotoID],[AlbumID],[Description],[Views],[FileSize],[State],[IsCover],[Comments],[PostTime],[PostIP],[IsLock],[PhotoType],[Width],[Height],[UploadUser],[FilePath] From [NT_Photo] where IsLock=0 and PhotoType=1 ";
                sql += " and AlbumID in (select AlbumID from NT_Album where GroupID=" + GroupID + ")";
            sql += " order by [PhotoID] desc";
            List<PhotoInfo> list = new List<PhotoInfo>();
            IDataReader read = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            while (read.Read())
            {
                PhotoInfo info = new PhotoInfo();
                info.PhotoID = Convert.ToInt32(read["PhotoID"].ToString());
                info.AlbumID = Convert.ToInt32(read["AlbumID"].ToString());
                if (read["Description"] != DBNull.Value) info.Description = read["Description"].ToString();
                info.FileSize = Convert.ToInt32(read["FileSize"].ToString());
                info.State = Convert.ToInt32(read["State"].ToString());
                info.IsCover = Convert.ToBoolean(read["IsCover"].ToString());
                info.Comments = Convert.ToInt32(read["Comments"].ToString());
                info.PostTime = Convert.ToDateTime(read["PostTime"].ToString());
                if (read["PostIP"] != DBNull.Value) info.PostIP = read["PostIP"].ToString();
                info.IsLock = (EnumIsLock)Convert.ToInt32(Convert.ToBoolean(read["IsLock"].ToString()));
                info.PhotoType = Convert.ToInt32(read["PhotoType"].ToString());
                info.Width = Convert.ToInt32(read["Width"].ToString());
                info.Height = Convert.ToInt32(read["Height"].ToString());
                info.UploadUser = Convert.ToInt32(read["UploadUser"].ToString());
                info.Views = Convert.ToInt32(read["Views"].ToString());
                if (read["FilePath"] != DBNull.Value) info.FilePath = read["FilePath"].ToString();
                list.Add(info);
            }
            read.Dispose();
            return list;
        }
            #region 照片列表(分页)
        /// <summary>
        /// The join with NT_User lets filters use uploader columns such as u.Province and u.City.
        /// The where argument must be empty or start with " and ", because it is appended to
        /// "p.IsLock=0". The out values rc and pc are not used further.
        /// </summary>
        private static List<PhotoInfo> PhotoPage(string where, int page, int pageSize, List<SqlParameter> parms)
        {
            int rc, pc;
            DataTable dt = DbHelper.ExecutePage("p.[PhotoID],p.[AlbumID],p.[Description],p.[Views],p.[FileSize],p.[State],p.[IsCover],p.[Comments],p.[PostTime],p.[PostIP],p.[IsLock],p.[PhotoType],p.[Width],p.[Height],p.[UploadUser],p.[FilePath]",
                "[NT_Photo] p inner join [NT_User] u on p.[UploadUser]=u.[UserID] where p.IsLock=0" + where, "p.PhotoID", "order by p.[PhotoID] desc", page, pageSize, out rc, out pc, parms.ToArray());
            List<PhotoInfo> list = new List<PhotoInfo>();
            foreach (DataRow r in dt.Rows)
            {
                PhotoInfo info = new PhotoInfo();
                info.PhotoID = Convert.ToInt32(r["PhotoID"]);
                info.AlbumID = Convert.ToInt32(r["AlbumID"]);
                // DataRow values are converted directly instead of being checked for DBNull, so a
                // NULL Description, PostIP or FilePath becomes an empty string here, while Info
                // leaves those fields unset.
                info.Description = r["Description"].ToString();
                info.Views = Convert.ToInt32(r["Views"]);
                info.FileSize = Convert.ToInt32(r["FileSize"]);
                info.State = Convert.ToInt32(r["State"]);
                info.IsCover = Convert.ToBoolean(r["IsCover"]);
                info.Comments = Convert.ToInt32(r["Comments"]);
                info.PostTime = Convert.ToDateTime(r["PostTime"]);
                info.PostIP = r["PostIP"].ToString();
                info.IsLock = (EnumIsLock)Convert.ToInt32(Convert.ToBoolean(r["IsLock"]));
                info.PhotoType = Convert.ToInt32(r["PhotoType"]);
                info.Width = Convert.ToInt32(r["Width"]);
                info.Height = Convert.ToInt32(r["Height"]);
                info.UploadUser = Convert.ToInt32(r["UploadUser"]);
                info.FilePath = r["FilePath"].ToString();
                list.Add(info);
            }
            return list;
        }

        private static string Filter(string column, string name, int value, List<SqlParameter> parms)
        {
            if (value == 0) return "";
            parms.Add(new SqlParameter(name, SqlDbType.Int) { Value = value });
            return " and " + column + "=" + name;
        }

        //用户上传的相册照片
        public List<PhotoInfo> InfoListD(int UserID)
        {
            // AlbumID 0 drops the album filter, so this returns all of the user's unlocked album
            // photos, newest first.
            return InfoList(0, UserID);
        }

        //用户上传的相册照片数
        public int UserPhotoCount(int UserID)
        {
            // Uses the same conditions as InfoListD, so the count matches the length of that list.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from [NT_Photo] where IsLock=0 and PhotoType=1 and UploadUser=@UserID", new SqlParameter("@UserID", SqlDbType.Int) { Value = UserID }));
        }

        //相册(AlbumID)、上传者(UserID)为0时不限; topNum条一页, title为描述中的关键字
        public List<PhotoInfo> InfoList(int AlbumID, int UserID, int Page, int PhotoType, int topNum, string title)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            // Traced for (0, 12, 1, 1, 10, "sea"): the AlbumID filter is dropped, and the final
            // where is " and p.UploadUser=@UserID and p.PhotoType=@PhotoType and p.Description
            // like @Title" with @Title set to "%sea%". topNum becomes the page size.
            string where = Filter("p.AlbumID", "@AlbumID", AlbumID, parms) + Filter("p.UploadUser", "@UserID", UserID, parms);
            return PhotoPage(where + TypeAndTitleFilter(PhotoType, title, parms), Page, topNum, parms);
        }

        //上传者所在省(ProTypeID)、市(MtypeID)为0时不限
        public List<PhotoInfo> getInfoList(int ProTypeID, int MtypeID, int Page, int PhotoType, int topNum, string title)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            // The filters point at uploader columns from the joined NT_User row, so photos are
            // chosen by where their uploader lives rather than by album.
            string where = Filter("u.Province", "@Province", ProTypeID, parms) + Filter("u.City", "@City", MtypeID, parms);
            return PhotoPage(where + TypeAndTitleFilter(PhotoType, title, parms), Page, topNum, parms);
        }

        private static string TypeAndTitleFilter(int PhotoType, string title, List<SqlParameter> parms)
        {
            // Unlike Filter, PhotoType is always applied, so 0 selects head pictures instead of
            // removing the filter.
            parms.Add(new SqlParameter("@PhotoType", SqlDbType.Int) { Value = PhotoType });
            string where = " and p.PhotoType=@PhotoType";
            if (!string.IsNullOrEmpty(title))
            {
                where += " and p.Description like @Title";
                // The keyword is wrapped in % for a substring match. Any %, _ or [ inside the
                // keyword keeps its LIKE meaning. A null or empty title adds no condition.
                parms.Add(new SqlParameter("@Title", SqlDbType.NVarChar, 1000) { Value = "%" + title + "%" });
            }
            return where;
        }
        #endregion
    }
}
