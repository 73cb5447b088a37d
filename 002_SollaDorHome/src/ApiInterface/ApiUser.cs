using SollaDor.Factory.ApiInterface;

namespace SollaDor.ApiInterface
{
    /// <summary>
    /// 应用接口中的用户
    /// </summary>
    public class ApiUser
    {
        private IApiUser dal = DataAccess.CreateApiUser();
        private int UserID;

        public ApiUser(int UserID)
        {
            this.UserID = UserID;
        }

        public bool IsAppAdded(int AppID)
        {
            return dal.IsAppAdded(UserID, AppID);
        }
    }
}
