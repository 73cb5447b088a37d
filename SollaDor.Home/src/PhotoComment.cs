/*
 * Photo comment facade for adding and deleting comments, fetching one comment and listing
 * comments, each forwarded to an IPhotoComment from DataAccess.CreatePhotoComment.
 */
using System.Collections.Generic;
using SollaDor.Factory;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    ///PhotoComment 的摘要说明
    /// </summary>
    public class PhotoComment
    {
        private IPhotoComment dal;
        public PhotoComment()
        {
            dal = DataAccess.CreatePhotoComment();
        }
        /// <summary>
        /// 评论
        /// </summary>
        /// <param name="Info"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int Add(PhotoCommentInfo Info, int UserID)
        {
            return dal.Add(Info, UserID);
        }
        /// <summary>
        /// Of the two Del overloads, this one passes only the comment ID; the next one also passes
        /// UserID to the data layer.
        /// </summary>
        public int Del(int ID)
        {
            return dal.Del(ID);
        }
        public int Del(int ID, int UserID)
        {
            return dal.Del(ID, UserID);
        }
        public PhotoCommentInfo Info(int ID)
        {
            return dal.Info(ID);
        }
        public List<PhotoCommentInfo> InfoList(int PhotoID)
        {
            return dal.InfoList(PhotoID);
        }
        /// <summary>
        /// Lists by a comment ID rather than a photo ID, unlike InfoList above.
        /// </summary>
        public List<PhotoCommentInfo> CommentList(int CommentID)
        {
            return dal.CommentList(CommentID);
        }
    }
}
