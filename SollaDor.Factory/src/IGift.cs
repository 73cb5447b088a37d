using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;

namespace SollaDor.Factory
{
    /// <summary>
    /// Gift contract. It covers the catalog, gifts sent between users, and admin upkeep of gifts
    /// and categories.
    /// </summary>
    public interface IGift
    {
        /// <summary>
        /// classID and n are strings passed through as filters. The out values fill the pager.
        /// </summary>
        DataTable GiftListPage(int UserID, string classID, string n, int PageIndex, int PageSize, out int RecordCount, out int PageCount);
        /// <summary>
        /// 礼品信息
        /// </summary>
        /// <param name="ID">礼品编号</param>
        /// <returns></returns>
        IDataReader GiftInfo(int ID);
        /// <summary>
        /// 获取送礼品的人信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        IDataReader GiftUserInfo(int ID);
        /// <summary>
        /// 赠送礼品
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="gID"></param>
        /// <param name="SendUserID"></param>
        /// <param name="pType"></param>
        /// <param name="Content"></param>
        /// <param name="CreatTime"></param>
        /// <returns></returns>
        int SaveGift(int UserID, int gID, int SendUserID, int pType, string Content, DateTime CreatTime);

        /// <summary>
        /// 显示朋友送的礼品列表
        /// </summary>
        /// <param name="t"></param>
        /// <param name="UserID"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <returns></returns>
        DataTable ShowGiftList(string t, int UserID, int PageIndex, int PageSize, out int RecordCount, out int PageCount);
        /// <summary>
        /// 删除礼品
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        int DelGift(int UserID, int ID);
        /// <summary>
        /// 获取礼品类型信息
        /// </summary>
        /// <returns></returns>
        IDataReader GetGiftClass();
        /// <summary>
        /// 根据ID获取礼品类型信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        DataTable getGiftClassID(int ID);
        /// <summary>
        /// 锁定礼品和解锁礼品(0为锁定，1为解锁)
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="flg"></param>
        /// <param name="isdel"></param>
        /// <returns></returns>
        int LockGift(int ID,int flg,int isdel);
        /// <summary>
        /// GID names the gift being saved, which keeps adding and updating on one call.
        /// </summary>
        int addGift(string GName, string Picture, int point, string Content, int ClassID, int GID);
        /// <summary>
        /// 修改礼品类型名称
        /// </summary>
        /// <param name="className"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        int UpdateGiftClassID(string className, int id);
        DataTable GetGiftClassT();
        int DelGiftClass(int id);
    }
}
