using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.SQLServer
{
	/// <summary>
	/// SQL Server 通用方法
	/// </summary>
	public interface ICommon
	{
		/// <summary>
		/// SNS动态
		/// </summary>
		/// <param name="trans">如果是在事务中操作</param>
		/// <param name="ID">作用ID</param>
		/// <param name="appID">SNS应用类型</param>
		/// <param name="dynType">动态类型</param>
		/// <param name="UserID">发起方用户ID</param>
		/// <param name="bUserID">接受方用户ID</param>
		/// <param name="cID">tableID</param>
		/// <param name="Descript">描述</param>
		/// <param name="infoarr">内容</param>
		int UserDyn(SqlTransaction trans, int ID, int appID, string dynType, int UserID, int bUserID, int cID, string Descript, string infoarr);

		/// <summary>
		/// 管理员行为日志
		/// </summary>
		int AdminLog(SqlTransaction trans, EnumAdminAction action);

		/// <summary>
		/// 发送请求
		/// </summary>
		int SendRequest(SqlTransaction trans, EnumRequestType reqtype, int sender, int receiver, params int[] correspondid);

		/// <summary>
		/// 发送通知
		/// </summary>
		int Notify(SqlTransaction trans, EnumNotifyType notifytype, int sender, int receiver, string notice, params int[] correspondid);
	}
}
