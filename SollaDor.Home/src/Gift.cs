using System;
using System.Data;

using SollaDor.Factory;
using SollaDor.Common;

namespace SollaDor.Home
{
    /// <summary>
    /// 礼物类
    /// </summary>
    public class Gift
    {
        private IGift dal;

        public Gift()
        {
            dal = DataAccess.CreateGift();
        }

        #region　方法
        /// <summary>
        /// 礼物分页方法
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="classID"></param>
        /// <param name="n"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <returns></returns>
        public DataTable GiftListPage(int UserID, string classID, string n, int PageIndex, int PageSize, out int RecordCount, out int PageCount)
        {
            return dal.GiftListPage(UserID, classID, n, PageIndex, PageSize, out RecordCount, out  PageCount);
        }
        /// <summary>
        /// 提前加载礼物信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IDataReader GiftInfo(int ID)
        {
            return dal.GiftInfo(ID);
        }
        /// <summary>
        /// 接受礼物信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IDataReader GiftUserInfo(int ID)
        {
            return dal.GiftUserInfo(ID);
        }
        /// <summary>
        /// 保存礼物
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="gID"></param>
        /// <param name="SendUserID"></param>
        /// <param name="pType"></param>
        /// <param name="Content"></param>
        /// <param name="CreatTime"></param>
        /// <returns></returns>
        public int SaveGift(int UserID,int gID,int SendUserID,int pType, string Content, DateTime CreatTime)
        {
            return dal.SaveGift(UserID,gID,SendUserID,pType,Content,CreatTime);
        }
        /// <summary>
        /// 礼物记录显示
        /// </summary>
        /// <param name="t"></param>
        /// <param name="UserID"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <returns></returns>
        public DataTable ShowGiftList(string t, int UserID, int PageIndex, int PageSize, out int RecordCount, out int PageCount)
        {
            return dal.ShowGiftList(t, UserID, PageIndex, PageSize, out RecordCount, out PageCount);
        }
        /// <summary>
        /// 删除礼物
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int DelGift(int UserID, int ID)
        {
            return dal.DelGift(UserID, ID);
        }

        /// <summary>
        /// 获取礼物分类加载内容
        /// </summary>
        /// <returns></returns>
        public IDataReader GetGiftClass()
        {
            return dal.GetGiftClass();
        }
        /// <summary>
        /// 取得对应的名称
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DataTable getGiftClassID(int ID)
        {
            return dal.getGiftClassID(ID);
        }
        /// <summary>
        /// 获取类T表内容
        /// </summary>
        /// <returns></returns>
        public DataTable GetGiftClassT()
        {
            return dal.GetGiftClassT();
        }
        /// <summary>
        /// 删除类
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DelGiftClass(int id)
        {
            return dal.DelGiftClass(id);
        }

        /// <summary>
        /// 礼物锁定
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="flg"></param>
        /// <param name="isdel"></param>
        /// <returns></returns>
        public int LockGift(int ID,int flg, int isdel)
        {
            return dal.LockGift(ID,flg,isdel);
        }
        /// <summary>
        /// 添加礼物
        /// </summary>
        /// <param name="GName"></param>
        /// <param name="Picture"></param>
        /// <param name="point"></param>
        /// <param name="Content"></param>
        /// <param name="ClassID"></param>
        /// <param name="GID"></param>
        /// <returns></returns>
        public int addGift(string GName,string Picture,int point, string Content, int ClassID, int GID)
        {
            return dal.addGift(GName,Picture,point,Content,ClassID,GID);
        }
        /// <summary>
        /// 更新加类
        /// </summary>
        /// <param name="className"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public int UpdateGiftClassID(string className, int id)
        {
            return dal.UpdateGiftClassID(className, id);
        }
        #endregion
    }
}
