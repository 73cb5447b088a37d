/*
 * Contract for PhotoLassoInfo records: add, delete, lookup, and lists by photo, friend, album or
 * user.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using SollaDor.Model;
namespace SollaDor.Factory
{
   /// <summary>
   /// Del identifies a record by its ID together with UserID and FriendID.
   /// </summary>
   public interface IPhotoLasso
    {
       //添加照片圈陷信息
       int Add(PhotoLassoInfo Info);
        //删除照片圈陷信息
       int Del(int ID,int UserID,int FriendID);
        //获取照片圈陷信息
        PhotoLassoInfo Info(int ID);
        //相册照片列表
       List<PhotoLassoInfo> InfoList(int PhotoID);
        //好友照片圈陷列表
       List<PhotoLassoInfo> FriendInfoList(int UserID);
        //相册被圈陷的列表
       List<PhotoLassoInfo> AlbumLasso(int AlbumID);
        //个人相册所有的圈陷
       List<PhotoLassoInfo> UserInfoList(int UserID, bool isSelf);
    }
}
