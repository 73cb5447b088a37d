/*
 * Group membership contract covering joining, removal and leaving, admin promotion and demotion,
 * membership and admin checks, member lists as DataTable, pending requests and member details.
 */
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    /// <summary>
    /// SetAdmin and DelAdmin take GroupUserID and GroupID plus UserID, the acting user their
    /// permission check relies on.
    /// </summary>
    public interface IGroupMember
    {
        //增加---是否开启直接加入 0关闭 1打开
        int Join(GroupMemberInfo Info);
        //退出--被版主踢出
        int Out(int UserID,int GroupID);
        //升为管理员--设置管理员,需要权限验证
        int SetAdmin(int GroupUserID, int GroupID, int UserID);
        //小组管理员取消--需要权限验证
        int DelAdmin(int GroupUserID, int GroupID, int UserID);
        //退出小组--自已退出
        int QuitGroup(int UserID, int GroupID);
        //会员等级列表
        DataTable GroupMemberGradeList(int Grade, int GroupID);
        //最新成员6人
        DataTable Top6GroupMemberList(int GroupID);
        //检查用户是否是小组成员
        bool IsGroupMember(int UserID, int GroupID);
        //检查是否是小组管理员
        bool IsGroupAdmin(int UserID, int GroupID);
        //获取小组请求
        DataTable getGroupRequest(int UserID);
        //会员基本信息
        GroupMemberInfo Info(int ID);
    }
}
