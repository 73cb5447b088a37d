using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Remoting.Lifetime;
using System.Transactions;
using SollaDor.Config;
using SollaDor.Model;
using System.Web;
namespace SollaDor.Factory
{
    /// <summary>
    /// Household-ledger contract. Every call is scoped by UserID, so one user's entries are never
    /// addressed by ID alone.
    /// </summary>
    public interface IBill
    {
        /// <summary>
        /// 生活账本列表信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="t">类型-1为收支,0为支出,1为收入</param>
        /// <param name="r">时间角度-为空时默认为当月</param>
        /// <param name="f">日期-为空时默认为今天</param>
        /// <param name="classID">分类ID</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页数目</param>
        /// <param name="RecordCount">共计记录数</param>
        /// <param name="PageCount">共计页数</param>
        /// <returns></returns>
        DataTable BillPage(int UserID, int t, string r, string f, int classID, int PageIndex, int PageSize, out int RecordCount, out int PageCount);
        /// <summary>
        /// 生活账本分类名称
        /// </summary>
        /// <param name="ClassID">分类ID</param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        string GetClassName(int ClassID, int UserID);
        /// <summary>
        /// 添加生活账本信息
        /// </summary>
        /// <param name="bID">信息ID-为0表示添加,为1表示编辑</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="bName">名称</param>
        /// <param name="bType">类型</param>
        /// <param name="bmoney">费用金额</param>
        /// <param name="billTime">发生时间</param>
        /// <param name="ClassID">所属分类ID</param>
        /// <param name="fID">所属家庭ID(预留)</param>
        /// <param name="Content">备注信息</param>
        /// <param name="isPub">是否公开-默认为公开</param>
        /// <returns></returns>
        int addBill(int bID, int UserID, string bName, int bType, double bmoney, DateTime billTime, int ClassID, int fID, string Content, int isPub);
        /// <summary>
        /// 生活账本家庭名称
        /// </summary>
        /// <param name="fID">家庭ID</param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        string GetFamily(int fID, int UserID);
        /// <summary>
        /// 获得家庭分类列表信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns></returns>
        IDataReader GetFamilyList(int UserID);
        /// <summary>
        /// 获得分类列表信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns></returns>
        IDataReader GetClassList(int UserID);
        /// <summary>
        /// 获取生活账本信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="ID">账本ID</param>
        /// <returns></returns>
        IDataReader GetBillInfo(int UserID, int ID);
        /// <summary>
        /// 删除生活账本信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="ID">账本ID</param>
        /// <returns></returns>
        int DelBillInfo(int UserID, int ID);
        /// <summary>
        /// 删除分类信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="ID">要删除的分类ID</param>
        /// <returns></returns>
        int DelClassInfo(int UserID, int ID);
        /// <summary>
        /// 删除家庭分类信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="ID">要删除的家庭分类ID</param>
        /// <returns></returns>
        int DelFamilyInfo(int UserID, int ID);
        /// <summary>
        /// 添加分类信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="cName">要添加的分类名称</param>
        /// <returns></returns>
        int addbillClass(int UserID, string cName);
        /// <summary>
        /// 添加家庭分类信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="cName">待添加家庭分类名称</param>
        /// <returns></returns>
        int addbillfamily(int UserID, string cName);
        /// <summary>
        /// 更改分类名称
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="cName">分类名称</param>
        /// <param name="id">修改的分类ID</param>
        /// <returns></returns>
        int EditbillClass(int UserID, string cName, int id);
        /// <summary>
        /// 更改家庭分类名称
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="cName">分类名称</param>
        /// <param name="id">修改的分类ID</param>
        /// <returns></returns>
        int EditbillFamily(int UserID, string cName, int id);
        /// <summary>
        /// 获取统计信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="Num">最近月数</param>
        /// <returns></returns>
        double GetBillStat(int UserID,int Num);
    }
}
