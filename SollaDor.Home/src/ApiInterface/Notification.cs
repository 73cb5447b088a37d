/*
 * Sends and lists app notices by forwarding to one INotification, which
 * DataAccess.CreateNotification creates on first use of Notification.
 */
using System.Collections.Generic;
using SollaDor.Factory.ApiInterface;
using SollaDor.Model.ApiInterface;

namespace SollaDor.ApiInterface
{
    /// <summary>
    /// 应用通知
    /// </summary>
    public static class Notification
    {
        private static INotification dal = DataAccess.CreateNotification();

        public static int Send(NoticeInfo info)
        {
            return dal.Send(info);
        }

        /// <summary>
        /// Arguments go through in the same order, UserID then AppID.
        /// </summary>
        public static List<NoticeInfo> GetNotice(int UserID, int AppID)
        {
            return dal.GetNotice(UserID, AppID);
        }
    }
}
