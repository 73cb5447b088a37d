/*
 * Adds, removes and lists a user's apps by forwarding each call to one IUtilUser from
 * DataAccess.CreateUtilUser, made on first use of UtilUser.
 */
using System.Collections.Generic;
using SollaDor.Factory.ApiInterface;
using SollaDor.Model.ApiInterface;

namespace SollaDor.ApiInterface
{
    /// <summary>
    /// 用户的应用
    /// </summary>
    public static class UtilUser
    {
        private static IUtilUser dal = DataAccess.CreateUtilUser();

        public static int AddApp(int UserID, int AppID)
        {
            return dal.AddApp(UserID, AppID);
        }

        /// <summary>
        /// Both IDs pass through unchanged, and the int result is the data layer's.
        /// </summary>
        public static int DeleteApp(int UserID, int AppID)
        {
            return dal.DeleteApp(UserID, AppID);
        }

        public static List<AppInfo> GetUserApp(int UserID)
        {
            return dal.GetUserApp(UserID);
        }
    }
}
