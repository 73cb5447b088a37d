using System.Data;
using System.Data.SqlClient;
using SollaDor.Common;
using SollaDor.Factory;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Account check by e-mail or name and password (DataAccess.CreateUserInfo). The name clashes with Model.UserInfo,
    /// so 007 code inside SollaDor.SQLServer writes Model.UserInfo.
    /// </summary>
    public class UserInfo : DbBase, IUserInfo
    {
        /// <summary>UserID, UserName, Email, State of the member, or no row.</summary>
        public DataTable CheckUser(string strUserName, string strPWD)
        {
            return DbHelper.ExecuteTable(CommandType.Text, "select UserID,UserName,Email,State from NT_User where (Email=@Name or UserName=@Name) and Password=@Password",
                new SqlParameter("@Name", SqlDbType.NVarChar, 100) { Value = strUserName },
                new SqlParameter("@Password", SqlDbType.VarChar, 32) { Value = Input.MD5(strPWD, false) });
        }
    }
}
