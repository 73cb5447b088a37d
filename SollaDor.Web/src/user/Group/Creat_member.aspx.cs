/*
 * Manages a group's members for its creator or admins, and anyone else gets an error page; a post
 * with FriendID, a comma list of user IDs, records an invitation from the current user for each
 * ID, and the page then loads the member and invited lists.
 */
using System;
using System.Data;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Web.user.Group
{
    /// <summary>
    /// 管理群组成员，邀请好友加入
    /// </summary>
    public class Creat_member : SollaDor.UI.Page.UserPage
    {
        protected int GroupID;
        protected UserGroupInfo usergroupinfo;
        protected DataTable Members, Invited;

        protected void Page_Load(object sender, EventArgs e)
        {
            GroupID = Convert.ToInt32(Request.QueryString["GroupID"]);
            usergroupinfo = new UserGroup().Info(GroupID);
            GroupMember groupmember = new GroupMember();
            // The creator, as usergroupinfo.UserID, or any group admin passes.
            if (usergroupinfo.UserID != UserID && !groupmember.IsGroupAdmin(UserID, GroupID))
                PageError("您没有访问权限!", rooDir + "/home/group");

            //邀请选中的好友
            if (Request.Form["FriendID"] != null)
            {
                // Each item is converted as it stands, so "3,7" invites users 3 and 7, and a
                // non-numeric item throws.
                foreach (string friend in Request.Form["FriendID"].Split(','))
                {
                    GroupInviteInfo info = new GroupInviteInfo();
                    info.GroupID = GroupID;
                    info.UserID = UserID;
                    info.JoinUserID = Convert.ToInt32(friend);
                    info.InviteFlag = true;
                    info.Postscript = string.Empty;
                    info.PostTime = DateTime.Now;
                    info.PostIP = Public.GetClientIP();
                    new GroupInvite().Add(info);
                }
            }
            // The first argument 0 fills Members and 1 fills Invited; both are read after the
            // invitations are added, so new ones show at once.
            Members = groupmember.GroupMemberGradeList(0, GroupID);
            Invited = groupmember.GroupMemberGradeList(1, GroupID);
        }
    }
}
