using System;
using System.Data;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    /// 好友类
    /// </summary>
    public class Friend
    {
        private IFriend dal;

        public Friend()
        {
            dal = DataAccess.CreateFriend();
        }

        public IDataReader GetFriendClass(int UserID)
        {
            return dal.GetFriendClass(UserID);
        }

        /// <summary>
        /// 好友请求加关注
        /// </summary>
        /// <param name="proposer">发出者ID</param>
        /// <param name="friend">被添加好友者用户ID</param>
        /// <returns>添加状态</returns>
        public int Request(int proposer, int friend)
        {
            return dal.Request(proposer, friend);
        }

        /// <summary>
        /// 回复好友请求
        /// </summary>
        /// <param name="userid">当前用户(受邀人)</param>
        /// <param name="requestid">好友关系编号</param>
        /// <param name="reply">受邀人选择的回复响应</param>
        /// <returns>1成功，-1失败</returns>
        public int Response(int userid, int requestid, EnumReply reply, string detail)
        {
            return dal.Response(userid, requestid, reply, detail);
        }

        /// <summary>
        /// 拒绝好友请求
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="friendid"></param>
        /// <returns></returns>
        public int Diffidation(int userid, int friendid)
        {
            return dal.Diffidation(userid, friendid);
        }

        /// <summary>
        /// 两人是否互为好友
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="friendid"></param>
        /// <returns></returns>
        public bool IsFriends(int userid, int friendid)
        {
            return dal.IsFriends(userid, friendid);
        }

        /// <summary>
        /// 设置好友分组
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ClassID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int SetFriendClassID(int UserID, int ClassID, int ID)
        {
            return dal.SetFriendClassID(UserID, ClassID, ID);
        }

        /// <summary>
        /// 好友特权动作-打招呼
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="friendid"></param>
        /// <returns></returns>
        public int Greet(int userid, int friendid)
        {
            return dal.Greet(userid, friendid);
        }

        /// <summary>
        /// 邀请好友
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="userName"></param>
        /// <param name="emails"></param>
        /// <param name="postscript"></param>
        /// <returns></returns>
        public Dictionary<string, int> InviteFriends(int userId, string userName, string emails, string postscript, bool isRepeat)
        {
            string[] emailArray = Regex.Split(emails, "\\r\\n|,");
            return dal.InviteFriends(userId, userName, emailArray, postscript, isRepeat);
        }

        /// <summary>
        /// 找朋友
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public int SeekFriends(int userid)
        {
            return 0;
        }

        /// <summary>
        /// 好友特权动作-发留言
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="friendid"></param>
        /// <param name="word"></param>
        /// <returns></returns>
        public int SendLeaveword(int userid, int friendid, string word)
        {
            return dal.SendLeaveword(userid, friendid, word);
        }

        /// <summary>
        /// 好友特权动作-删除留言
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="wordid"></param>
        /// <returns></returns>
        public int DeleteLeaveword(int userid, int wordid)
        {
            return dal.DeleteLeaveword(userid, wordid);
        }

        /// <summary>
        /// 是否为同一网络的人
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="friendid"></param>
        /// <returns></returns>
        public bool IsInSameNetwork(int userid, int friendid)
        {
            return dal.IsInSameNetwork(userid, friendid);
        }

        public Dictionary<int, string> GetFriends(int userid, string friendname)
        {
            return dal.GetFriends(userid, friendname);
        }
        public Dictionary<int, string> GetFriendsForGroup(int userid,int GroupID, string friendname)
        {
            return dal.GetFriendsForGroup(userid,GroupID, friendname);
        }
        /// <summary>
        /// A user compared with themself gets relation 1 without a data-layer call. Every other
        /// pair is resolved by the data layer.
        /// </summary>
        public int GetRelation(int myid, int otherid)
        {
            if (myid == otherid)
                return 1;

            return dal.GetRelation(myid, otherid);
        }

        /// <summary>
        /// 获得邀请统计数量
        /// </summary>
        /// <param name="userId">用户编号</param>
        /// <param name="confirmed">已邀请</param>
        /// <param name="pending">未邀请</param>
        public void InviteStat(int userId, out int confirmed, out int pending)
        {
            dal.InviteStat(userId, out confirmed, out pending);
        }

        /// <summary>
        /// guestId is the viewer and masterId the list owner. The order matters.
        /// </summary>
        public bool CheckListAuthority(int guestId, int masterId)
        {
             return dal.CheckListAuthority(guestId, masterId);
        }

        /// <summary>
        /// 通过邮箱查用户Id
        /// </summary>
        /// <param name="eamil"></param>
        /// <returns></returns>
        public DataTable FindFriend(string eamil)
        {
            return dal.FindFriend(eamil);
        }

        /// <summary>
        /// 找朋友
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <param name="pageCount"></param>
        /// <param name="userId"></param>
        /// <param name="network"></param>
        /// <param name="c"></param>
        /// <param name="stat"></param>
        /// <returns></returns>
        public IList<FriendInfo> GetList(int pageIndex, int pageSize, out int recordCount, out int pageCount, int userId, int network, string searchName,string c, out Dictionary<NetworkInfo, int> stat)
        {
            return dal.GetList(pageIndex, pageSize, out recordCount, out pageCount, userId, network, searchName,c, out stat);
        }
        /// <summary>
        /// 更新朋友分类名称
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="CName"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int UpdateFriendClass(int UserID, string CName, int ID)
        {
            return dal.UpdateFriendClass(UserID, CName, ID);
        }
        public int GetUnClassFriend(int UserID)
        {
            return dal.GetUnClassFriend(UserID);
        }
        /// <summary>
        /// Its return value is not exposed, so callers cannot tell whether the delete succeeded.
        /// </summary>
        public void DelFriendClass(int ID, int UserID)
        {
            dal.DelFriendClass(ID, UserID);
        }
        public void AddFriendClass(string CName, int UserID)
        {
            dal.AddFriendClass(CName, UserID);
        }

        /// <summary>
        /// Resolves a user id from an email address. The value returned for an unknown address is
        /// defined by the data layer.
        /// </summary>
        public int GetUserIDFromEmail(string Email)
        {
            return dal.GetUserIDFromEmail(Email);
        }
    }
}
