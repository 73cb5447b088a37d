/*
 * Declares sending a NoticeInfo and listing NoticeInfo records for one user within one app.
 */
using System.Collections.Generic;
using SollaDor.Model.ApiInterface;

namespace SollaDor.Factory.ApiInterface
{
    public interface INotification
    {
        int Send(NoticeInfo info);
        List<NoticeInfo> GetNotice(int UserID, int AppID);
    }
}
