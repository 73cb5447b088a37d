using SollaDor.Common;
using SollaDor.Factory;
using SollaDor.Model;
namespace SollaDor.Home
{
    public class ShareComment
    {
        /// <summary>
        /// Comment operations are forwarded unchanged to this data-access object.
        /// </summary>
        private IShareComment dal;

        public ShareComment()
        {
            dal =SollaDor.Factory.DataAccess.CreateShareComment();
        }


        /// <summary>
        /// 新增评论
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int Add(ShareCommentInfo Info)
        {
            return dal.Add(Info);
        }

        /// <summary>
        /// 删除评论
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int Del(int ID)
        {
            // Deletes without any owner check; the two-argument overload below also passes the
            // user id to the data layer.
            return dal.Del(ID);
        }

        /// <summary>
        /// 删除评论
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int Del(int ID, int UserID)
        {
            // Passes the user id with the comment id so the data layer can restrict deletion to
            // that user.
            return dal.Del(ID, UserID);
        }

        /// <summary>
        /// 评论信息详细
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public ShareCommentInfo Info(int ID)
        {
            return dal.Info(ID);
        }
    }
}
