using SollaDor.Model;

namespace SollaDor.Factory
{
    /// <summary>
    /// 数据接口：解析用户日志
    /// </summary>
    public interface IParseUserLog
    {
        /// <summary>
        /// 解析用户日志
        /// </summary>
        /// <param name="info"></param>
        /// <param name="currentUserID">The current user ID.</param>
        /// <returns></returns>
        string Parse(UserLogInfo info, int currentUserID);
    }
}
