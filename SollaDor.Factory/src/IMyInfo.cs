using System.Data;
using System.Data.SqlClient;
namespace SollaDor.Factory
{
    /// <summary>
    /// Account-settings contract for the current user.
    /// </summary>
    public interface IMyInfo
    {
        /// <summary>
        /// 更新城市设置
        /// </summary>
        /// <param name="provice"></param>
        /// <param name="city"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        int UpdateNetSet(int provice, int city, int userid);
        /// <summary>
        /// 更新搜索用户名
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="userName"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        int UpdateUserName(string oldName, string userName, int userid);
        /// <summary>
        /// 检查邮箱是否被绑定过
        /// </summary>
        /// <param name="Email"></param>
        /// <returns></returns>
        bool CheckEmail(string Email);
        /// <summary>
        /// 更新用户邮箱
        /// </summary>
        /// <param name="Email"></param>
        /// <param name="userId"></param>
        /// <param name="Ip"></param>
        /// <returns></returns>
        int UpdateEmail(string newEmail, string oldEmail, int userid, string Ip, bool flag);
        /// <summary>
        /// 删除邮箱验证信息
        /// </summary>
        /// <param name="Email"></param>
        /// <returns></returns>
        int DelInfo(string Email);
        /// <summary>
        /// 获取用户邮箱
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        DataTable getEmail(int Id,int flag);
        /// <summary>
        /// 获取用户密码
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="Pwd"></param>
        /// <returns></returns>
        bool getPwd(int userId, string Pwd);
        /// <summary>
        /// 更改用户密码
        /// </summary>
        /// <param name="OldPwd"></param>
        /// <param name="NewPwd"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        int ChanagePwd(string OldPwd, string NewPwd, int userId);
        /// <summary>
        /// 修改MSN
        /// </summary>
        /// <param name="value"></param>
        /// <param name="userid"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        int UpdateMSNGtalk(string value, int userid,int flag);
        /// <summary>
        /// 修改邮箱设置
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <param name="userID"></param>
        /// <param name="IP"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        int UpdateEmailSet(string type, string value, int userID, string IP,int flag);
        /// <summary>
        /// 发送邮件 注册用
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="email"></param>
        /// <param name="username"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        bool sendEmailStr(int userid, string email, string username, int day);
        /// <summary>
        /// 获取ICQ或MSN是否验证
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        int getMSNGtalk(string temp,int flag);
        /// <summary>
        /// 用户自我删除
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        int DelUserSelf(int UserID);
    }
}
