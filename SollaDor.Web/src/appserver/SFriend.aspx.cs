/*
 * Friend API: each action reads integers from param, answers ParamIsInvalid when they don't parse,
 * and writes the friend data layer's answer as a comma-joined list or as 1/0.
 */
namespace SollaDor.Web.appserver
{
    using Model.ApiInterface;

    public class SFriend : ApiPage
    {
        /// <summary>
        /// One data-access object, made once and shared by every request.
        /// </summary>
        private static SollaDor.Factory.ApiInterface.IFriend dal = SollaDor.Factory.ApiInterface.DataAccess.CreateFriend();

        /// <summary>
        /// 好友ID列表
        /// </summary>
        protected void Get()
        {
            int UserID;
            if (!int.TryParse(param, out UserID))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }
            Response.Write(string.Join(",", dal.Get(UserID)));
        }

        /// <summary>
        /// 是否好友
        /// </summary>
        protected void AreFriends()
        {
            // param is "userID,friendID"; any items after the second are ignored.
            string[] s = param.Split(',');
            int UserID, FriendID;
            if (s.Length < 2 || !int.TryParse(s[0], out UserID) || !int.TryParse(s[1], out FriendID))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }
            WriteBool(dal.AreFriends(UserID, FriendID));
        }

        /// <summary>
        /// 使用本应用的好友
        /// </summary>
        protected void GetAppUsers()
        {
            int UserID;
            if (!int.TryParse(param, out UserID))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }
            // AppID is the calling app's, taken from its verified key.
            Response.Write(string.Join(",", dal.GetAppUsers(UserID, AppID)));
        }
    }
}
