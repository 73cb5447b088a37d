using SollaDor.Factory.ApiInterface;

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
    }
}
