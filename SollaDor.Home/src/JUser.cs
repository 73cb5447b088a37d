/*
 * Forwards user-centred queries and actions to an IJUser data object obtained from the factory in
 * the constructor: moods, blog footprints, pokes, notice and friend-request counts, online figures
 * and the user total. Several methods return an IDataReader. This class keeps no reference to
 * these readers, so each caller must close the one it receives.
 */
using System;
using System.Data;
using SollaDor.Model;

namespace SollaDor.Home
{
    public class JUser
    {
        private SollaDor.Factory.IJUser dal;

        public JUser()
        {
            dal = SollaDor.Factory.DataAccess.CreateJUser();

        }

        public IDataReader GetMoodInfo(int UserID)
        {
            return dal.GetMoodInfo(UserID);
        }

        public DataTable GetMoodIDInfo(int ID)
        {
            return dal.GetMoodIDInfo(ID);

        }

        public DataTable GetDynInfoId(int ID, int flg)
        {
            return dal.GetDynInfoId(ID, flg);

        }

        public DataTable GetBlogIDInfo(int ID)
        {
            return dal.GetBlogIDInfo(ID);

        }

        //消息提示
        public int NoticeInfo(int UserID)
        {
            // HomeIndex has a method with this name and signature too, but it goes to IHomeIndex
            // rather than to this class's IJUser; the same holds for FriendRequest.
            return dal.NoticeInfo(UserID);
        }

        //好友请求提示，Type=0取回签名数，否则取申请数
        public int FriendRequest(int UserID, int Type)
        {
            return dal.FriendRequest(UserID, Type);
        }

        //消息数
        public int GetNoteNumber(int UserID)
        {
            return dal.GetNoteNumber(UserID);
        }

        //取日志足迹记录
        public IDataReader BlogFootList(int UserID, int Num)
        {
            // Num is handed on unchanged; how many footprint rows come back is decided by the data
            // layer.
            return dal.BlogFootList(UserID, Num);

        }

        //用户信息
        public UserInfo GetUserInfo(int UserID)
        {
            return dal.GetUserInfo(UserID);

        }

        //取日志足迹明细
        public IDataReader blogFootID(int BlogID, int Num, int UserID)
        {
            return dal.blogFootID(BlogID, Num, UserID);

        }

        //更多日志
        public IDataReader BlogMoreID(int UserID, int blogID, int Num)
        {
            return dal.BlogMoreID(UserID, blogID, Num);

        }

        public int AddPoke(int UserID, int FriendID, int gType, int isPub, string poketo, string pokefrom)
        {
            // All six values reach the data layer in the order given; poketo and pokefrom are
            // passed as plain strings with no check here.
            return dal.AddPoke(UserID, FriendID, gType, isPub, poketo, pokefrom);

        }

        //改变状态
        public int ChanagePokeState(int id, int UserID)
        {
            // Both the poke id and UserID go to the data layer, which returns the affected count.
            return dal.ChanagePokeState(id, UserID);

        }

        //删除通知
        public int DelPoke(int ID, int UserID)
        {
            return dal.DelPoke(ID, UserID);
        }

        //取在线统计
        public DataTable GetOnlineNumber(int UserID)
        {
            return dal.GetOnlineNumber(UserID);

        }

        /// <summary>
        /// 返回用户总数
        /// </summary>
        /// <returns></returns>
        public int GetUserCount()
        {
            return dal.GetUserCount();

        }
    }
}
