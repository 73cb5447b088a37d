using System.Data.SqlClient;
using SollaDor.Model;
using System.Collections.Generic;
namespace SollaDor.Factory
{
    /// <summary>
    /// Online-user contract.
    /// </summary>
    public interface IOnlineUser
    {
        bool IsOnline(int userid);
        OnlineUserInfo getInfo(int ID);

        /// <summary>
        /// isuserid picks whether the int means a user id or a row id. The same holds for
        /// Delete(int, bool).
        /// </summary>
        OnlineUserInfo getInfo(int UserID, bool isuserid);

        int Add(OnlineUserInfo info);
        /// <summary>
        /// 更新在线用户表的信息。
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        int Update(OnlineUserInfo info);

        /// <summary>
        /// 删除在线表的记录。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        int Delete(int id);
        /// <summary>
        /// 删除在线表的记录。
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="isuserid"></param>
        /// <returns></returns>
        int Delete(int userid, bool isuserid);
        /// <summary>
        /// 取在线人数。
        /// </summary>
        /// <returns></returns>
        int Count();
        /// <summary>
        /// lastip is compared with the stored address as part of the online check.
        /// </summary>
        bool CheckOnline(int userid, string lastip);
        /// <summary>
        /// 删除过期用户的在线状态。
        /// </summary>
        /// <returns></returns>
        void DeleteExpires();
        /// <summary>
        /// 首页在线用户列表。
        /// </summary>
        /// <returns></returns>
        List<OnlineUserInfo> OnlineList();
    }
}
