/*
 * Declares app administration calls on AppInfo records and app IDs; VerifyKey returns a bool and
 * passes an app ID back through its out parameter.
 */
using SollaDor.Model.ApiInterface;

namespace SollaDor.Factory.ApiInterface
{
    public interface IApp
    {
        int Lock(int AppID);
        int UnLock(int AppID);
        int EditApp(AppInfo info);
        int Delete(int AppID);
        int VerifyDeveloper(int UserID);
        int LockDeveloper(int UserID);
        bool VerifyKey(string key, out int AppID);
        AppInfo GetAppInfo(int AppID);
    }
}
