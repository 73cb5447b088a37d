/*
 * Declares operations on AppActiveInfo records keyed by app and activity IDs, with list queries
 * taking an app, a user and a count Num.
 */
using System.Collections.Generic;
using SollaDor.Model.ApiInterface;

namespace SollaDor.Factory.ApiInterface
{
    public interface IActivity
    {
        int Add(AppActiveInfo info);
        int Del(int AppID, int ActiveID);
        List<AppActiveInfo> GetList(int AppID, int UserID, int Num);
        List<AppActiveInfo> GetFriendActivity(int AppID, int UserID, int Num);
        AppActiveInfo GetInfo(int AppID, int ActiveID);
    }
}
