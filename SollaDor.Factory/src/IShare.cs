/*
 * Share contract on ShareInfo covering adding, deleting, comment counts and posting, album and
 * link lookups, and GetCaseID.
 */
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    /// <summary>
    /// AddShareTable returns nothing, unlike Add, which returns an int, so its outcome is not
    /// reported to callers.
    /// </summary>
    public interface IShare
    {
        //添加
        int Add(ShareInfo Info);
        //异常添加信息
        void AddShareTable(ShareInfo info);
        //删除-----没有权限验证的删除
        int Del(int ID);
        //删除-----有权限验证的删除
        int Del(int ID, int UserID);
        //统计评论数
        int CommentsCount(int ID);
        //增加评论数
        void AddComments(int ID);
        //分享信息
        ShareInfo Info(int ID);
        //分享的相片总数
        int AlbumCount(int ID);
        //分享的相片首页图片
        string AlbumIndexPic(int ID);
        //分享的链接地址
        string PhotoURL(int ID);
        //获取链接地址
        string GetURLAddress(int Id);
        //评论列表
        IDataReader ShareCommentList(int ID);
        //发表评论
        void PostComment(int ID, int UserID, string Content,int isLock);

        #region 评论处理函数
        /// <summary>
        /// Takes an ID and the acting user, in the same order as PostComment.
        /// </summary>
        void DelComment(int ID, int Userid);
        #endregion
        int GetCaseID(int id);
    }
}
