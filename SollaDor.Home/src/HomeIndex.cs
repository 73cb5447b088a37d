/*
 * Supplies data for a user's home page by forwarding mostly to an IHomeIndex data object from the
 * factory: friend requests, notices, birthdays, recent visits, friend suggestions, pokes and
 * activity feeds. The two DynList overloads read the feed length from the XML setting "dynNumber"
 * and fall back to 30. DynlistID takes the length from the caller instead. AddVisit goes around
 * IHomeIndex and writes through a space data object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Home
{
    public class HomeIndex
    {
        private SollaDor.Factory.IHomeIndex dal;
        public HomeIndex()
        {
            dal = SollaDor.Factory.DataAccess.CreateHomeIndex();
        }

        //好友请求提示，Type=0取回签名数，否则取申请数
        public int FriendRequest(int UserID, int Type)
        {
            return dal.FriendRequest(UserID, Type); 
        }

        //消息提示
        public int NoticeInfo(int UserID)
        {
            return dal.NoticeInfo(UserID);
        }

        //好友生日
        public DataTable FriendBirthday(int UserID)
        {
            return dal.FriendBirthday(UserID);
        }

        //得到影片的海报
        public string GetMoviePic(int MovieID)
        {
            return dal.GetMoviePic(MovieID);
        }


        //最近访问
        public List<VisitInfo>[] Visit(int userId,int boundNum ,int topNum)
        {
            // Returns an array of lists as the data layer builds it; this class does not fix how
            // many lists it holds or what each one contains.
            return dal.Visit(userId, boundNum, topNum);
        }

        /// <summary>
        ///找朋友  朋友类,在线
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<SollaDor.Model.UserInfo>[] FindFriend(int userId,int Sex)
        {
            return dal.FindFriend(userId, Sex);
        }



        /// <summary>
        /// 最新用户
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.UserInfo>[] FindNewReg(int userId,int Sex,int Num)
        {
            return dal.FindNewReg(userId, Sex, Num);
        }

        //取戳的记录集ID  返回 1,2,北京,找啊洗洗
        public IDataReader GetPoke(int UserID)
        {
            return dal.GetPoke(UserID);
        }


        //更新为处理状态
        public void UpdatePoke(int fID, int uID, int Flag)
        {
            dal.UpdatePoke(fID,uID,Flag);
        }

        //取动态列表
        public List<SollaDor.Model.UserLogInfo> DynList(int UserID)
        {
            // Default feed length, kept when the setting is missing or unusable.
            int Num = 30;
            try
            {
                // Any exception from reading or parsing is swallowed: "50" gives 50, while "abc",
                // an empty value or a number too large for int leaves 30.
                Num = Int32.Parse(Public.GetXMLValue("dynNumber"));
            }
            catch
            {
            }
            //取动态列表
            return dal.DynList(UserID, Num, string.Empty, 0);
        }

        /// <summary>
        /// 取动态列表----带动态类型
        /// </summary>
        /// <returns></returns>
        public List<SollaDor.Model.UserLogInfo> DynList(int UserID, string dyNType)
        {
            int Num = 30;
            try
            {
                Num = Int32.Parse(Public.GetXMLValue("dynNumber"));
            }
            catch
            {
            }
            //取动态列表
            return dal.DynList(UserID, Num, dyNType, 0);
        }

        /// <summary>
        /// 取动态记录根据时间排序---可以指定个数
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="dynNum"></param>
        /// <returns></returns>
        public List<SollaDor.Model.UserLogInfo> DynlistID(int UserID, int dynNum,string dyNType)
        {
            // Passes 1 as the last argument where both DynList overloads pass 0, and uses dynNum
            // directly without the configured default.
            return dal.DynList(UserID, dynNum,dyNType,1);

        }

        //添加访问足迹
        public int AddVisit(int userId, int GuestID)
        {
            // Asks the factory for a new ISpace object on each call instead of using this class's
            // IHomeIndex; Space.InserVisit reaches the same data method.
            return SollaDor.Factory.DataAccess.CreateSpace().InserVisit(userId, GuestID);
        }
    }
}
