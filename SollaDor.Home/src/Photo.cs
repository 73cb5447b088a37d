/*
 * Handles photos and head pictures by forwarding to an IPhoto data object from the factory, and
 * adds file removal to the two Del methods. Del(PhotoID) reads the photo record, deletes the row
 * and removes the file only when exactly one row went. Del(PhotoID, UploadUser) removes the file
 * first, then deletes the row, and on success removes a second path built from the server root.
 * The list, count and navigation methods return the data object's results unchanged. Album.Del
 * also creates a Photo to list an album's photos before removing their files.
 */
using System.Collections.Generic;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Home
{
    public class Photo
    {
        /// <summary>
        /// Set per instance in the constructor; Album.Del creates its own Photo and so gets a
        /// separate data object.
        /// </summary>
        private SollaDor.Factory.IPhoto dal;
        public Photo()
        {
            dal = SollaDor.Factory.DataAccess.CreatePhoto();

        }

        public List<SollaDor.Model.PhotoInfo> InfoListD(int UserID, int Page)
        {
            return dal.InfoListD(UserID);
        }

        public int getAlbumID(int photoID)
        {
            // Reads the whole photo record and returns only its AlbumID; if Info returns null,
            // reading AlbumID throws a NullReferenceException.
            return dal.Info(photoID).AlbumID;

        }

        /// <summary>
        /// 取用户上传的照片数
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int UserPhotoCount(int UserID)
        {
            return dal.UserPhotoCount(UserID);
        }

        public int Add(PhotoInfo Info)
        {
            return dal.Add(Info);
        }

        //替换头像中和相册里照片
        public int Edit(PhotoInfo Info)
        {
            return dal.Edit(Info);
        }

        /// <summary>
        /// 添加浏览数
        /// </summary>
        /// <param name="PhotoID"></param>
        public int AddViews(int PhotoID)
        {
            return dal.AddViews(PhotoID);
        }

        /// <summary>
        /// 添加评论数
        /// </summary>
        /// <param name="PhotoID"></param>
        public int AddComm(int PhotoID)
        {
            return dal.AddComm(PhotoID);
        }

        public int ViewsCount(int PhotoID)
        {
            return dal.ViewsCount(PhotoID);
        }

        public int CommCount(int PhotoID)
        {
            return dal.CommCount(PhotoID);
        }

        public int Del(int PhotoID)
        {
            PhotoInfo pInfo = new PhotoInfo();
            // Read before the delete so FilePath and PhotoType are still known afterwards.
            pInfo = Info(PhotoID);

            int Effect = dal.Del(PhotoID);
            // A count other than 1 leaves the file on disk.
            if (Effect == 1)
            {
                // PhotoType 1 and 0 pass their type to DelFile as the second argument; a photo of
                // any other type keeps its file here.
                if (pInfo.PhotoType == 1)
                {
                    Public.DelFile(pInfo.FilePath, 1);
                }
                else if (pInfo.PhotoType == 0)
                {
                    Public.DelFile(pInfo.FilePath, 0);
                }
            }
            return Effect;
        }

        //头像审核未通过
        public int Del(int PhotoID, int UploadUser)
        {
            PhotoInfo pInfo = new PhotoInfo();
            // Read first, because FilePath and PhotoType drive both file removals below.
            pInfo = Info(PhotoID);

            // Runs before the database delete, so the file is removed whatever dal.Del returns;
            // any PhotoType other than 1, not just 0, takes the 0 branch.
            if (pInfo.PhotoType == 1)
            {
                Public.DelFile(pInfo.FilePath, 1);
            }
            else
            {
                Public.DelFile(pInfo.FilePath, 0);
            }
 
            int Effect = dal.Del(PhotoID, UploadUser);

            if (Effect == 1)
            {
                //删除未用到的头像文件
                string ServerPath = ServerInfo.GetRootPath();
                // A second removal on success uses the one-argument DelFile, with the server root
                // prepended to the same FilePath by plain concatenation.
                Public.DelFile(ServerPath + pInfo.FilePath);
            }
            return Effect;
        }

        //读取当前头像文件
        public string NonceHead(int UserID)
        {
            return dal.NonceHead(UserID);
        }

        //获取照片相关信息
        public PhotoInfo Info(int PhotoID)
        {
            return dal.Info(PhotoID);
        }

        /// <summary>
        /// 获取相册下照片列表
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.PhotoInfo> InfoList(int AlbumID, int UserID, int Page, int PhotoType, int topNum, string title)
        {
            // All six filters go to the data layer unchanged; title is passed as given, with no
            // trimming.
            return dal.InfoList(AlbumID, UserID, Page, PhotoType, topNum, title);
        }

        /// <summary>
        /// 获取相册下照片列表
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.PhotoInfo>  InfoList(int AlbumID, int UserID, int Page)
        {
            return dal.InfoList(AlbumID, UserID);
        }

        /// <summary>
        /// 获取相册下照片列表
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.PhotoInfo> InfoList(int AlbumID, int Page)
        {
            return dal.InfoList(AlbumID, Page);

        }

        /// <summary>
        /// 头像列表
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.PhotoInfo> HeadInfoList(int AlbumID, int UserID)
        {
            return dal.HeadInfoList(AlbumID, UserID);
 
        }

        /// <summary>
        /// 相册内照片数
        /// </summary>
        /// <returns></returns>
        public int PhotoCount(int photoID)
        {
            return dal.PhotoCount(photoID);
        }

        /// <summary>
        /// 取同相册下一张照片photoid
        /// </summary>
        /// <param name="photoID"></param>
        /// <returns></returns>
        public int NextPhotoID(int photoID)
        {
            return dal.NextPhotoID(photoID);
        }

        /// <summary>
        /// 个人相册下一张照片 按时间排序 从旧到新
        /// </summary>
        /// <param name="photoID"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int NextPhotoID(int photoID, int UserID)
        {
            return dal.NextPhotoID(photoID, UserID);
        }

        /// <summary>
        /// 取同相册下一张照片photoid
        /// </summary>
        /// <param name="photoID"></param>
        /// <returns></returns>
        public int PrePhotoID(int photoID)
        {
            return dal.PrePhotoID(photoID);
        }

        /// <summary>
        /// 个人相册上一张照片按时间排序 从新到旧
        /// </summary>
        /// <param name="photoID"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int PrePhotoID(int photoID, int UserID)
        {
            return dal.PrePhotoID(photoID, UserID);
        }

        /// <summary>
        /// 取照片序数
        /// </summary>
        /// <param name="photoID"></param>
        /// <returns></returns>
        public int TheNumber(int photoID)
        {
            return dal.TheNumber(photoID);
        }

        /// <summary>
        /// 获取照片在个人相册的序数按时间排序 新照片排最前
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="photoID"></param>
        /// <returns></returns>
        public int TheNumber(int photoID, int UserID)
        {
            return dal.TheNumber(photoID, UserID);
        }

        public int Lock(int PhotoID)
        {
            // Lock and unLock each forward the photo ID to their own data method and return its
            // integer result.
            return dal.Lock(PhotoID);
        }

        public int unLock(int PhotoID)
        {
            return dal.unLock(PhotoID);
        }

        /// <summary>
        /// 是否做为朋友的封面
        /// </summary>
        public void SetCover(int photoID, int UserID, bool tf)
        {
             // Returns nothing; tf is forwarded as given.
             dal.SetCover(photoID, UserID, tf);
        }


        //取用户是否有当前照片的预览权限
        public int HeadCount(int PhotoID, int UserID)
        {
            // Returns the data layer's count as an int rather than a bool.
            return dal.HeadCount(PhotoID, UserID);
        }

        public List<SollaDor.Model.PhotoInfo> GroupInfoList(int GroupID)
        {
            return dal.GroupInfoList(GroupID);
        }

        /// <summary>
        /// 获取相册下照片列表
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.PhotoInfo> getInfoList(int ProTypeID, int MtypeID, int Page, int PhotoType, int topNum, string title)
        {
            // ProTypeID and MtypeID take the places of the album and user filters of InfoList; the
            // other four values go through in the same positions.
            return dal.getInfoList(ProTypeID, MtypeID, Page, PhotoType, topNum, title);
        }
    }
}
