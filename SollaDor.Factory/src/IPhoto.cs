/*
 * Photo contract on PhotoInfo covering upload and edit, view and comment counters, deletion, cover
 * and lock flags, head-image lists, and browsing by album, user, group or region. NextPhotoID,
 * PrePhotoID and TheNumber come in pairs: one takes just the photo ID, and the other adds UserID
 * to narrow the set they move through.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using SollaDor.Model;
namespace SollaDor.Factory
{
    /// <summary>
    /// Example for the paged InfoList: AlbumID 0 with UserID 5 lists user 5's photos across all
    /// albums, 20 per page when topNum is 20, filtered by the title keyword. getInfoList works the
    /// same way, with 0 meaning any province or city.
    /// </summary>
    public interface IPhoto
    {
        //添加照片信息
        int Add(PhotoInfo Info);
        //编辑照片信息
        int Edit(PhotoInfo Info);
        //记数.
        int AddViews(int PhotoID);
        //记数.
        int AddComm(int PhotoID);
        //查看了多少次
        int ViewsCount(int PhotoID);
        //评论多少次
        int CommCount(int PhotoID);
        //删除照片-----没有权限验证
        int Del(int PhotoID);
        //删除照片-----有权限验证
        int Del(int PhotoID,int UploadUser);
        //获取缩略图路径
        string NonceHead(int UserID);
        //获取照片信息
        PhotoInfo Info(int PhotoID);
        //相册照片列表
        List<PhotoInfo> InfoList(int AlbumID);
        //相册照片列表
        List<PhotoInfo> InfoList(int AlbumID, int UserID);
        //个人相册照片总数
        int PhotoCount(int photoID);
        //下一张
        int NextPhotoID(int photoID);
        //下一张,带用户ID,缩小数据集范围
        int NextPhotoID(int photoID ,int UserID);
        //上一张
        int PrePhotoID(int photoID);
        //上一张,带用户ID,缩小数据集范围
        int PrePhotoID(int photoID, int UserID);
        //是第几张
        int TheNumber(int photoID);
        //是第几张,带用户ID,缩小数据集范围
        int TheNumber(int photoID, int UserID);
        //设置成封面
        void SetCover(int photoID, int UserID,bool tf);
        //头像相册列表
        List<PhotoInfo> HeadInfoList(int AlbumID, int UserID);
        //锁定
        int Lock(int PhotoID);
        //解除锁定
        int unLock(int PhotoID);
        //用户头像总数
        int HeadCount(int PhotoID, int UserID);
        //群组相册列表
        List<PhotoInfo> GroupInfoList(int GroupID);
        //用户上传的相册照片
        List<PhotoInfo> InfoListD(int UserID);
        //用户上传的相册照片数
        int UserPhotoCount(int UserID);
        //相册照片分页列表(AlbumID、UserID为0时不限,topNum为每页条数,title为描述关键字)
        List<PhotoInfo> InfoList(int AlbumID, int UserID, int Page, int PhotoType, int topNum, string title);
        //按上传者所在省(ProTypeID)、市(MtypeID)的照片分页列表,0为不限
        List<PhotoInfo> getInfoList(int ProTypeID, int MtypeID, int Page, int PhotoType, int topNum, string title);


    }
}
