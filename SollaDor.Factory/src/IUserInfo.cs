/*
 * Declares a credential check by user name and password that returns a DataTable.
 */
using System.Data;


namespace SollaDor.Factory
{
    public interface IUserInfo
    {
        DataTable CheckUser(string strUserName, string strPWD);
    }
   
  }
