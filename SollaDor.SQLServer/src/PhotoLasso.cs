/*
 * Records marks that one member places on a photo for another and reads them back. Add inserts the
 * mark and, unless members mark themselves, sends a notification in the same transaction. Every
 * read goes through the private List: the caller passes a where fragment and one int, bound as
 * @ID, and gets the rows newest first. Apart from Info, the readers skip rows whose IsLock is not
 * 0. Del deletes a mark only for the member who placed it or the member it marks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Config;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Photo marks (NT_PhotoLasso): UserID marks FriendID on PhotoID at the box PosX,PosY,PosW,PosH.
    /// </summary>
    public class PhotoLasso : DbBase, IPhotoLasso
    {
        /// <summary>
        /// List reads exactly these columns by name, so a new column must be added both here and in
        /// its mapping.
        /// </summary>
        private const string Fields = "ID,PhotoID,UserID,FriendID,PosX,PosY,PosW,PosH";

        /// <summary>Adds the mark and notifies the marked member; returns the new ID.</summary>
        public int Add(PhotoLassoInfo Info)
        {
            // A dedicated connection and transaction let the mark and the notification commit or
            // roll back as one unit.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction tran = conn.BeginTransaction();
            try
            {
                SqlParameter[] parm = {
                    new SqlParameter("@PhotoID", SqlDbType.Int) { Value = Info.PhotoID },
                    new SqlParameter("@UserID", SqlDbType.Int) { Value = Info.UserID },
                    new SqlParameter("@FriendID", SqlDbType.Int) { Value = Info.FriendID },
                    new SqlParameter("@PosX", SqlDbType.Int) { Value = Info.PosX },
                    new SqlParameter("@PosY", SqlDbType.Int) { Value = Info.PosY },
                    new SqlParameter("@PosW", SqlDbType.Int) { Value = Info.PosW },
                    new SqlParameter("@PosH", SqlDbType.Int) { Value = Info.PosH }
                };
                // IsLock starts at 0, so the new mark appears at once in the filtered lists.
                int id = Convert.ToInt32(DbHelper.ExecuteScalar(tran, CommandType.Text, "insert into NT_PhotoLasso (PhotoID,UserID,FriendID,PosX,PosY,PosW,PosH,IsLock,PostTime) values (@PhotoID,@UserID,@FriendID,@PosX,@PosY,@PosW,@PosH,0,getdate());select @@IDENTITY", parm));
                // Notify is given tran before Commit, the marking and marked members, a fixed
                // message text and the PhotoID.
                if (Info.FriendID != Info.UserID)
                    Notify(tran, EnumNotifyType.PhotoMark, Info.UserID, Info.FriendID, "在照片中圈了你", Info.PhotoID);
                tran.Commit();
                return id;
            }
            catch (SqlException)
            {
                // Undoes the insert along with any work done through tran, then rethrows.
                tran.Rollback();
                throw;
            }
            finally
            {
                // Runs on both the success and the failure path, so the connection is always
                // closed.
                conn.Close();
            }
        }

        /// <summary>The one who marked (UserID) or the one marked (FriendID) may remove mark ID.</summary>
        public int Del(int ID, int UserID, int FriendID)
        {
            SqlParameter[] parm = {
                new SqlParameter("@ID", SqlDbType.Int) { Value = ID },
                new SqlParameter("@UserID", SqlDbType.Int) { Value = UserID },
                new SqlParameter("@FriendID", SqlDbType.Int) { Value = FriendID }
            };
            // Both conditions must hold. For mark 9 placed by member 3 on member 5, Del(9, 7, 5)
            // removes it because FriendID matches, while Del(9, 7, 8) returns 0.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_PhotoLasso where ID=@ID and (UserID=@UserID or FriendID=@FriendID)", parm);
        }

        private static List<PhotoLassoInfo> List(string where, int id)
        {
            List<PhotoLassoInfo> list = new List<PhotoLassoInfo>();
            // ID desc returns the newest marks first.
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select " + Fields + " from NT_PhotoLasso where " + where + " order by ID desc",
                new SqlParameter("@ID", SqlDbType.Int) { Value = id });
            while (dr.Read())
            {
                PhotoLassoInfo info = new PhotoLassoInfo();
                info.ID = Convert.ToInt32(dr["ID"]);
                info.PhotoID = Convert.ToInt32(dr["PhotoID"]);
                info.UserID = Convert.ToInt32(dr["UserID"]);
                info.FriendID = Convert.ToInt32(dr["FriendID"]);
                info.PosX = Convert.ToInt32(dr["PosX"]);
                info.PosY = Convert.ToInt32(dr["PosY"]);
                info.PosW = Convert.ToInt32(dr["PosW"]);
                info.PosH = Convert.ToInt32(dr["PosH"]);
                list.Add(info);
            }
            dr.Close();
            return list;
        }

        public PhotoLassoInfo Info(int ID)
        {
            List<PhotoLassoInfo> list = List("ID=@ID", ID);
            // Returns a new empty PhotoLassoInfo, not null, when nothing matches. There is no
            // IsLock filter, so a locked mark can still be read by its ID.
            return list.Count > 0 ? list[0] : new PhotoLassoInfo();
        }

        public List<PhotoLassoInfo> InfoList(int PhotoID)
        {
            // Marks on one photo, with locked ones hidden.
            return List("PhotoID=@ID and IsLock=0", PhotoID);
        }

        /// <summary>Marks of UserID's friends.</summary>
        public List<PhotoLassoInfo> FriendInfoList(int UserID)
        {
            // Selects marks whose marked member appears as a FriendID of UserID in NT_Friend,
            // whoever placed the mark.
            return List("IsLock=0 and FriendID in (select FriendID from NT_Friend where UserID=@ID)", UserID);
        }

        public List<PhotoLassoInfo> AlbumLasso(int AlbumID)
        {
            // Marks on every photo that NT_Photo lists under the album.
            return List("IsLock=0 and PhotoID in (select PhotoID from NT_Photo where AlbumID=@ID)", AlbumID);
        }

        /// <summary>Marks of UserID in photos uploaded by UserID (isSelf) or by others.</summary>
        public List<PhotoLassoInfo> UserInfoList(int UserID, bool isSelf)
        {
            // @ID is bound once but used twice: as the marked member, and as the uploader that
            // decides in or not in. With isSelf false, the result holds UserID's marks in photos
            // uploaded by others.
            return List("IsLock=0 and FriendID=@ID and PhotoID " + (isSelf ? "in" : "not in") + " (select PhotoID from NT_Photo where UploadUser=@ID)", UserID);
        }
    }
}
