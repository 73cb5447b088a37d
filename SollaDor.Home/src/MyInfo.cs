using System.Data;
using SollaDor.Factory;
using SollaDor.Common;
namespace SollaDor.Home
{
    #region 我的信息
    /// <summary>
    /// 修改个人信息
    /// 修改登录邮箱和绑定手机
    /// 修改MSN设置
    /// </summary>
   public class MyInfo

    {
       /// <summary>
       /// Account and profile settings are all handled by this data-access object.
       /// </summary>
       private IMyInfo dal;

       public MyInfo()
       {
           dal = SollaDor.Factory.DataAccess.CreateMyInfo();
       }
        #region 修改基本信息
            /// <summary>
        /// 修改基本信息
        /// </summary>
        /// <param name="provice">省代码</param>
        /// <param name="city">市代码</param>
        /// <param name="userid">用户ID</param>
        /// <returns>成功=1,失败=－1</returns>
        public int UpdateNetSet(int provice, int city, int userid)
        {

            // Province and city are numeric region codes; the result is 1 on success and -1 on
            // failure.
            return dal.UpdateNetSet(provice, city, userid);

        }
#endregion

        #region 修改用户名
            /// <summary>
        /// 修改用户名
        /// </summary>
        /// <param name="oldName">旧用户名</param>
        /// <param name="userName">新用户名</param>
        /// <param name="userid">用户ID</param>
        /// <returns>成功=1,失败=－1</returns>
        public int UpdateUserName(string oldName, string userName, int userid)
        {
            // The old name is passed as well as the user id, so the data layer can match both
            // before renaming.
            return dal.UpdateUserName(oldName, userName, userid);

        }
        #endregion

        #region 验证邮箱是否已经被注册过
            public bool CheckEmail(string Email)
            {
                // Returns whether the address is already registered, and should be checked before
                // UpdateEmail.
                return dal.CheckEmail(Email);
            }
 #endregion

        #region 修改登录邮箱
            /// <summary>
        /// 修改登录邮箱
        /// </summary>
        /// <param name="newEmail">新邮件</param>
        /// <param name="oldEmail">旧邮件</param>
        /// <param name="userid">用户ID</param>
        /// <param name="Ip">IP地址</param>
        /// <param name="flag">精确匹配或模糊匹配</param>
        /// <returns>成功=1,失败=－1</returns>
        public int UpdateEmail(string newEmail, string oldEmail, int userid, string Ip, bool flag)
        {
            // flag chooses between exact and fuzzy matching of the address; the IP is passed
            // through to the data layer.
            return dal.UpdateEmail(newEmail, oldEmail, userid, Ip, flag);
 
        }
        #endregion

        #region 按邮件删除信息
            /// <summary>
        /// 按邮件删除信息
        /// </summary>
        /// <param name="Email">邮件</param>
        /// <returns></returns>
        public int DelInfo(string Email)
        {
            // Deletes by address rather than by user id, so the match rule in the data layer
            // decides how many rows are affected.
            return dal.DelInfo(Email);
        }
        #endregion

        #region 根据传入的邮件或用户ID查出需要的邮件
            /// <summary>
        /// 根据传入的邮件或用户ID查出需要的邮件
        /// </summary>
        /// <param name="Id">string 邮件或int ID</param>
        /// <param name="flag">0 按邮件查 1按ID查(或者删掉)</param>
        /// <returns>DateTable</returns>
        public DataTable getEmail(int Id, int flag)
        {
            // The summary says flag 0 looks up by address and 1 by id, yet Id is typed int, so
            // only the id form can be passed here.
            return dal.getEmail(Id, flag);
        }
        #endregion

        #region 根据ID判断原始密码是否正确
            public bool getPwd(int userId,string Pwd)

            {
                // Checks the current password against the stored one before a password change is
                // allowed.
                return dal.getPwd(userId, Pwd);
            }
        #endregion

        #region 修改密码
            /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="OldPwd">原来密码</param>
        /// <param name="NewPwd">新密码</param>
        /// <param name="userId">用户ID</param>
        /// <returns>成功=1,失败=0</returns>
        public int ChanagePwd(string OldPwd, string NewPwd, int userId)
        {
            // The old password is passed as well, so the data layer can refuse the change when it
            // does not match; 1 means success and 0 failure.
            return dal.ChanagePwd(OldPwd, NewPwd, userId);
        }
        #endregion

        #region 根据类型更改MSN
            /// <summary>
        /// 根据类型更改MSN 
        /// </summary>
        /// <param name="value">检索值</param>
        /// <param name="userid">用户ID</param>
        /// <param name="flag">0为MSN 1为GTalk</param>
        /// <returns>成功=1,失败=0 -1-2 -11 -22(已存在)</returns>

        public int UpdateMSNGtalk(string value, int userid, int flag)
        {
            // flag 0 updates MSN and 1 GTalk; -22 is listed as meaning the value is already used.
            return dal.UpdateMSNGtalk(value, userid, flag);
        }
        #endregion

        #region 电子邮箱隐私更改
            /// <summary>
        /// 根据类型更改隐私设置
        /// </summary>
        /// <param name="type">更改类型,email bday sex tel graduated schoool marry meeple diploma</param>
        /// <param name="value">检索值</param>
        /// <param name="userID">用户ID</param>
        /// <param name="IP">IP地址</param>
        /// <param name="flag">0为本人更改 1为管理员更改</param>
        /// <returns>成功=1,失败=0 -1-2 -11 -22(已存在)</returns>
        public int UpdateEmailSet(string type, string value, int userID, string IP, int flag)
        {
            // type names the field changed, as listed above; flag 0 marks a change by the user and
            // 1 a change by an administrator.
            return dal.UpdateEmailSet(type, value, userID, IP, flag);
        }
        #endregion

        #region 发送验证码到邮箱
            /// <summary>
        /// 发送验证码到邮箱
        /// </summary>
        /// <param name="userid">用户ID</param>
        /// <param name="email">邮箱</param>
        /// <param name="username">用户名</param>
        /// <returns></returns>
        public bool sendEmailStr(int userid,string email,string username,int day)
        {
            // day is passed through to the data layer along with the address and user name.
            return dal.sendEmailStr(userid, email, username, day);
        }
        
        #endregion 

        #region 根据用户ID取得用户电子邮箱
            /// <summary>
        /// 根据用户ID取得用户电子邮箱
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        /// 
        public int getMSNGtalk(string temp,int flag)
            {
                return dal.getMSNGtalk(temp, flag);
            }
 #endregion

        #region 删除会员自己
            /// <summary>
        /// 删除会员自己
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int DelUserSelf(int UserID)
            {
                // Removes the caller's own account; the outcome code comes from the data layer.
                return dal.DelUserSelf(UserID);
            }
 #endregion
    }
    #endregion

}
