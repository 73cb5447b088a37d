/*
 * Passes app activity-feed calls straight through to one IActivity from DataAccess.CreateActivity,
 * with no checks or changes of its own.
 */
using System.Collections.Generic;
using SollaDor.Factory.ApiInterface;
using SollaDor.Model.ApiInterface;

namespace SollaDor.ApiInterface
{
    /// <summary>
    /// 应用动态
    /// </summary>
    public static class Activity
    {
        /// <summary>
        /// Created once, when Activity is first used, and shared by every call; all five methods
        /// forward their arguments to it unchanged.
        /// </summary>
        private static IActivity dal = DataAccess.CreateActivity();

        public static int Add(AppActiveInfo info)
        {
            return dal.Add(info);
        }

        public static int Del(int AppID, int ActiveID)
        {
            return dal.Del(AppID, ActiveID);
        }

        public static List<AppActiveInfo> GetList(int AppID, int UserID, int Num)
        {
            return dal.GetList(AppID, UserID, Num);
        }

        public static List<AppActiveInfo> GetFriendActivity(int AppID, int UserID, int Num)
        {
            return dal.GetFriendActivity(AppID, UserID, Num);
        }

        public static AppActiveInfo GetInfo(int AppID, int ActiveID)
        {
            return dal.GetInfo(AppID, ActiveID);
        }
    }
}
