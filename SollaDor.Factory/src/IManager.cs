using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    /// <summary>
    /// Administrator contract.
    /// </summary>
    public interface IManager
    {
        /// <summary>
        /// 检查管理员
        /// </summary>
        /// <param name="adminId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        EnumLoginState CheckLogin(int adminId, string password);

        /// <summary>
        /// 管理员登录
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        EnumLoginState Login(string loginName, string md5Password, out int adminId, out string trueName);
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="adminId"></param>
        /// <param name="oldPassword"></param>
        /// <param name="newPassword"></param>
        /// <returns></returns>
        int ChangePasswrod(int adminId, string oldPassword, string newPassword);

        /// <summary>
        /// state is stored as given. updateAdmin targets the admin by AdminID.
        /// </summary>
        int AddAdmin(string AdminName, string Password, string TrueName, int state);
        int updateAdmin(string AdminName, string Password, string TrueName, int state ,int AdminID);
        DataTable GetAdminInfo(int ID);
        DataTable AdminList();
    }
}
