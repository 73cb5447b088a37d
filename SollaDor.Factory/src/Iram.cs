using System.Data;
using SollaDor.Model;
namespace SollaDor.Factory
{
    /// <summary>
    /// 数据访问抽象基础类
    /// </summary>
   public interface Iram
    {

        /// <param name="TN">Top num</param>
        /// <param name="Num">5</param>
        /// <param name="ProID">省份ID</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="Sex">性别</param>
        IDataReader GetUser(int TN, int Num, int ProID, int UserID, int Sex);
        /// <param name="Num">5</param>
        /// <param name="By">1:by time;2:by face</param>
        IDataReader GetMood(int Num,int By);
        /// <param name="Num">5</param>
        /// <param name="By">1:by time;2:by face</param>
        IDataReader GetBlog(int Num, int By);
        /// <param name="Num">5</param>
        /// <param name="By">1:by time;2:by face</param>
        IDataReader GetShare(int Num, int By);
        /// <param name="Num">5</param>
        /// <param name="By">1:by time;2:by face</param>
       /// <param name="UserID">UserID</param>
        DataTable GetAlbum(int Num, int By, int UserID);

    }
}
