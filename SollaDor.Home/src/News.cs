/*
 * Forwards news categories, articles and news comments to an INews data object from the factory.
 * GetNewsClass returns an IDataReader that this class does not keep, so the caller must close it.
 * GetNewsClassD takes the same ParentID argument and returns a DataTable. The remaining methods
 * pass their arguments and results through unchanged.
 */
using System.Data;
using SollaDor.Model;

namespace SollaDor.Home
{
    public class News
    {
        private SollaDor.Factory.INews dal;
        public News()
        {
            dal = SollaDor.Factory.DataAccess.CreateNews();
        }

        public IDataReader GetNewsClass(int ParentID)
        {
            return dal.GetNewsClass(ParentID);

        }

        public DataTable GetNewsClassD(int ParentID)
        {
            return dal.GetNewsClassD(ParentID);

        }

        //单条新闻信息
        public NewsInfo GetNewsId(int NewsID, int Num)
        {
            return dal.GetNewsId(NewsID, Num);

        }

        public int InsertNewsComment(int UserID, int NewsID, string Content)
        {
            return dal.InsertNewsComment(UserID, NewsID, Content);

        }

        public DataTable GetSysNews(int Num, int isSys)
        {
            return dal.GetSysNews(Num,isSys);
        }

        /// <summary>
        /// DelNews takes an extra flg and DeleteNews does not; each goes to its own data method.
        /// </summary>
        public int DelNews(int ID, int flg)
        {
            return dal.DelNews(ID, flg);
        }

        public void DelNewsComment(int UserID, int ID)
        {
            // Returns nothing, so a caller gets no count of removed comments.
            dal.DelNewsComment(UserID, ID);
 
        }

        public int UpdateNews(NewsInfo ns, int NewsID)
        {
            return dal.UpdateNews(ns, NewsID);
        }

        public int DeleteNews(int NewsID)
        {
            return dal.DeleteNews(NewsID);
        }

        public DataTable GetNewsClassID(int ID)
        {
            return dal.GetNewsClassID(ID);
        }

        public int UpdateNewsClassID(string className, int id)
        {
            return dal.UpdateNewsClassID(className, id);
        }
    }
}
