/*
 * Handles mood posts and their comments through an IMood data object from the factory. Most
 * methods forward directly. CheckAuthority answers true by itself when host and guest are the same
 * user and only asks the data object otherwise. DeleteMini always passes false as the extra flag.
 */
using System.Data;

namespace SollaDor.Home
{
    public class Mood
    {
        private SollaDor.Factory.IMood dal;
        public Mood()
        {
            dal = SollaDor.Factory.DataAccess.CreateMood();
        }
        //保存心情
        public int SaveMini(int userId, string content, string MType)
        {
            return dal.SaveMini(userId, content, MType);
        }

        //删除微型博客
        public int DeleteMini(int userId, int miniId)
        {
            // The third argument is fixed at false; callers of this class cannot set it.
            return dal.DeleteMini(userId, miniId,false);
        }

        /// <summary>
        /// 取一条记录
        /// </summary>
        /// <returns></returns>
        public SollaDor.Model.MiniBlogInfo GetMiniInfo(int MiniID)
        {
            return dal.GetMiniInfo(MiniID);
        }

        /// <summary>
        /// 鉴权
        /// </summary>
        /// <param name="hostId"></param>
        /// <param name="guestId"></param>
        /// <returns></returns>
        public bool CheckAuthority(int hostId, int guestId)
        {
            // Example: CheckAuthority(5, 5) returns true with no data call, while
            // CheckAuthority(5, 7) returns whatever the data layer decides.
            if (hostId == guestId) return true;//如果是自已发表的，可以直接删除
            return dal.CheckAuthority(hostId, guestId);
        }

        /// <summary>
        /// 取最后的一次的数据，以作修改用
        /// </summary>
        /// <returns></returns>
        public SollaDor.Model.MiniBlogInfo GetLastInfo(int vistor, int owner)
        {
            return dal.GetLastInfo(vistor, owner);
        }

        /// <summary>
        /// 取心情聊天室 (vistor,content ,poster, date)
        /// </summary>
        /// <returns></returns>
        public IDataReader GetMiniComment(int mid)
        {
            // This class keeps no reference to the returned reader, so the caller must close it.
            return dal.GetMiniComment(mid);
        }

        public int GetMiniCount(int mid)
        {
            return dal.GetMiniCount(mid);
        }

        public void SaveMiniComment(int mid, string Content, int UserID, int CommentID)
        {
            dal.SaveMiniComment(mid, Content, UserID, CommentID);
        }

        public void DelMiniComent(int bid)
        {
            dal.DelMiniComent(bid);
        }
    }
}
