/*
 * Home-page data contract covering pokes, notice and request counts, birthdays, movie poster
 * paths, visitor footprints, friend suggestions, new members and the activity feed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using SollaDor.Model;
using System.Collections.Generic;
namespace SollaDor.Factory
{
    public interface IHomeIndex
    {
        //获取拍拍信息
        IDataReader GetPoke(int UserID);
        //修改拍拍信息,Flag1为锁定,2为解锁
        void UpdatePoke(int fID, int uID, int Flag);
        //回拍
        void updateRePoke(int fID, int uID);
        //获取事务提醒-0个人,1站内短信,2群消息
        int FriendRequest(int UserID,int Type);
        //系统通知
        int NoticeInfo(int UserID);
        //好友生日提醒
        DataTable FriendBirthday(int UserID);
        #region 应用中心板块
        //获取新上映电影的海报路径
        string GetMoviePic(int MovieID);
        #endregion
        #region"访问足迹"
        //最早访客列表
        List<VisitInfo>[] Visit(int userId, int boundNum, int topNum);
        #endregion
        #region"找朋友"
        /// <summary>
        /// Returns an array of lists, not a single list. Callers index it by position, so the order
        /// in which the implementation fills the lists is part of the contract.
        /// </summary>
        List<UserInfo>[] FindFriend(int userId, int Sex);
        #endregion

        #region"新注册会员"
        /// <summary>
        /// Uses the same array-of-lists shape as FindFriend, with Num bounding how many members are
        /// fetched.
        /// </summary>
        List<UserInfo>[] FindNewReg(int userId, int Sex, int Num);
        #endregion
        /// <summary>
        /// 动态列表
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="num"></param>
        /// <param name="dynType"></param>
        /// <param name="Flag"></param>
        /// <returns></returns>
        List<UserLogInfo> DynList(int UserId, int num, string dynType, int Flag);
    }
}
