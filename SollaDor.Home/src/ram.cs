/*
 * Forwards requests for site-wide listings of members, moods, blogs, shares and albums to an Iram
 * data-access object from the factory, and returns its readers and tables unchanged. No filtering
 * or checking happens here; every argument goes straight to the data layer.
 */
using System.Data;

using SollaDor.Common;
using SollaDor.Factory;


namespace SollaDor.Home
{
    /// <summary>
    /// 调用基础数据
    /// </summary> 
    public class ram
    {
        private Iram dal;
        
        public ram()
        {
            // Created once per instance and reused by every method below.
            dal =SollaDor.Factory.DataAccess.Createram();
        }
        #region  以下调用基础数据方法

        /// <summary>
        ///智能调用会员
        ///选择数：0默认的喜爱头像
        /// </summary>
        public IDataReader GetUser(int TN, int Num, int ProID, int UserID, int Sex)
        {
            return dal.GetUser(TN,Num,ProID,UserID,Sex);
        }
        /// <summary>
        ///智能调用心情
        ///0:可获取所有最新文章
        ///1:推荐的文章
        /// </summary>
        public IDataReader GetMood(int Num, int By)
        {
            return dal.GetMood(Num,By);
        }

        /// <summary>
        ///智能调用日志
        ///0:可获取所有最新文章
        ///1:推荐的文章
        /// </summary>
        public IDataReader GetBlog(int Num, int By)
        {
            return dal.GetBlog(Num, By);
        }

        /// <summary>
        ///智能调用分享
        ///0:可获取所有最新文章
        ///1:推荐的文章
        /// </summary>
        public IDataReader GetShare(int Num, int By)
        {
            return dal.GetShare(Num, By);
        }

        /// <summary>
        ///智能调用相册
        ///0:获取所有最新图片
        ///1:推荐的图片
        /// </summary>
        public DataTable GetAlbum(int Num, int By, int UserID)
        {
            return dal.GetAlbum(Num, By, UserID);
        }

        #endregion
    }
}
