using System.Data.SqlClient;
using SollaDor.Model;

namespace SollaDor.SQLServer
{
	/// <summary>
	/// 数据库日志
	/// </summary>
	public interface IDbLog
	{
        /// <summary>
        /// SNS动态
        /// </summary>
        int UserDyn(SqlTransaction trans, int ID, int appID, string dynType, int UserID, int bUserID, int cID, string Descript, string infoarr);

        /// <summary>
        /// 管理员行为日志
        /// </summary>
        int AdminLog(SqlTransaction trans, EnumAdminAction action);
    }
}
