/*
 * Carries out one group action per request and writes the result as the raw response body. The
 * query string's Type picks a switch case that works on group membership, group topics or group
 * invitations. The inherited UserID is the acting user, and the userid parameter (UserID2) is the
 * member being acted on. Several cases only make changes when the acting user passes IsGroupAdmin
 * or is the UserID recorded in the group's UserGroup info. Msg starts empty, so an unknown Type or
 * a failed check returns an empty body.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.Common;

namespace SollaDor.Web.Inc.Ajax
{
    public partial class DelGroupMemAjax : UI.Page.UserPage
    {

        /// <summary>
        /// Every load, postbacks included, goes straight to StartDel, and StartDel ends the
        /// response itself.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            StartDel();
        }

        protected void StartDel()
        {
            string Type = Request.QueryString["Type"];
            string groupid = Request.QueryString["groupid"];
            string userid = Request.QueryString["userid"];

            string Msg = "";
            // Convert.ToInt32 turns a missing (null) query value into 0 but throws FormatException
            // on non-numeric text, before any case runs.
            int GroupID = System.Convert.ToInt32(groupid);
            int UserID2 = System.Convert.ToInt32(userid);

            // All helper objects are created up front, though each case uses only a few of them.
            GroupMember bll = new GroupMember();
            GroupMemberInfo Mem = new GroupMemberInfo();
            Group GroupBLL = new Group();
            GroupDiscussInfo re = new GroupDiscussInfo();
            UserGroup GroupUserBLL = new UserGroup();
            UserGroupInfo gInfo = new UserGroupInfo();
            GroupInvite ind = new GroupInvite();
            GroupInviteInfo inDetail = new GroupInviteInfo();

            switch (Type)
            {
                case "SetGroupAdmin":
                    // The business call gets both the target member and the acting UserID, and its
                    // result is sent back to the caller as text through ToString.
                    Msg = bll.SetAdmin(UserID2, GroupID, UserID).ToString();
                    break;

                case "DelGroupAdmin":
                    Msg = bll.DelAdmin(UserID2, GroupID, UserID).ToString();
                    break;

                case "DelGroupMem":
                    // The owner check compares the group's stored UserID with the acting user; if
                    // neither check passes, nobody is removed and Msg stays empty.
                    gInfo = GroupUserBLL.Info(GroupID);
                    if (bll.IsGroupAdmin(UserID, GroupID) || gInfo.UserID == UserID)
                        Msg = bll.Out(UserID2, GroupID).ToString();
                    break;

                case "QuitGroup":
                    // Quitting always applies to the acting user, ignores the userid parameter and
                    // writes no message.
                    bll.QuitGroup(UserID, GroupID);
                    break;

                case "TopTopic":
                    // In the topic cases the groupid parameter is passed to Group.Info, which
                    // returns a GroupDiscussInfo. That record's own GroupID is the group used for
                    // the permission check, so here groupid names the discussion entry.
                    re = GroupBLL.Info(GroupID);
                    gInfo = GroupUserBLL.Info(re.GroupID);
                    if (bll.IsGroupAdmin(UserID, re.GroupID) || gInfo.UserID == UserID)
                    {
                        GroupBLL.Top(GroupID);
                        // The reply is the topic title after a pinned-label prefix.
                        Msg = "置顶：" + re.Topic;
                    }

                    break;

                case "UnTopTopic":
                    re = GroupBLL.Info(GroupID);
                    gInfo = GroupUserBLL.Info(re.GroupID);
                    if (bll.IsGroupAdmin(UserID, re.GroupID) || gInfo.UserID == UserID)
                    {
                        GroupBLL.UnTop(GroupID);
                        Msg = re.Topic;
                    }
                    break;

                case "DelTopTopic":
                    re = GroupBLL.Info(GroupID);
                    gInfo = GroupUserBLL.Info(re.GroupID);
                    if (bll.IsGroupAdmin(UserID, re.GroupID) || gInfo.UserID == UserID)
                    {
                        // The userid parameter is passed to Del, and a successful call replies
                        // with the group page address built from re.GroupID.
                        GroupBLL.Del(GroupID, UserID2);
                        Msg = "Group.aspx?GroupID=" + re.GroupID;
                    }
                    break;

                case "DelReplys":
                    re = GroupBLL.Info(GroupID);
                    gInfo = GroupUserBLL.Info(re.GroupID);
                    // Admins and owners use the one-argument Del. Everyone else uses the overload
                    // with their own UserID, and the floor message is set in both branches.
                    if (bll.IsGroupAdmin(UserID, re.GroupID) || gInfo.UserID == UserID)
                        GroupBLL.Del(GroupID);
                    else
                        GroupBLL.Del(GroupID, UserID);
                    // The floor number is SeriesNum plus one; for example, SeriesNum 4 reports
                    // floor 5.
                    Msg = (re.SeriesNum + 1) + " 楼的回复已被删除";
                    break;

                case "AcceptGroup":
                    // Accepting records invite Response 1, and ignoring records 2. JoinUserID is
                    // the acting user, and the posting-side fields are zeroed or empty.
                    inDetail.ID = 0;
                    inDetail.Response = 1;
                    inDetail.RespTime = DateTime.Now;
                    inDetail.RespIP = SollaDor.Common.Public.GetClientIP();
                    inDetail.GroupID = GroupID;
                    inDetail.JoinUserID = UserID;
                    inDetail.UserID = 0;
                    inDetail.PostTime = DateTime.Now;
                    inDetail.Postscript = string.Empty;
                    inDetail.PostIP = string.Empty;
                    inDetail.InviteFlag = false;

                    //接受并加入群组
                    Mem.ID = 0;
                    // The new membership gets the default member grade and the current time.
                    Mem.GroupID = GroupID;
                    Mem.JoinTime = DateTime.Now;
                    Mem.UserID = UserID;
                    Mem.Grade = EnumGroupGrade.普通会员;

                    // The invite response is stored before the join. The group info is then read
                    // again, only to get its name for the reply.
                    ind.Reponse(inDetail);
                    bll.Join(Mem);
                    gInfo = GroupUserBLL.Info(GroupID);
                    // Only the group name is HTML-encoded, because GroupID is an int.
                    Msg = "<div class=\"req\">加入群组 <a href=\"" + rooDir + "/home/group/group.aspx?groupID=" + GroupID + "\">" + HttpUtility.HtmlEncode(gInfo.GroupName) + "</a> 成功！</div>";
                    break;

                case "IgnoreGroup":
                    inDetail.ID = 0;
                    inDetail.Response = 2;
                    inDetail.RespTime = DateTime.Now;
                    inDetail.RespIP = SollaDor.Common.Public.GetClientIP();
                    inDetail.GroupID = GroupID;
                    inDetail.JoinUserID = UserID;
                    inDetail.UserID = 0;
                    inDetail.PostTime = DateTime.Now;
                    inDetail.Postscript = "";
                    inDetail.PostIP = "";
                    inDetail.InviteFlag = false;

                    // Ignoring only stores the response and creates no membership.
                    ind.Reponse(inDetail);
                    gInfo = GroupUserBLL.Info(GroupID);
                    Msg = "<div  class=\"req\">你忽略了群组 <a href=\"" + rooDir + "/home/group/group.aspx?groupID=" + GroupID + "\">" + HttpUtility.HtmlEncode(gInfo.GroupName) + "</a>的邀请</div>";
                    break;

            }
            Response.Write(Msg);
            Response.End();
        }

    }
}
