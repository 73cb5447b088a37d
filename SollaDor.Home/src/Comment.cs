/*
 * Forwards comment listing, counting, adding and deleting to an IComment data object from the
 * factory. The id and Type pair names the commented item in the list, count and delete calls.
 */
using System;
using System.Data;

namespace SollaDor.Home
{
    public class Comment
    {
        private SollaDor.Factory.IComment dal;
        public Comment()
        {
            dal = SollaDor.Factory.DataAccess.CreateComment();
        }
        /// <summary>
        /// This class keeps no reference to the returned reader, so the caller must close it.
        /// </summary>
        public IDataReader GetCommentList(int id, string Type)
        {
            return dal.GetCommentList(id, Type);
        }
        public int GetCommentCount(int id, string Type)
        {
            return dal.GetCommentCount(id, Type);
        }
      
        public void DelComment(int UserID, int id, string Type)
        {
            dal.DelComment(UserID, id, Type);
        }

        //添加评论
        public int AddComment(int UserID, string Type, int InfoID, string Content, int CommentID)
        {
            return dal.AddComment(UserID, Type, InfoID, Content, CommentID);
        }
 
    }
}
