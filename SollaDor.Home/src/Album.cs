/*
 * Exposes album operations by forwarding each call to an IAlbum data object that the constructor
 * gets from the DataAccess factory. Most methods pass their arguments and results through
 * unchanged. Del also cleans up files: it lists the album's photos through Photo and removes each
 * photo file before deleting the album row. CoverPath replaces an empty cover path with the
 * current skin's default image.
 */
using System;
using System.Collections.Generic;

namespace SollaDor.Home
{
    public class Album
    {
        /// <summary>
        /// Set once per instance in the constructor and used by every method, so each new Album
        /// asks the factory for its own data object.
        /// </summary>
        private SollaDor.Factory.IAlbum dal;
        public Album()
        {
            dal = SollaDor.Factory.DataAccess.CreateAlbum();
        }

        public List<SollaDor.Model.AlbumInfo> getByUserID(int userID, int topnum, int page)
        {
            return dal.getByUserID(userID, topnum, page);
        }

        public int Add(SollaDor.Model.AlbumInfo Info)
        {
            return dal.Add(Info);
        }

        public int Edit(SollaDor.Model.AlbumInfo Info)
        {
            return dal.Edit(Info);
        }

        public int Del(int AlbumID)
        {
            /****************************************
             删除相册
             *删除相册里的照片(auto)
             ***************************************/
            Photo pho = new Photo();
            // Calls the three-argument Photo.InfoList overload with 0 as UserID and 1 as Page, so
            // each photo's FilePath is known before the album row is deleted.
            List<SollaDor.Model.PhotoInfo> phoList = pho.InfoList(AlbumID, 0, 1);
            for (int i = 0; i < phoList.Count; i++)
            {
                SollaDor.Model.PhotoInfo phoInfo=phoList[i];
                // PhotoType 1 and 0 pass their type as the second DelFile argument; a photo of any
                // other type keeps its file.
                if (phoInfo.PhotoType == 1)
                {
                    SollaDor.Common.Public.DelFile(phoInfo.FilePath, 1);
                }
                else if (phoInfo.PhotoType == 0)
                {
                    SollaDor.Common.Public.DelFile(phoInfo.FilePath, 0);
                }
            }
            // Runs after the file loop, so the photo files are already removed whatever count this
            // returns.
            int Effect = dal.Del(AlbumID);


            return Effect;
        }

        public int Del(int AlbumID, int UserID)
        {
            return dal.Del(AlbumID, UserID);
        }

        public int Count(int AlbumID)
        {
            return dal.Count(AlbumID);
        }

        private string A_s_PPath(int AlubmID)
        {
            return dal.A_s_PPath(AlubmID);
        }
        /// <summary>
        /// 获取相册相关信息
        /// </summary>
        /// <param name="AlbumID"></param>
        /// <returns></returns>
        public SollaDor.Model.AlbumInfo Info(int AlbumID)
        {
            return dal.Info(AlbumID);
        }

        /// <summary>
        /// 获取用户的所有相册列表
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public List<SollaDor.Model.AlbumInfo> AlbumList(int UserID)
        {
            return dal.AlbumList(UserID);
        }

        /// <summary>
        /// 获取登录用户朋友的所有相册
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public List<SollaDor.Model.AlbumInfo> FriendAlbumList(int UserID)
        {
            return dal.FriendAlbumList(UserID);
        }

        /// <summary>
        /// 取AlbumID最大值
        /// </summary>
        /// <returns></returns>
        public int LastAlbumID(int UserID)
        {
            return dal.LastAlbumID(UserID);
        }

        /// <summary>
        /// 读取相片路径
        /// </summary>
        /// <returns></returns>
        public string CoverPath(int AlbumID)
        {
            string CoverPath = dal.CoverPath(AlbumID);
            // Null and empty both fall back to the default image under the current skin; for a
            // SkinStyle of "blue" the result is "/template/blue/images/000.jpg".
            if (string.IsNullOrEmpty(CoverPath))
            {
                return "/template/" + SollaDor.Config.UiConfig.SkinStyle + "/images/000.jpg";
            }
            else
            {

                return CoverPath;
            }
        }

        public List<SollaDor.Model.AlbumInfo> GroupAlbumList(int GroupID)
        {
            return dal.GroupAlbumList(GroupID);
        }
    }
}
