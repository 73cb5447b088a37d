using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    /// <summary>
    /// News contract.
    /// </summary>
    public interface INews
    {
        /// <summary>
        /// 获取新闻分类
        /// </summary>
        /// <param name="ParentID">父ID</param>
        /// <returns></returns>
        IDataReader GetNewsClass(int ParentID);
        /// <summary>
        /// 获取新闻分类-作图表显示用
        /// </summary>
        /// <param name="ParentID"></param>
        /// <returns></returns>
        DataTable GetNewsClassD(int ParentID);
        /// <summary>
        /// 获取新闻信息
        /// </summary>
        /// <param name="NewsID"></param>
        /// <param name="Num">更新字段判断</param>
        /// <returns></returns>
        NewsInfo GetNewsId(int NewsID, int Num);
        /// <summary>
        /// 新闻添加评论
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="NewsID"></param>
        /// <param name="Content"></param>
        /// <returns></returns>
        int InsertNewsComment(int UserID, int NewsID, string Content);
        /// <summary>
        ///获取新闻列表
        /// </summary>
        /// <param name="Num">显示个数</param>
        /// <param name="isSys">状态码，1-表示系统新闻</param>
        /// <returns></returns>
        DataTable GetSysNews(int Num, int isSys);
        /// <summary>
        /// 删除新闻
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="flg"></param>
        /// <returns></returns>
        int DelNews(int ID, int flg);
        /// <summary>
        /// 删除新闻评论
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ID">新闻评论ID</param>
        void DelNewsComment(int UserID, int ID);
        /// <summary>
        /// 修改新闻
        /// </summary>
        /// <param name="ns"></param>
        /// <param name="NewsID">要修改的新闻</param>
        /// <returns></returns>
        int UpdateNews(NewsInfo ns, int NewsID);
        /// <summary>
        /// 删除新闻（级联方式）
        /// </summary>
        /// <param name="NewsID"></param>
        /// <returns></returns>
        int DeleteNews(int NewsID);

        /// <summary>
        /// 根据ID获取新闻分类
        /// </summary>
        /// <param name="ParentID"></param>
        /// <returns></returns>
        DataTable GetNewsClassID(int ID);
        /// <summary>
        /// 修改分类名称
        /// </summary>
        /// <param name="className"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        int UpdateNewsClassID(string className, int ID);
    }
}
