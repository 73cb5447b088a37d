using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using SollaDor.Model;

namespace SollaDor.Factory
{
    /// <summary>
    /// Friend contract. Several methods act as permission checks for other pages.
    /// </summary>
    public interface IFriend
    {
        /// <summary>
        /// 验证两个用户是否为好友关系。如果不全完好友关系将无法查看权限。
        /// </summary>
        /// <param name="userid">验证者</param>
        /// <param name="friendid">被验证者</param>
        /// <returns></returns>
        bool IsFriends(int userid, int friendid);
        /// <summary>
        /// 获得好友分类列表，没有分类则返回-10
        /// </summary>
        /// <param name="UserID">用户编号</param>
        /// <returns>查询的数据列表：ClassName-分类名，ClassID-分类编号，N-分类中的好友成员数</returns>
        IDataReader GetFriendClass(int UserID);

        /// <summary>
        /// 设置好友的分类
        /// </summary>
        /// <param name="UserID">用户编号</param>
        /// <param name="ClassID">分类编号</param>
        /// <param name="ID">好友编号，非用户编号</param>
        /// <returns></returns>
        int SetFriendClassID(int UserID, int ClassID, int ID);

        /// <summary>
        /// 提交好友请求
        /// </summary>
        /// <param name="proposer">提取偶发起者</param>
        /// <param name="friend">好友</param>
        /// <returns></returns>
        int Request(int proposer, int friend);
        /// <summary>
        /// 发出确认好友请求
        /// </summary>
        /// <param name="userid">用户编号</param>
        /// <param name="requestid">请求编号</param>
        /// <param name="reply">回复状态</param>
        /// <param name="detail">说明</param>
        /// <returns></returns>
        int Response(int userid, int requestid, EnumReply reply, string detail);
        /// <summary>
        /// 好友验证
        /// </summary>
        /// <param name="userid">用户编号</param>
        /// <param name="friendid">好友编号</param>
        /// <returns></returns>
        int Diffidation(int userid, int friendid);
        /// <summary>
        /// 留空
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="friendid"></param>
        /// <returns></returns>
        int Greet(int userid, int friendid);
        /// <summary>
        /// 发送留言
        /// </summary>
        /// <param name="userid">发送者</param>
        /// <param name="friendid">接收者</param>
        /// <param name="word">留言内容</param>
        /// <returns></returns>
        int SendLeaveword(int userid, int friendid, string word);
        /// <summary>
        /// 删除留言
        /// </summary>
        /// <param name="userid">删除者</param>
        /// <param name="wordid">被删除留言编号</param>
        /// <returns></returns>
        int DeleteLeaveword(int userid, int wordid);
        /// <summary>
        /// 验证权限
        /// </summary>
        /// <param name="userid">验证者</param>
        /// <param name="friendid">被验证者</param>
        /// <returns></returns>
        bool IsInSameNetwork(int userid, int friendid);
        /// <summary>
        /// 好友列表
        /// </summary>
        /// <param name="userid">好友列表拥有者</param>
        /// <param name="friendname">好友列表用户的用户名，空时取全部</param>
        /// <returns></returns>
        Dictionary<int, string> GetFriends(int userid, string friendname);
        /// <summary>
        /// 群组中的好友列表
        /// </summary>
        /// <param name="userid">好友列表拥有者</param>
        /// <param name="GroupID"></param>
        /// <param name="friendname">好友列表用户的用户名，空时取全部</param>
        /// <returns></returns>
        Dictionary<int, string> GetFriendsForGroup(int userid,int GroupID,string friendname);
        /// <summary>
        /// 用户间关系
        /// </summary>
        /// <param name="myid">请求关系的用户编号</param>
        /// <param name="otherid">第三方用户</param>
        /// <returns></returns>
        int GetRelation(int myid, int otherid);

        /// <summary>
        /// 邀请朋友
        /// </summary>
        /// <param name="userId">邀请者</param>
        /// <param name="userName">操作者name</param>
        /// <param name="emails">被邀请者的email</param>
        /// <param name="postscript">附加信息</param>
        /// <param name="isRepeat">是否允许重复发送</param>
        /// <returns>邀请状态-验证状态(未验证,验证失败【邮箱不合法或已经发送过】,验证成功但是没有存储)</returns>
        Dictionary<string, int> InviteFriends(int userId, string userName, string[] emails, string postscript, bool isRepeat);
        
        /// <summary>
        /// 获取邀请的状态统计
        /// </summary>
        /// <param name="userId">邀请者</param>
        /// <param name="confirmed">确认数 out</param>
        /// <param name="pending">等待数 out</param>
        void InviteStat(int userId, out int confirmed, out int pending);
        /// <summary>
        /// 查阅好友列表的权限验证
        /// </summary>
        /// <param name="guestId"></param>
        /// <param name="masterId"></param>
        /// <returns></returns>
        bool CheckListAuthority(int guestId, int masterId);

       /// <summary>
       /// 通过email查找姓名和ID
       /// </summary>
       /// <param name="Email"></param>
       /// <returns></returns>
        DataTable FindFriend(string eamil);

        /// <summary>
        /// 查询指定网络类型的用户信息
        /// </summary>
        /// <param name="networkid">网络编号</param>
        /// <returns></returns>
        IList<FriendInfo> GetList(int pageIndex, int pageSize, out int recordCount, out int pageCount, int userId, int netWork, string searchName, string c, out Dictionary<NetworkInfo, int> stat);
        /// <summary>
        /// 修改好友分类
        /// </summary>
        /// <param name="UserID">用户编号</param>
        /// <param name="CName">新分类名称</param>
        /// <param name="ID">分类编号</param>
        /// <returns></returns>
        int UpdateFriendClass(int UserID, string CName, int ID);
        /// <summary>
        /// 未分类的好友数目
        /// </summary>
        /// <param name="UserID">用户编号</param>
        /// <returns></returns>
        int GetUnClassFriend(int UserID);
        /// <summary>
        /// 删除好友分类
        /// </summary>
        /// <param name="ID">分类编号</param>
        /// <param name="UserID">用户编号</param>
        void DelFriendClass(int ID, int UserID);
        /// <summary>
        /// 添加好友分类
        /// </summary>
        /// <param name="CName">分类名称</param>
        /// <param name="UserID">用户编号</param>
        void AddFriendClass(string CName, int UserID);
        /// <summary>
        /// 通过Email查询用户编号
        /// </summary>
        /// <param name="Email">用户的Email</param>
        /// <returns>没有查到返回null/ 查询到返回用户的ID</returns>
        int GetUserIDFromEmail(string Email);
        
    }
}
