/*
 * Exposes developer accounts and their apps as static methods. Each is a direct call on one
 * IDeveloper, which DataAccess.CreateDeveloper creates when Developer is first used, so this class
 * adds no rule of its own about who may edit, delete or approve.
 */
using SollaDor.Factory.ApiInterface;
using SollaDor.Model.ApiInterface;

namespace SollaDor.ApiInterface
{
    /// <summary>
    /// 开发者
    /// </summary>
    public static class Developer
    {
        private static IDeveloper dal = DataAccess.CreateDeveloper();

        public static int DeleteDeveloper(int ID)
        {
            return dal.DeleteDeveloper(ID);
        }

        public static int PassDeveloper(int ID)
        {
            return dal.PassDeveloper(ID);
        }

        public static int DisableDeveloper(int ID)
        {
            return dal.DisableDeveloper(ID);
        }

        public static int DeleteApp(int userid, int appid)
        {
            return dal.DeleteApp(userid, appid);
        }

        /// <summary>
        /// isDev is filled by the data layer and passed back unchanged alongside the int result.
        /// </summary>
        public static int RequestDeveloper(int UserID, out int isDev)
        {
            return dal.RequestDeveloper(UserID, out isDev);
        }

        public static bool IsDeveloper(int UserID)
        {
            return dal.IsDeveloper(UserID);
        }

        public static bool IsEnabled(int UserID)
        {
            return dal.IsEnabled(UserID);
        }

        public static int CreateApp(AppInfo info)
        {
            return dal.CreateApp(info);
        }

        public static int EditApp(AppInfo info)
        {
            return dal.EditApp(info);
        }

        /// <summary>
        /// Separate from EditApp: both take an AppInfo, but each calls its own data-layer method,
        /// so callers choose between them by name.
        /// </summary>
        public static int EditAppAdmin(AppInfo info)
        {
            return dal.EditAppAdmin(info);
        }

        public static int ResetAppKey(int AppID)
        {
            return dal.ResetAppKey(AppID);
        }

        public static string GetAppKey(int AppID)
        {
            return dal.GetAppKey(AppID);
        }
    }
}
