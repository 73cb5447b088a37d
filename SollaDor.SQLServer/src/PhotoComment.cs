/*
 * Stores photo comments in NT_PhotoComment, where CommentID links a row to another comment's ID.
 * Add checks the album's privacy against the commenter and calls the photo's AddComm. It then
 * inserts the comment and any notification in one transaction, with the points update following
 * the commit. The Del overloads look up the comment's PhotoID, delete and decrement
 * NT_Photo.Comments in one transaction. Info, InfoList and CommentList share the same row-to-model
 * mapping.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;
using SollaDor.Config;
using System.Collections.Generic;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// 数据访问类:PhotoComment
    /// </summary>
    public class PhotoComment : DbBase, IPhotoComment
    {

        /// <summary>
        /// Adds a comment and returns the result of Notify, not the new comment ID. It returns 0
        /// when privacy denies the comment and also when no notification is sent.
        /// </summary>
        public int Add(PhotoCommentInfo Info,int UserID)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            try
            {
                SollaDor.SQLServer.Photo ph=new Photo();
                PhotoInfo phif=new PhotoInfo();
                // The photo gives the AlbumID, and the album gives the Privacy setting and the
                // owner passed to CheckPrivacy.
                phif= ph.Info(Info.PhotoID);
                SollaDor.SQLServer.Album al=new Album();
                AlbumInfo alif=new AlbumInfo();
                alif=al.Info(phif.AlbumID);


                // The check uses the open connection before any transaction exists. On false
                // nothing is written, and the outer finally still closes the connection.
                if (!CheckPrivacy(cn, alif.Privacy, Info.UserID,alif.UserID))
                    return 0;

                // AddComm runs before BeginTransaction and is given no transaction, so the
                // rollback below does not undo it.
                ph.AddComm(Info.PhotoID);
                SqlTransaction tran = cn.BeginTransaction();
                try
                {
                    SqlParameter[] parms = getParameters(Info);

                    string sql = @"Insert Into [NT_PhotoComment]([PhotoID],[UserID],[Content],[PostTime],[PostIP],[IsLock],[CommentID])
                                Values(@PhotoID,@UserID,@Content,@PostTime,@PostIP,@IsLock,@CommentID)Select @@IDENTITY";

                    // Select @@IDENTITY in the same batch makes ExecuteScalar return the new
                    // comment's ID.
                    int CommentID = Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text, sql, parms));
                    int Result=0;

                    
                    // This compares the UserID argument, not the photo's UploadUser, with the
                    // commenter. The notification goes from Info.UserID to the uploader, with the
                    // album ID embedded in braces in the message.
                    if (UserID != Info.UserID)
                    {
                        Result = Notify(tran, EnumNotifyType.PhotoComment, Info.UserID, phif.UploadUser, "评论了你在相册 {AlbumID=" + phif.AlbumID+"} 中的" ,
                            new int[]{Info.PhotoID });
                    }


                    tran.Commit();

                    User us = new User();
                    // Points go to the UserID argument, which need not equal Info.UserID.
                    us.updateinte(UserID, 1, 0, 0, "评论照片");

                    return Result;


                }
                catch (SqlException err)
                {
                    // Only this inner block handles SqlException; the outer try has just a
                    // finally.
                    tran.Rollback();
                    throw (err);
                }
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        public int Del(int ID)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction tran = cn.BeginTransaction();
            try
            {
                string sql = "Select [PhotoID] From [NT_PhotoComment] Where [ID]=" + ID;
                // When no comment has this ID, ExecuteScalar yields null and Convert.ToInt32(null)
                // gives 0. The delete then hits nothing, and the update targets PhotoID 0.
                int PhotoID = Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text, sql, null));

                sql = "Delete From [NT_PhotoComment] Where [ID]=" + ID;
                int Result = DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, null);

                // The decrement runs whether or not the delete matched a row.
                sql = "Update [NT_Photo] Set [Comments]=[Comments]-1 Where [PhotoID]=" + PhotoID;
                DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, null);

                tran.Commit();

                return Result;
            }
            catch (SqlException err)
            {
                tran.Rollback();
                throw (err);
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        /// <summary>
        /// Deletes the user's comment together with that user's rows whose CommentID points to it,
        /// then decrements the photo counter.
        /// </summary>
        public int Del(int ID,int UserID)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction tran = cn.BeginTransaction();
            try
            {
                string sql = "Select [PhotoID] From [NT_PhotoComment] Where [ID]=" + ID;
                int PhotoID = Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text, sql, null));

                // Example: comment 5 by user 7 with two replies by user 7 and one by user 9 gives
                // Result 3, and the reply by user 9 stays.
                sql = "Delete From [NT_PhotoComment] Where ([ID]="+ ID +" or CommentID="+ID+") And [UserID]=" +UserID;
                int Result = DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, null);

                // Comments drops by exactly 1 however many rows were deleted, 3 in the example
                // above.
                sql = "Update [NT_Photo] Set [Comments]=[Comments]-1 Where [PhotoID]=" + PhotoID;
                DbHelper.ExecuteNonQuery(tran, CommandType.Text, sql, null);

                tran.Commit();

                User us = new User();
                us.updateinte(UserID, 1, 0, 1, "删除照片评论");

                return Result;
            }
            catch (SqlException err)
            {
                tran.Rollback();
                throw (err);
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PhotoCommentInfo Info(int ID)
        {
            // Returns this default model unchanged when no row has the ID.
            PhotoCommentInfo model = new PhotoCommentInfo();
            string sql = "Select [ID],[PhotoID],[UserID],[Content],[PostTime],[PostIP],[IsLock],[CommentID] From [NT_PhotoComment] Where [ID]=" + ID;
            IDataReader rdr = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            if (rdr.Read())
            {
                model.ID = Convert.ToInt32(rdr["ID"].ToString());
                model.PhotoID = Convert.ToInt32(rdr["PhotoID"].ToString());
                model.UserID = Convert.ToInt32(rdr["UserID"].ToString());
                if (rdr["Content"] != DBNull.Value)
                    model.Content = rdr["Content"].ToString();
                model.PostTime = Convert.ToDateTime(rdr["PostTime"].ToString());
                if (rdr["PostIP"] != DBNull.Value)
                    model.PostIP = rdr["PostIP"].ToString();
                // A bit column reads as a Boolean whose text is "True" or "False", so it is
                // lowercased before the comparison. A NULL yields an empty string and maps to
                // UnLock.
                string strIsLock = rdr["IsLock"].ToString().ToLower();
                if (strIsLock == "true")
                {
                    model.IsLock = EnumIsLock.Lock;
                }
                else
                {
                    model.IsLock = EnumIsLock.UnLock;
                }
                // CommentID is read without a DBNull guard, so a NULL here throws FormatException.
                model.CommentID = Convert.ToInt32(rdr["CommentID"].ToString());
            }
            rdr.Close();
            return model;
        }

        /// <summary>
        /// Returns every comment on the photo, replies included, or an empty list. There is no
        /// ORDER BY, so row order is whatever the server returns.
        /// </summary>
        public List<PhotoCommentInfo> InfoList(int PhotoID)
        {
            List<PhotoCommentInfo> list = new List<PhotoCommentInfo>();
            string sql = "Select [ID],[PhotoID],[UserID],[Content],[PostTime],[PostIP],[IsLock],CommentID From [NT_PhotoComment] Where [PhotoID]=" + PhotoID ;
            IDataReader rdr = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            while (rdr.Read())
            {
                PhotoCommentInfo model = new PhotoCommentInfo();
                model.ID = Convert.ToInt32(rdr["ID"].ToString());
                model.PhotoID = Convert.ToInt32(rdr["PhotoID"].ToString());
                model.UserID = Convert.ToInt32(rdr["UserID"].ToString());
                if (rdr["Content"] != DBNull.Value)
                    model.Content = rdr["Content"].ToString();
                model.PostTime = Convert.ToDateTime(rdr["PostTime"].ToString());
                if (rdr["PostIP"] != DBNull.Value)
                    model.PostIP = rdr["PostIP"].ToString();
                string strIsLock = rdr["IsLock"].ToString().ToLower();
                if (strIsLock == "true")
                {
                    model.IsLock = EnumIsLock.Lock;
                }
                else
                {
                    model.IsLock = EnumIsLock.UnLock;
                }
                model.CommentID = Convert.ToInt32(rdr["CommentID"].ToString());
                list.Add(model);
            }
            rdr.Close();

            return list;
        }


        public List<PhotoCommentInfo> CommentList(int CommentID)
        {
            List<PhotoCommentInfo> list = new List<PhotoCommentInfo>();
            // Selects the rows linked to the given comment by CommentID, the same link
            // Del(int,int) follows.
            string sql = "Select [ID],[PhotoID],[UserID],[Content],[PostTime],[PostIP],[IsLock],CommentID From [NT_PhotoComment] Where [CommentID]=" + CommentID;
            IDataReader rdr = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            while (rdr.Read())
            {
                PhotoCommentInfo model = new PhotoCommentInfo();
                model.ID = Convert.ToInt32(rdr["ID"].ToString());
                model.PhotoID = Convert.ToInt32(rdr["PhotoID"].ToString());
                model.UserID = Convert.ToInt32(rdr["UserID"].ToString());
                if (rdr["Content"] != DBNull.Value)
                    model.Content = rdr["Content"].ToString();
                model.PostTime = Convert.ToDateTime(rdr["PostTime"].ToString());
                if (rdr["PostIP"] != DBNull.Value)
                    model.PostIP = rdr["PostIP"].ToString();
                string strIsLock = rdr["IsLock"].ToString().ToLower();
                if (strIsLock == "true")
                {
                    model.IsLock = EnumIsLock.Lock;
                }
                else
                {
                    model.IsLock = EnumIsLock.UnLock;
                }
                model.CommentID = Convert.ToInt32(rdr["CommentID"].ToString());
                list.Add(model);
            }
            rdr.Close();

            return list;
        }

        /// <summary>
        /// 组合变量
        /// </summary>
        private SqlParameter[] getParameters(PhotoCommentInfo Info)
        {
            // Parameters are indexed by position below, so their order must match. @ID is built
            // but the insert in Add does not name it.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@ID",SqlDbType.Int,4),
                new SqlParameter("@PhotoID",SqlDbType.Int,4),
                new SqlParameter("@UserID",SqlDbType.Int,4),
                new SqlParameter("@Content",SqlDbType.NVarChar,1000),
                new SqlParameter("@PostTime",SqlDbType.DateTime,8),
                new SqlParameter("@PostIP",SqlDbType.NVarChar,15),
                new SqlParameter("@IsLock",SqlDbType.Bit),
                new SqlParameter("@CommentID",SqlDbType.Int,4)
            };

            parms[0].Value = Info.ID;
            parms[1].Value = Info.PhotoID;
            parms[2].Value = Info.UserID;
            parms[3].Value = Info.Content;
            parms[4].Value = Info.PostTime;
            parms[5].Value = Info.PostIP;
            // The enum value is placed in a Bit parameter.
            parms[6].Value = Info.IsLock;
            parms[7].Value = Info.CommentID;
            return parms;
        }

    }

}
