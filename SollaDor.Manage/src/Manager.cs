/*
 * Administrator accounts are managed here: checking a login, logging in by name, changing a
 * password, and adding, updating, reading and listing admins. Each call goes straight to an
 * IManager created by the factory in the constructor, and no checking or hashing happens in this
 * class.
 */
using System.Data;
using SollaDor.Model;

namespace SollaDor.Manage
{
    public class Manager
    {
        private SollaDor.Factory.IManager dal;
        public Manager()
        {
            dal = SollaDor.Factory.DataAccess.CreateManager();
        }
        public EnumLoginState CheckLogin(int adminId, string password)
        {
            return dal.CheckLogin(adminId, password);
        }
        /// <summary>
        /// The password is forwarded exactly as given, and adminId and trueName are filled by the
        /// data layer.
        /// </summary>
        public EnumLoginState Login(string loginName, string md5Password, out int adminId, out string trueName)
        {
            return dal.Login(loginName, md5Password, out adminId, out trueName);
        }
        public int ChangePasswrod(int adminId, string oldPassword, string newPassword)
        {
            // The int returned by the data layer comes back unchanged; this class does not
            // interpret it.
            return dal.ChangePasswrod(adminId, oldPassword, newPassword);
        }

        public int AddAdmin(string AdminName, string Password, string TrueName, int state)
        {
            return dal.AddAdmin(AdminName, Password, TrueName, state);
        }
        /// <summary>
        /// AdminID is the last argument here, after the same fields that AddAdmin takes.
        /// </summary>
        public int updateAdmin(string AdminName, string Password, string TrueName, int state, int AdminID)
        {
            return dal.updateAdmin(AdminName,Password,TrueName,state,AdminID);
        }
        public DataTable GetAdminInfo(int ID)
        {
            return dal.GetAdminInfo(ID);
        }
        public DataTable AdminList()
        {
            return dal.AdminList();
        }
    }
}
