using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
using System.Collections.Generic;

namespace SollaDor.Factory
{
    /// <summary>
    /// Blog contract. The isdraft flag chooses between published entries and drafts.
    /// </summary>
    public interface IBlog
    {
        /// <summary>
        /// 取得日志。
        /// </summary>
        /// <param name="blogid">日志ID</param>
        /// <param name="isdraft">是否草稿</param>
        /// <returns></returns>
        BlogInfo GetBlog(int blogid, bool isdraft);
        /// <summary>
        /// 发表日志。
        /// </summary>
        /// <param name="info">日志实体</param>
        /// <param name="isdraft">是否草稿</param>
        /// <returns></returns>
        int Deliver(BlogInfo info, bool isdraft);
        /// <summary>
        /// 编辑草稿。
        /// </summary>
        /// <param name="info">日志实体</param>
        /// <param name="draftSate">发布状态【0:不 发布;1:重新发布;2发布】</param>
        /// <returns></returns>
        int Edit(BlogInfo info, int draftSate);
        /// <summary>
        /// 评论日志。
        /// </summary>
        /// <param name="blogid">日志ID</param>
        /// <param name="userid">评论者</param>
        /// <param name="content">内容</param>
        /// <returns></returns>
        int CommentsBlog(int blogid, int userid, string content);
        /// <summary>
        /// 删除日志评论。
        /// </summary>
        /// <param name="userid">操作者</param>
        /// <param name="commentid">评论ID</param>
        /// <returns></returns>
        int DelComment(int userid, int commentid);
        /// <summary>
        /// 删除日志。
        /// </summary>
        /// <param name="blogid">日志ID</param>
        /// <returns></returns>
        int DelBlog(int userid, int blogid, bool isAdmin);
        /// <summary>
        /// 日志推荐值加减操作。
        /// </summary>
        /// <param name="t">【1：加；-1：减】</param>
        /// <param name="blogId">日志ID</param>
        /// <returns></returns>
        int Rec(int t, int blogId);
        /// <summary>
        /// 发布草稿。（用户使用，双重验证）
        /// </summary>
        /// <param name="userid">操作者</param>
        /// <param name="draftid">草稿ID</param>
        /// <returns></returns>
        int DeliverDraft(int userid, int draftid);
        /// <summary>
        /// 删除草稿（用户使用，双重验证）。
        /// </summary>
        /// <param name="userid">操作者</param>
        /// <param name="draftid">草稿ID</param>
        /// <returns></returns>
        int DelDraft(int userid, int draftid);
        /// <summary>
        /// 取得展示页面相关所有信息（日志信息与评论信息）。【正确或错误都返回。】
        /// 如果为正确，[reads]【日志实体】、[comment]【评论列表】属性为数据库值；
        ///				如果为错误，[reads]【null】、[comment]【null】属性。
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="blogId">日志ID</param>
        /// <param name="increaseReads">在取得日志实时，是否增长阅读数</param>
        /// <returns></returns>
        int GetAllInfo(int userId, int blogId, bool increaseReads, out BlogInfo blogInf, out List<BlogCommentInfo> comment);
        /// <summary>
        /// 用户(足迹)，增加动态显示
        /// </summary>
        /// <param name="BlogID"></param>
        /// <param name="UserID"></param>
        void UpdateBlogFoot(int BlogID, int UserID);
        /// <summary>
        /// 搜索日志。
        /// </summary>
        /// <param name="searchCondition">搜索条件【1：根据用户名；2：根据日志标题】</param>
        /// <param name="keyword">关键字</param>
        /// <param name="orderType">搜索类型【1：阅读数排序；2：推荐排序；3：最新排序】</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="pageSize">每页显示几行</param>
        /// <param name="recordCount">返回记录总数</param>
        /// <param name="pageCount">总页数</param>
        /// <returns></returns>
        DataTable Search(int searchCondition, string keyword, int orderType, int pageIndex, int pageSize, out int recordCount, out int pageCount);
        /// <summary>
        /// 对日志进行加锁，或者解锁
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="blogId">日志ID</param>
        /// <param name="lockSate">加锁，或解锁</param>
        /// <returns></returns>
        int ChangeLock(int userId, int blogId, bool lockSate);

        //日志列表(topnum为每页条数,page从1开始,blogType:-1所有,0个人,1团体)
        List<BlogInfo> getAllByUserId(int UserID, int page);
        List<BlogInfo> getAllByUserId(int UserID, int topnum, int page, int blogType);
        List<BlogInfo> getBlogByUserId(int UserID, int topnum, int page);
        BlogInfo getByTypeID(int BlogID, int userID);
        int updateBlogReads(int BlogID);
        int UserBlogCount(int userID, int blogtype);
        List<BCommentInfo> getCommentById(int blogID, int Page);
        List<BlogInfo> getAllByblogId(int topNum, int Page, int blogType);
        List<BlogInfo> getBySome(int topnum, int page, string username, string title, string content, string posttime, string orderName, int blogtype);
        int getBySomeCount(string username, string title, string content, string posttime, string orderName, int blogtype);
    }
}
