using System.Data;
using System.Collections.Generic;

using SollaDor.Common;
using SollaDor.Factory;
using SollaDor.Model;

namespace SollaDor.Home
{
        /// <summary>
        /// 留言
        /// </summary>
    public class GBook
    {
        /// <summary>
        /// All members forward to this data-access object; the constructor is its only assignment,
        /// so every call assumes the factory returned a usable instance.
        /// </summary>
        private IGBook dal;

        public GBook()
        {
            dal = SollaDor.Factory.DataAccess.CreateGBook();
        }


        /// <summary>
        /// 修改留言
        /// 有权限则可修改
        /// 2010-01-25 改版
        /// </summary>
        /// <param name="id">留言id(根留言修改id=0)</param>
        /// <param name="senderId">留言人id</param>
        /// <param name="receiverId">留言目标用户</param>
        /// <param name="content">留言内容,含回复留言</param>
        /// <param name="pid">上一级留言id</param>
        /// <param name="ispub">是否公开(回复必须公开)</param>
        /// <returns>1修改成功;0修改失败;-1有权新增留言;-2内容超过1000字账号被停用</returns>
        public int Edit(int id, int senderId, int receiverId, string content, int pid, int ispub)
        {
            // Return codes come from the data layer: 1 edited, 0 failed, -1 and -2 are the further
            // outcomes listed in the summary above; callers must branch on all four.
            return dal.Edit(id, senderId, receiverId, content, pid, ispub);
        }

        #region CheckAuthority
        /// <summary>
        /// 是否有留言权限
        /// 独个人中心条数设置
        /// </summary>
        /// <param name="guestId"></param>
        /// <param name="masterId"></param>
        /// <returns></returns>
        public bool CheckAuthority(int guestId, int masterId)
        {
            // The rule deciding whether the guest may post lives entirely in the data layer; this
            // class adds no check of its own.
            return dal.CheckAuthority(guestId, masterId);
        }
        #endregion




        /// <summary>
        /// 删除留言
        /// </summary>
        /// <param name="userId">登录用户id</param>
        /// <param name="id">删除留言id</param>
        /// <returns></returns>
        public int Delete(int userId, int id)
        {
            // The logged-in user id is passed along with the message id so the data layer can
            // decide whether this user may delete it.
            return dal.Delete(userId, id);
        }

        /// <summary>
        /// 获取留言详细信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="ParentID">回复留言ID</param>
        /// <returns></returns>
        public IDataReader GetRepayBook(int UserID,int ParentID)
        {
            // The caller owns the returned reader and must close it, or the underlying connection
            // stays open.
            return dal.GetRepayBook(UserID,ParentID);
        }
        /// <summary>
        /// 获取用户留言
        /// </summary>
        /// <param name="UserID">目标用户ID</param>
        /// <param name="topNum">条数</param>
        /// <param name="Page">页码</param>
        /// <returns></returns>
        public List<GBookInfo> getAllByUserID(int UserID, int topNum, int Page)
        {
            // topNum is the page size and Page the page number; how Page is based is decided by
            // the data layer.
            return dal.getAllByUserID(UserID, topNum, Page);
        }
        /// <summary>
        /// 获取用户被留言次数
        /// </summary>
        /// <param name="userID">用户id</param>
        /// <returns>被留言次数</returns>
        public int getCountByID(int userID)
        {
            return dal.getCountByID(userID);
        }
    }
}
