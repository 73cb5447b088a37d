/*
 * Forwards app management (lock, unlock, delete, key check, lookup) to a single IApp from
 * DataAccess.CreateApp, created on first use of App.
 */
using SollaDor.Factory.ApiInterface;
using SollaDor.Model.ApiInterface;

namespace SollaDor.ApiInterface
{
    /// <summary>
    /// 应用管理
    /// </summary>
    public static class App
    {
        private static IApp dal = DataAccess.CreateApp();

        public static int Lock(int AppID)
        {
            return dal.Lock(AppID);
        }

        public static int UnLock(int AppID)
        {
            return dal.UnLock(AppID);
        }

        public static int Delete(int AppID)
        {
            return dal.Delete(AppID);
        }

        /// <summary>
        /// The AppID out value is whatever the data layer sets, and the bool result also comes from
        /// it.
        /// </summary>
        public static bool VerifyKey(string key, out int AppID)
        {
            return dal.VerifyKey(key, out AppID);
        }

        public static AppInfo GetAppInfo(int AppID)
        {
            return dal.GetAppInfo(AppID);
        }
    }
}
