/*
 * Forwards photo lasso records to an IPhotoLasso data object from the factory. Records can be
 * added, deleted, read singly, or listed per photo, per album, for a user's friends or for a user.
 * Each method returns the data object's result unchanged.
 */
using System.Collections.Generic;

namespace SollaDor.Home
{
    public class PhotoLasso
    {
        private SollaDor.Factory.IPhotoLasso dal;
        public PhotoLasso()
        {
            dal = SollaDor.Factory.DataAccess.CreatePhotoLasso();
        }

        public int Add(SollaDor.Model.PhotoLassoInfo Info)
        {
            return dal.Add(Info);
        }

        public int Del(int ID, int UserID, int FriendID)
        {
            // Takes the record ID, the user and the friend; all three reach the data layer, which
            // decides what count to return.
            return dal.Del(ID, UserID, FriendID);
        }

        public SollaDor.Model.PhotoLassoInfo Info(int ID)
        {
            return dal.Info(ID);
        }


        /// <summary>
        /// 获取单张照片列表
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.PhotoLassoInfo> InfoList(int PhotoID)
        {
            return dal.InfoList(PhotoID);
        }

        /// <summary>
        /// 获取相册框选信息
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.PhotoLassoInfo> AlbumLasso(int AlbumID)
        {
            return dal.AlbumLasso(AlbumID);
        }

        /// <summary>
        /// 获取朋友照片
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.PhotoLassoInfo> FriendInfoList(int UserID)
        {
            return dal.FriendInfoList(UserID);
        }


        /// <summary>
        /// 获取用户照片(isSelf==true)
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.PhotoLassoInfo> UserInfoList(int UserID,bool isSelf)
        {
            // isSelf is forwarded unchanged, so only the data layer decides what true changes.
            return dal.UserInfoList(UserID,isSelf);
        }
    }
}
