using System.Data;
using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    /// 分享类
    /// </summary>
    public class Share
    {
        private IShare dal;

        public Share()
        {
            dal = DataAccess.CreateShare();
        }

        /// <summary>
        /// 分享
        /// </summary>
        /// <param name="Info">分享信息类</param>
        /// <returns></returns>
        public int Add(ShareInfo Info)
        {
            return dal.Add(Info);
        }
        /// <summary>
        /// 分享删除
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int Del(int ID)
        {
            return dal.Del(ID);
        }
        public int Del(int ID, int UserID)
        {
            return dal.Del(ID, UserID);
        }

        /// <summary>
        /// 分享评论总数
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int CommentsCount(int ID)
        {
            return dal.CommentsCount(ID);
        }

        /// <summary>
        /// 增加分享评论次数
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public void AddComments(int ID)
        {
            dal.AddComments(ID);
        }

        /// <summary>
        /// 取得分享信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public ShareInfo Info(int ID)
        {
            return dal.Info(ID);
        }

        /// <summary>
        /// 相册分享数量
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int AlbumCount(int ID)
        {
            return dal.AlbumCount(ID);
        }

        /// <summary>
        /// 相册首页图片
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string AlbumIndexPic(int ID)
        {
            return dal.AlbumIndexPic(ID);
        }

        /// <summary>
        /// 取分享图片
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string PhotoURL(int ID)
        {
            return dal.PhotoURL(ID);
        }

        /// <summary>
        /// 分享评论列表
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IDataReader ShareCommentList(int ID)
        {
            return dal.ShareCommentList(ID);
        }

        /// <summary>
        /// 发表评论
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="UserID"></param>
        /// <param name="Content"></param>
        /// <param name="isLock"></param>
        public void PostComment(int ID, int UserID, string Content, int isLock)
        {
            dal.PostComment(ID, UserID, Content, isLock);
        }

        /// <summary>
        /// 删除评论
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="Userid"></param>
        public void DelComment(int ID, int Userid)
        {
            dal.DelComment(ID, Userid);
        }

        /// <summary>
        /// 分享添加到数据库
        /// </summary>
        /// <param name="info"></param>
        public void AddShareTable(ShareInfo info)
        {
            dal.AddShareTable(info);
        }
        
        public string GetURLAddress(int Id)
        {
            return dal.GetURLAddress(Id);
        }

        public int GetCaseID(int id)
        {
            return dal.GetCaseID(id);
        }
    }
}
