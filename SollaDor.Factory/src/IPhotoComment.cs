/*
 * Photo comment contract on PhotoCommentInfo. Add takes the acting UserID separately from the
 * comment.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using SollaDor.Model;
namespace SollaDor.Factory
{
    /// <summary>
    /// InfoList selects comments by PhotoID, while CommentList selects by a comment ID.
    /// </summary>
    public interface IPhotoComment
    {
        //添加照片评论
        int Add(PhotoCommentInfo Info,int UserID);
        //删除评论-------没有权限验证的删除
        int Del(int ID);
        //删除评论-------有权限验证的删除
        int Del(int ID, int UserID);
        //获取评论信息
        PhotoCommentInfo Info(int ID);
        //照片评论列表
        List<PhotoCommentInfo> InfoList(int PhotoID);
        //获取评论列表
        List<PhotoCommentInfo> CommentList(int CommentID);
       

    }
}
