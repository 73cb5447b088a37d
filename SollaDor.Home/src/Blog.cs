/*
 * Blog facade for reading, posting, editing and deleting posts and drafts, for comments and read
 * counts, for listings and for back-office searches. The constructor takes an IBlog from
 * DataAccess.CreateBlog, and the methods forward to it, mostly one-to-one. A few fix an argument
 * themselves: DelBlog always passes false as the third argument, and getByBlogID reuses GetBlog
 * with isdraft set to false.
 */
using System.Collections.Generic;
using SollaDor.Factory;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    ///Blog 的摘要说明
    /// </summary>
    public class Blog
    {
        /// <summary>
        /// Set in the constructor and shared by all calls on this instance.
        /// </summary>
        private IBlog dal;
        public Blog()
        {
            dal = DataAccess.CreateBlog();
        }
        /// <summary>
        /// 取得日志或草稿
        /// </summary>
        /// <param name="blogid"></param>
        /// <param name="isdraft"></param>
        /// <returns></returns>
        public BlogInfo GetBlog(int blogid, bool isdraft)
        {
            // The flag goes through unchanged; getByBlogID below is this same call with isdraft
            // fixed to false.
            return dal.GetBlog(blogid, isdraft);
        }
        /// <summary>
        /// 发表日志或草稿
        /// </summary>
        /// <param name="info"></param>
        /// <param name="isdraft"></param>
        /// <returns></returns>
        public int Deliver(BlogInfo info, bool isdraft)
        {
            return dal.Deliver(info, isdraft);
        }
        /// <summary>
        /// draftSate is an int, unlike the bool isdraft used by GetBlog and Deliver, and it is
        /// passed on without conversion.
        /// </summary>
        public int Edit(BlogInfo info, int draftSate)
        {
            return dal.Edit(info, draftSate);
        }
        public int CommentsBlog(int blogid, int userid, string content)
        {
            return dal.CommentsBlog(blogid, userid, content);
        }
        public int DelComment(int userid, int commentid)
        {
            return dal.DelComment(userid, commentid);
        }
        public int DelBlog(int userid, int blogid)
        {
            // Callers cannot choose the third argument: it is always false here, so no other value
            // of it can be reached through this class.
            return dal.DelBlog(userid, blogid, false);
        }
        public int DeliverDraft(int userid, int draftid)
        {
            return dal.DeliverDraft(userid, draftid);
        }
        public int DelDraft(int userid, int draftid)
        {
            return dal.DelDraft(userid, draftid);
        }
        public int GetAllInfo(int userId, int blogId, bool increaseReads, out BlogInfo blogInf, out List<BlogCommentInfo> comment)
        {
            // One data-layer call fills blogInf and comment as out parameters; increaseReads is
            // forwarded untouched, and the int result is returned as the data layer gives it.
            return dal.GetAllInfo(userId, blogId, increaseReads, out blogInf, out comment);
        }
        public void UpdateBlogFoot(int BlogID, int UserID)
        {
            dal.UpdateBlogFoot(BlogID, UserID);
        }

        /// <summary>
        /// 获取最新的日志
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="page">页面 如：1</param>
        /// <returns>返回List<BlogInfo>集合</returns>
        public List<BlogInfo> getAllByUserID(int UserID, int page)
        {
            // This two-argument overload and the four-argument one below share the name
            // getAllByUserID, and both reach dal.getAllByUserId, passing different sets of
            // arguments.
            return dal.getAllByUserId(UserID, page);
        }

        /// <summary>
        /// 获取最新的日志
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="topnum">取出几条数据</param>
        /// <param name="page">页码</param>
        /// <returns></returns>
        public List<BlogInfo> getBlogByUserId(int UserID, int topnum, int page)
        {
            // topnum and page go through unchanged; the data layer decides which rows they select.
            return dal.getBlogByUserId(UserID, topnum, page);
        }

        /// <summary>
        /// 获取最新的日志
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="topnum">取出几条数据</param>
        /// <param name="page">页码</param>
        /// <param name="blogType">日志类型（-1：所有；0：个人；1：团体）</param>
        /// <returns></returns>
        public List<BlogInfo> getAllByUserID(int UserID, int topnum, int page, int blogType)
        {
            // blogType is forwarded without a range check, so values outside those listed above
            // reach the data layer as they are.
            return dal.getAllByUserId(UserID, topnum, page, blogType); ;
        }

        /// <summary>
        /// 根据日志ID来读取日志信息
        /// </summary>
        /// <param name="BlogID"></param>
        /// <returns></returns>
        public BlogInfo getByBlogID(int BlogID)
        {
            // Equivalent to GetBlog(BlogID, false).
            return dal.GetBlog(BlogID, false);
        }

        public BlogInfo getByTypeID(int BlogID, int userID)
        {
            return dal.getByTypeID(BlogID, userID);
        }
        /// <summary>
        /// 访问日志时自增1
        /// </summary>
        /// <param name="BlogID"></param>
        /// <returns></returns>
        public int updateBlogReads(int BlogID)
        {
            return dal.updateBlogReads(BlogID);
        }

        /// <summary>
        /// 统计指定类型的日志书
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="blogtype"></param>
        /// <returns></returns>
        public int UserBlogCount(int userID, int blogtype)
        {
            return dal.UserBlogCount(userID, blogtype);
        }

        /// <summary>
        /// 读取日志回复
        /// </summary>
        /// <param name="blogID"></param>
        /// <param name="Page"></param>
        /// <returns></returns>
        public List<BCommentInfo> getCommentById(int blogID, int Page)
        {
            return dal.getCommentById(blogID, Page);
        }

        /// <summary>
        /// 获取全部日志
        /// </summary>
        /// <param name="topNum"></param>
        /// <param name="Page"></param>
        /// <param name="blogType"></param>
        /// <returns></returns>
        public List<BlogInfo> getAllByblogId(int topNum, int Page, int blogType)
        {
            return dal.getAllByblogId(topNum, Page, blogType);
        }

        /// <summary>
        /// 根据搜索关键字，搜索日志(后台)
        /// </summary>
        public List<BlogInfo> getBySome(int topnum, int page, string username, string title, string content, string posttime, string orderName, int blogtype)
        {
            // getBySomeCount takes the same filters without topnum and page, so passing identical
            // values to both gives one page and its matching total.
            return dal.getBySome(topnum, page, username, title, content, posttime, orderName, blogtype);
        }

        /// <summary>
        /// 搜索日志结果统计(后台)
        /// </summary>
        public int getBySomeCount(string username, string title, string content, string posttime, string orderName, int blogtype)
        {
            // Keep these filter values identical to those given to getBySome, or the count will
            // not match the page.
            return dal.getBySomeCount(username, title, content, posttime, orderName, blogtype);
        }
    }
}
