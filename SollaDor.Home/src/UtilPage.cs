using SollaDor.Model;
using SollaDor.Factory;
using System.Data;
using SollaDor.Common;

namespace SollaDor.Home
{
    /// <summary>
    /// UtilPage 的摘要说明
    /// </summary>
    public class UtilPage
    {
        /// <summary>
        /// A single shared instance serves every thread. Any implementation put here must tolerate
        /// concurrent calls.
        /// </summary>
        private static IUtilPage dal;

        /// <summary>
        /// The static constructor runs once, before the first static member is used. A factory
        /// failure there makes the type unusable for the rest of the AppDomain.
        /// </summary>
        static UtilPage()
        {
            dal = DataAccess.CreateUtilPage();
        }
        /// <summary>
        /// Kept only so the class can still be instantiated. Nothing is initialised here.
        /// </summary>
        public UtilPage()
        {
            
        }
        /// <summary>
        /// 通用分页（单表）
        /// </summary>
        /// <param name="pageCode">表或视图名称</param>
        /// <param name="pageIndex">分页索引页</param>
        /// <param name="pageSize">分页大小</param>
        /// <param name="recordCount">记录总数</param>
        /// <param name="pageCount">总页数</param>
        /// <param name="conditions">条件[SqlCondition[]]</param>
        /// <returns></returns>
        public static DataTable GetPage(string pageCode, int pageIndex, int pageSize, out int recordCount, out int pageCount, params SqlConditionInfo[] conditions)
        {
            return dal.GetPage(pageCode, pageIndex, pageSize, out recordCount, out pageCount, conditions);
        }

        /// <summary>
        /// 查找用户分页
        /// </summary>
        /// <param name="pr"></param>
        /// <param name="city"></param>
        /// <param name="beginYear"></param>
        /// <param name="endyear"></param>
        /// <param name="sex"></param>
        /// <param name="tx"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <param name="SqlCondition"></param>
        /// <returns></returns>
        public static DataTable GetUserPage(int pr, int city, int beginYear, int endyear, int sex, int tx, int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition)
        {
            return dal.GetUserPage(pr, city, beginYear, endyear, sex, tx, PageIndex, PageSize, out RecordCount, out PageCount, SqlCondition);
        }

        /// <summary>
        /// 获取分享分页数据
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <param name="SqlCondition"></param>
        /// <returns></returns>
        public static DataTable GetMinPage(int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition)
        {
            return dal.GetMinPage(PageIndex, PageSize, out RecordCount, out PageCount, SqlCondition);
        }
    }
}
