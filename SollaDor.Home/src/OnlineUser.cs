using System;
using System.Collections.Generic;

using SollaDor.Common;
using SollaDor.Factory;
using SollaDor.Model;
namespace SollaDor.Home
{
    /// <summary>
    /// 在线用户
    /// </summary>
    public class OnlineUser
    {
        /// <summary>
        /// Online-user state is kept by the data layer; this class only forwards to it.
        /// </summary>
        private IOnlineUser dal;

        public OnlineUser()
        {
            dal = SollaDor.Factory.DataAccess.CreateOnlineUser();
        }


        /// <summary>
        /// 用户是否在线
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public bool IsOnline(int userid)
        {
            return dal.IsOnline(userid);
        }

        /// <summary>
        /// 获取用户详细信息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public OnlineUserInfo getInfo(int userid)
        {
            return dal.getInfo(userid);
        }
        /// <summary>
        /// 获取用户详细信息
        /// </summary>
        /// <param name="UserID">用户ID或者用户名</param>
        /// <param name="isuserid">是否用户ID</param>
        /// <returns></returns>
        public OnlineUserInfo getInfo(int UserID, bool isuserid)
        {
            // With isuserid false, the summary says the same integer is treated as the other
            // identifier it describes instead of a user id.
            return dal.getInfo(UserID, isuserid);
        }

        /// <summary>
        /// 新增在线用户
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int Add(OnlineUserInfo info)
        {
            return dal.Add(info);
        }

        /// <summary>
        /// 修改详细信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int Update(OnlineUserInfo info)
        {
            return dal.Update(info);
        }

        /// <summary>
        /// 删除在线用户
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int Delete(int id)
        {
            return dal.Delete(id);
        }

        /// <summary>
        /// 删除在线用户
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public int Delete(int userid, bool isuserid)
        {
            // The isuserid flag chooses whether the value is matched as a user id or as the record
            // id used by Delete(int).
            return dal.Delete(userid, isuserid);
        }
        /// <summary>
        /// 统计在线人数
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            return dal.Count();
        }
        /// <summary>
        /// 检查IP
        /// </summary>
        /// <param name="lastip">IP</param>
        /// <returns></returns>
        public bool CheckOnline(int userid, string lastip)
        {
            // Checks the user against the IP they are using now; what counts as a mismatch is
            // decided by the data layer.
            return dal.CheckOnline(userid,lastip);
        }
        public void DeleteExpires()
        {
            // Removes entries that have expired so that Count and IsOnline reflect current
            // sessions.
            dal.DeleteExpires();
        }
        private List<OnlineUserInfo> OnlineList()
        {
            return dal.OnlineList();
        }
    }
}
