/*
 * Declares the developer lifecycle and developer-owned app operations; some calls address records
 * by user ID, others by a plain ID.
 */
using SollaDor.Model.ApiInterface;

namespace SollaDor.Factory.ApiInterface
{
    public interface IDeveloper
    {
        /// <summary>
        /// Returns an int result and also passes a separate isDev value back through the out
        /// parameter.
        /// </summary>
        int RequestDeveloper(int UserID, out int isDev);
        bool IsDeveloper(int UserID);
        bool IsEnabled(int UserID);
        int DeleteDeveloper(int ID);
        int PassDeveloper(int ID);
        int CreateApp(AppInfo info);
        int EditApp(AppInfo info);
        int EditAppAdmin(AppInfo info);
        int DeleteApp(int userid, int appid);
        int DisableDeveloper(int ID);
        int ResetAppKey(int AppID);
        string GetAppKey(int AppID);
    }
}
