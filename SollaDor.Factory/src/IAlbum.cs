/*
 * Declares the album operations that DataAccess.CreateAlbum loads an implementation of. These
 * cover editing, deletion, counts, path and cover lookups, and album lists by owner, friend circle
 * or group.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using SollaDor.Model;
using System.Collections.Generic;
namespace SollaDor.Factory
{
    /// <summary>
    /// Example for getByUserID: topnum 12 and page 2 ask for that user's 13th to 24th albums.
    /// </summary>
    public interface IAlbum
    {
        //添加相册
        int Add(AlbumInfo Info);
        //编辑相册
        int Edit(AlbumInfo Info);
        //删除相册-----没有权限验证的删除
        int Del(int AlbumID);
        //删除相册-----有权限验证的删除
        int Del(int AlbumID,int UserID);
        //获取相册照片数
        int Count(int AlbumID);
        //获取相册路径
        string A_s_PPath(int AlubmID);
        //获取相册信息
        AlbumInfo Info(int AlbumID);
        //获取相册列表
        List<AlbumInfo> AlbumList(int UserID);
        //获取最大相册ID
        int LastAlbumID(int UserID);
        //获取最新相册封面
        string CoverPath(int AlbumID);
        //获取好友相册列表
        List<AlbumInfo> FriendAlbumList(int UserID);
        //获取群组相册列表
        List<AlbumInfo> GroupAlbumList(int GroupID);
        //用户的相册,topnum条一页,page从1开始
        List<AlbumInfo> getByUserID(int userID, int topnum, int page);
    }
}
