/*
 * Group membership operations: join requests and their withdrawal, leaving a group, granting and
 * removing admin, member listings, membership and admin checks, and pending requests. Each is
 * forwarded to an IGroupMember created by DataAccess.CreateGroupMember in the constructor. Nothing
 * here checks membership or admin rights itself; IsGroupMember and IsGroupAdmin are separate
 * calls.
 */
using System.Data;

using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    /// GroupMember 的摘要说明
    /// </summary>
    public class GroupMember
    {
        private IGroupMember dal;
        public GroupMember()
        {
            dal = DataAccess.CreateGroupMember();
        }

        /// <summary>
        /// 申请加入圈子
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int Join(GroupMemberInfo Info)
        {
            return dal.Join(Info);
        }

        /// <summary>
        /// 撤消加入圈子申请
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="GroupID"></param>
        /// <returns></returns>
        public int Out(int UserID, int GroupID)
        {
            return dal.Out(UserID, GroupID);
        }
        /// <summary>
        /// GroupUserID and UserID are two separate user IDs passed through in this order; DelAdmin
        /// takes the same three arguments.
        /// </summary>
        public int SetAdmin(int GroupUserID, int GroupID, int UserID)
        {
            return dal.SetAdmin(GroupUserID, GroupID, UserID);
        }
        public int DelAdmin(int GroupUserID, int GroupID, int UserID)
        {
            return dal.DelAdmin(GroupUserID, GroupID, UserID);
        }
        public int QuitGroup(int UserID, int GroupID)
        {
            return dal.QuitGroup(UserID, GroupID);
        }
        public DataTable GroupMemberGradeList(int Grade, int GroupID)
        {
            return dal.GroupMemberGradeList(Grade, GroupID);
        }
        /// <summary>
        /// The row count in the name is not passed as an argument; only GroupID reaches the data
        /// layer.
        /// </summary>
        public DataTable Top6GroupMemberList(int GroupID)
        {
            return dal.Top6GroupMemberList(GroupID);
        }
        public bool IsGroupMember(int UserID,int GroupID)
        {
            return dal.IsGroupMember(UserID, GroupID);
        }
        public bool IsGroupAdmin(int UserID,int GroupID)
        {
            return dal.IsGroupAdmin(UserID, GroupID);
        }
        public DataTable getGroupRequest(int UserID)
        {
            return dal.getGroupRequest(UserID);
        }

        public GroupMemberInfo Info(int ID)
        {
            return dal.Info(ID);
        }
    }
}
