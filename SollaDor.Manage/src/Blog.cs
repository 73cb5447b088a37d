/*
 * Blog administration is handled here: a paged search, locking, deleting and a Rec call, each
 * passed unchanged to an IBlog that the data-access factory creates in the constructor.
 */
using System.Data;

namespace SollaDor.Manage
{
    public class Blog
    {
        private SollaDor.Factory.IBlog dal;
        public Blog()
        {
            dal = SollaDor.Factory.DataAccess.CreateBlog();
        }
        /// <summary>
        /// recordCount and pageCount are filled by the data layer and handed back through the out
        /// parameters.
        /// </summary>
        public DataTable Search(int searchCondition, string keyword, int orderType, int pageIndex, int pageSize, out int recordCount, out int pageCount)
        {
            return dal.Search(searchCondition, keyword, orderType, pageIndex, pageSize, out recordCount, out pageCount);
        }
        public int ChangeLock(int userId, int blogId, bool lockSate)
        {
            return dal.ChangeLock(userId, blogId, lockSate);
        }
        public int Delete(int userId, int blogId)
        {
            // Always passes true as DelBlog's third argument, so callers cannot choose another
            // value.
            return dal.DelBlog(userId, blogId, true);
        }
        public int Rec(int t,int blogId)
        {
            return dal.Rec(t,blogId);
        }
    }
}
