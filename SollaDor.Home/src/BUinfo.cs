/*
 * Forwards user-info inserts, edits and reads by user ID to an IBUinfo that the constructor gets
 * from DataAccess.CreateBUinfo, and returns each result unchanged.
 */
using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;


namespace SollaDor.Home
{
    public class BUinfo
    {
        /// <summary>
        /// Set once by the constructor, so an instance can be used as soon as it is built; every
        /// method here calls through it.
        /// </summary>
        private IBUinfo dal;

        public BUinfo()
        {
            dal = DataAccess.CreateBUinfo();
        }

        /// <summary>
        /// 前台资料改变后更新user_Info
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int insertInfo(UserInfo info)
        {
            return dal.insertInfo(info);
        }

        /// <summary>
        /// 用户表获得一个信息
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public UserInfo getUserInfoByID(int userID)
        {
            return dal.getUserInfoByID(userID);
        }

        public int EditInfo(UserInfo info)
        {
            return dal.EditInfo(info);
        }
    }
}
