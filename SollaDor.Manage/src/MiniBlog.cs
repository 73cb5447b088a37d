/*
 * Mini-blog administration is handled here: a paged search, updateMiniRec, locking and deleting,
 * each passed to an IMood that the factory creates in the constructor.
 */
using System.Data;

namespace SollaDor.Manage
{
    public class MiniBlog
    {
        private SollaDor.Factory.IMood dal;
        public MiniBlog()
        {
            dal = SollaDor.Factory.DataAccess.CreateMood();
        }

        public DataTable Search(int searchCondition, string keyword, int orderType, int pageIndex, int pageSize, out int recordCount, out int pageCount)
        {
            return dal.Search(searchCondition, keyword, orderType, pageIndex, pageSize, out recordCount, out pageCount);
        }
        /// <summary>
        /// Unlike the other methods, this returns nothing, so callers get no result back from the
        /// data layer.
        /// </summary>
        public void updateMiniRec(int ID, int NUM)
        {
            dal.updateMiniRec(ID, NUM);
        }
        public int ChangeLock(int userId, int miniBlogId, bool lockSate)
        {
            return dal.ChangeLock(userId, miniBlogId, lockSate);
        }
        public int Delete(int userId, int miniBlogId)
        {
            // Always passes true as DeleteMini's third argument, just as Blog.Delete does with
            // DelBlog.
            return dal.DeleteMini(userId, miniBlogId, true);
        }
    }
}
