/*
 * Shows a group's discussion page: group details, up to six members, the creator and admin list, a
 * role-dependent menu, a paged topic list and the group album, plus a form for new topics.
 * Page_Load runs its steps in a fixed order. CheckPublicity validates the GroupID query value,
 * checks privacy and fills usergroupinfo and Hid_GroupID, which Operate, getInfo and setGroupAlbum
 * then read. Operate handles the Join and Exit actions from the query string. Button1_Click saves
 * a topic on postback after login and membership checks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Config;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;
using System.Collections.Generic;

namespace SollaDor.Web.user.Group
{
    /// <summary>
    /// 群组讨论区
    /// </summary>
    public partial class Group : SollaDor.UI.Page.BasePage
    {

        #region 定义
        /// <summary>
        /// The current user's id as text, set at the start of Page_Load.
        /// </summary>
        protected string ruser = string.Empty;  //自己
        /// <summary>
        /// Starts true and is cleared only in Page_Load, when the user has no head picture,
        /// UiConfig.isUpHeadPic is "1" and Public.GetHeadLimite(2) is false.
        /// </summary>
        protected bool isGroupHead = true; //是否群组Head
        /// <summary>
        /// One instance shared by Operate, getInfo and Button1_Click for all membership queries and
        /// changes.
        /// </summary>
        GroupMember groupmember = new GroupMember();
        /// <summary>
        /// Loaded by CheckPublicity; Operate's Exit case, getInfo and setGroupAlbum all read it, so
        /// CheckPublicity must run before them.
        /// </summary>
        protected UserGroupInfo usergroupinfo;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            ruser = GetUserID().ToString();
            string UserHead = GetHeadPath(GetUserID());
            if (string.IsNullOrEmpty(UserHead))  //头像不存在
            {
                if (UiConfig.isUpHeadPic == "1" && !Public.GetHeadLimite(2))
                {
                    isGroupHead = false; 
                }
            }
            // This order matters: CheckPublicity sets usergroupinfo and Hid_GroupID before any
            // later step reads them.
            CheckPublicity();
            Operate();
            getInfo();
            setGroupAlbum();
        }

        /// <summary>
        /// 检测群组隐私
        /// </summary>
        protected void CheckPublicity()
        {
            bool isSuc = false;
            //获取群组ID
            string gID = Request.QueryString["GroupID"];
            // A missing or non-integer GroupID sends the user back to the group home with an
            // error.
            if (!Input.IsInteger(gID))
            {
                PageError("参数传递错误！", rooDir + "/home/group");
            }
            int GroupID = Convert.ToInt32(gID);
            // Kept in a hidden field so getInfo, and Button1_Click on postback, can read the id
            // back.
            Hid_GroupID.Value = gID;
            SollaDor.Home.UserGroup usergroup = new SollaDor.Home.UserGroup();
            //获取群组创建者ID
            usergroupinfo = usergroup.Info(GroupID);

            // Two separate checks must both pass: the group creator's privacy setting toward the
            // viewer, then the group's own publicity rule for this user.
            if (!PrivacyAvailable(EnumPrivacyType.Group, GetUserID(), usergroupinfo.UserID))
            {
                PageError("用户的隐私设置，你无法查看！", "javascript:history.back();");
            }

            isSuc = usergroup.CheckPublicity(GroupID, GetUserID(), false);

            if (!isSuc)
            {
                PageError("用户的隐私设置，你无法查看！", rooDir + "/home/group");
            }

        }

        /// <summary>
        /// 加入或者退出群组
        /// </summary>
        protected void Operate()
        {
            // Only "Join" and "Exit" do anything; any other non-empty value falls through the
            // switch unchanged.
            string action = Request.QueryString["Action"];
            int Suc = 0;
            if (!string.IsNullOrEmpty(action))
            {
                string GroupIDs = Request.QueryString["GroupID"];
                if (GroupIDs == null || GroupIDs == "")
                    PageError("参数传递错误!", rooDir + "/home/group");
                // When called from Page_Load, CheckPublicity has already confirmed this value is
                // an integer.
                int GroupID = Convert.ToInt32(GroupIDs);
                switch (action)
                {
                    case "Join":
                        // A new member row with ID 0, grade Member and the current time. On
                        // success the redirect drops the Action parameter, so the join does not
                        // run again on the reloaded page.
                        GroupMemberInfo groupmemberinfo = new GroupMemberInfo();
                        groupmemberinfo.ID = 0;
                        groupmemberinfo.GroupID = GroupID;
                        groupmemberinfo.UserID = GetUserID();
                        groupmemberinfo.Grade = EnumGroupGrade.Member;
                        groupmemberinfo.JoinTime = DateTime.Now;
                        Suc = groupmember.Join(groupmemberinfo);
                        if (Suc > 0)
                        {
                            Response.Redirect("group.aspx?GroupID=" + GroupID.ToString());
                        }
                        else
                        {
                            PageError("加入群组失败!", rooDir + "/home/group");
                        }
                        break;
                    //上面是加入群组

                    //下面是退出群组
                    case "Exit":
                        // If the creator is also the only member, the whole group is deleted;
                        // otherwise only this user's membership is removed. For example, a creator
                        // in a group of 3 members just leaves.
                        if (usergroupinfo.UserID == GetUserID() && usergroupinfo.Members == 1)
                        {
                            UserGroup usergroup = new UserGroup();
                            Suc = usergroup.Del(GroupID, GetUserID());
                        }
                        else
                        {
                            Suc = groupmember.Out(GetUserID(), GroupID);
                        }

                        // The OutGroup cookie marks success for the page redirected to; the
                        // redirect happens whether or not Suc is positive.
                        if (Suc > 0)
                            Response.Cookies["OutGroup"].Value = "true";

                        Response.Redirect("my.aspx?r=" + GetUserID() + "&a=join");

                        break;
                }
            }
        }

        /// <summary>
        /// 获取信息
        /// </summary>
        protected void getInfo()
        {
            // Read back from the hidden field that CheckPublicity filled.
            int GroupID = Convert.ToInt32(Hid_GroupID.Value);
            #region 群组信息
            // InnerHtml needs explicit encoding here, while ptitle uses InnerText, which encodes
            // on its own.
            H2_GroupName.InnerHtml = Input.HtmlEncode(usergroupinfo.GroupName);
            ptitle.InnerText = usergroupinfo.GroupName;
            P_Publicity.InnerHtml = UserGroup.getPublicityName(usergroupinfo.Publicity);
            Div_sect.InnerHtml = Input.HtmlEncode(usergroupinfo.Bulletin);
            Img_GroupHead.Src = GetGroupHead(usergroupinfo.Portrait);
            Img_GroupHead.Alt = usergroupinfo.GroupName;
            Span_UserCount.InnerHtml = usergroupinfo.Members.ToString();
            A_AllMember.HRef = "member.aspx?GroupID=" + Hid_GroupID.Value;
            #endregion
            #region 群组成员 只显示6条
            // Each table is cleared and disposed right after DataBind, because the repeater items
            // have already been built from its rows.
            DataTable dat = groupmember.Top6GroupMemberList(GroupID);
            if (dat != null)
            {
                Rpt_MemberList.DataSource = dat;
                Rpt_MemberList.DataBind();
                dat.Clear();
                dat.Dispose();
            }
            #endregion
            #region 群组管理
            //群组类型 公开
            P_GroupType.InnerHtml = getGroupType(usergroupinfo.Publicity);
            //群主与管理员列表
            DataTable dt = groupmember.GroupMemberGradeList(2, GroupID);
            if (dt != null)
            {
                Rpt_GroupAdminList.DataSource = dt;
                Rpt_GroupAdminList.DataBind();
                dt.Clear();
                dt.Dispose();
            }
            //群组管理操作
            string GroupAdminOp = "";
            // The viewer gets the management menu if they created the group or IsGroupAdmin
            // reports them as an admin.
            bool IsCreat = false, IsAdmin = false;
            //如果是群主,既可以进入群组管理操作
            if (usergroupinfo.UserID == GetUserID())
                IsCreat = true;

            //如果是成员且是群管理员
            if (groupmember.IsGroupAdmin(GetUserID(), GroupID))
                IsAdmin = true;

            if (IsCreat || IsAdmin)
            {
                A_Edit.InnerHtml = "修改";
                A_Edit.HRef = "Creat_base.aspx?GroupID=" + Hid_GroupID.Value;
                // Builds the admin menu as HTML list items. Every link carries the numeric
                // GroupID.
                GroupAdminOp = "  <li class=\"reshow bold\"><a href=\"group.aspx?GroupID=" + GroupID + "#posttopic\">发表话题</a></li>";
                GroupAdminOp += "<li><a href=\"Group-m.aspx?GroupID=" + GroupID + "\">讨论区</a></li>";
                GroupAdminOp += "<li><a href=\"album.aspx?GroupID=" + GroupID + "\">群组相册</a></li>";
                GroupAdminOp += "<li><a href=\"Creat_base.aspx?GroupID=" + GroupID + "&m=1\">设置群组</a></li>";
                GroupAdminOp += "<li><a href=\"Creat_member.aspx?GroupID=" + GroupID + "&a=1\">管理成员</a></li>";
                GroupAdminOp += "<li><a href=\"member.aspx?GroupID=" + GroupID + "\" title=\"" + usergroupinfo.Members.ToString() + "个成员\">群组成员(" + usergroupinfo.Members.ToString() + ")</a></li>";
                GroupAdminOp += "<li><a href=\"Creat_member.aspx?GroupID=" + GroupID + "&a=1\">邀请好友加入</a></li>";
                if (GetUserID() != 0)
                {
                    // The creator's exit confirmation warns that the group will be dissolved. Both
                    // exit links lead to out.aspx.
                    if (GetUserID() == usergroupinfo.UserID)
                    {
                        GroupAdminOp += "<li><a href=\"javascript:void(0);\" onclick=\"javascript:Confirm(this,'<ul><li>您是本群群主，您确定退出吗？</li><li>退出后将解散此群所有信息。不可还原！</li></ul>','退出',function (){self.location='out.aspx?GroupID=" + GroupID.ToString() + "';})\">退出此群</a></li>";
                    }
                    else
                    {
                        GroupAdminOp += "<li><a href=\"javascript:void(0);\" onclick=\"javascript:Confirm(this,'<ul><li>确定要退出此群吗？</li></ul>','退出',function (){self.location='out.aspx?GroupID=" + GroupID.ToString() + "';})\">退出此群</a></li>";
                    }
                }


            }
            else
            {
                // Non-admins see the discussion, album and member links. A logged-in non-member
                // gets a join link to ?Action=Join, which Operate handles on the next load.
                // Members get an exit link. Anonymous visitors, with user id 0, get a login prompt
                // carrying the current URL in the urls parameter.
                A_Edit.InnerHtml = string.Empty;
                GroupAdminOp = "<li><a href=\"Group-m.aspx?GroupID=" + GroupID + "\">讨论区</a></li>";
                GroupAdminOp += "<li><a href=\"album.aspx?GroupID=" + GroupID + "\">群组相册</a></li>";
                GroupAdminOp += "<li><a href=\"member.aspx?GroupID=" + GroupID + "\" title=\"" + usergroupinfo.Members.ToString() + "个成员\">群组成员(" + usergroupinfo.Members.ToString() + ")</a></li>";
                //如果已登录且为此群组成员 则可以退出
                //群主除外

                if (GetUserID() != 0)
                {
                    if (!groupmember.IsGroupMember(GetUserID(), GroupID))
                    {
                        isPost.InnerHtml = "<span class=\"reshow\">对不起，加入此群组才能发表帖子</span> &nbsp; <a href=\"javascript:void(0);\" onclick=\"javascript:Confirm(this,'<ul><li>确定加入此群吗？</li></ul>','加入',function (){self.location='?Action=Join&GroupID=" + GroupID + "';})\">加入此群</a>";
                        GroupAdminOp += "<li><a href=\"javascript:void(0);\" onclick=\"javascript:Confirm(this,'<ul><li>确定加入此群吗？</li></ul>','加入',function (){self.location='?Action=Join&GroupID=" + GroupID + "';})\">加入此群</a></li>";
                    }
                    else
                    {
                        GroupAdminOp += "<li><a href=\"javascript:void(0);\" onclick=\"javascript:Confirm(this,'<ul><li>确定要退出此群吗？</li></ul>','退出',function (){self.location='out.aspx?GroupID=" + GroupID.ToString() + "';})\">退出此群</a></li>";
                    }


                }
                else
                {
                    isPost.InnerHtml = "<span class=\"reshow\">请登录后发表帖子。</span> &nbsp; <a href=\"" + rooDir + "/?urls=" + HttpUtility.HtmlEncode(Request.Url.ToString()) + "\">点这里登录</a>";
                }

            }
            Ul_GroupAdminOp.InnerHtml = GroupAdminOp;
            #endregion
            #region 群组讨论话题
            // Topics are paged 20 per page. A missing Page value converts to 0. The pager shows
            // only when there are more than 20 topics; for example, 45 topics show it with links
            // built on Group-m.aspx.
            DivPage.Visible = false;
            int RecordCount, PageCount, Page = 0;
            Page = Convert.ToInt32(Request.QueryString["Page"]);
            SqlConditionInfo gid = new SqlConditionInfo("@GroupID", GroupID, TypeCode.Int32);
            DataTable dt2 = UtilPage.GetPage("GroupDiscuss_aspx", Page, 20, out RecordCount, out PageCount, gid);
            if (dt2 != null)
            {
                Rpt_DiscussList.DataSource = dt2;
                Rpt_DiscussList.DataBind();
                dt2.Clear();
                dt2.Dispose();
            }
            if (RecordCount > 20)
            {
                DivPage.Visible = true;
                DivPage.InnerHtml = SollaDor.UI.Control.PageNavigator.Pagination(Page, PageCount, "Group-m.aspx");
            }
            span_DiscussCount.InnerHtml = RecordCount.ToString();
            #endregion
        }

        //群类型
        protected string getGroupType(EnumGroupPrivacy enumprivacy)
        {
            // An enum value with no case returns an empty string.
            string Type = "";
            switch (enumprivacy)
            {
                case EnumGroupPrivacy.Public:
                    Type = "<strong>这是公开群</strong>：群组内容完全公开，随时可以加入。";
                    break;
                case EnumGroupPrivacy.SemiPublic:
                    Type = "<strong>这是半公开群</strong>：非成员可以浏览群组资料，不能查看讨论区，需要邀请才能加入。";
                    break;
                case EnumGroupPrivacy.Private:
                    Type = "<strong>私密群</strong>：只有成员才能看到群组，非成员需要接受成员的邀请后才能加入。";
                    break;
                
            }
            return Type;
        }

        /// <summary>
        /// 群主或管理员
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        protected string getGradeName(object Type)
        {
            string str = string.Empty;
            // Only a grade of "0" gets the creator tag; every other grade yields an empty string.
            if (Type.ToString() == "0")
                str = "<span class=\"reshow\">群主</span>";
            return str;
        }

        /// <summary>
        /// UserName
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        protected string getUserName(object UserID)
        {
            string str = "&nbsp;";
            // DBNull yields a non-breaking space. Otherwise the user is looked up and a profile
            // link is built with the encoded user name.
            if (UserID != System.DBNull.Value)
            {
                SollaDor.Home.User user = new User();
                SollaDor.Model.UserInfo userin = new UserInfo();
                userin = user.GetUserInfo(Convert.ToInt32(UserID));
                str = "<a href=\"" + rooDir + "/user/" + SollaDor.Common.Public.URLWrite("", "r", UserID.ToString()) + "\">" + Input.HtmlEncode(userin.Username) + "</a>";
            }
            return str;
        }

        protected string getTime(object time, object id)
        {
            string str = "&nbsp;";
            // DBNull yields a non-breaking space; otherwise Public.getTimeSpan formats the time.
            if (time != System.DBNull.Value)
                str = SollaDor.Common.Public.getTimeSpan(Convert.ToDateTime(time));
            return str;
        }

        protected string getIsTop(object topnum)
        {
            string str = "";
            // Only a value of "1" adds the pinned tag.
            if (topnum.ToString() == "1")
                str = "<span class=\"reshow\">[置顶]</span>";
            return str;
        }

        /// <summary>
        /// 发表话题
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            GetIsNotEmail();
            //先验证提交身份，登入提示
            if (GetUserID() == 0)
            {
                PageError("<span class=\"reshow\">请登录后发表帖子。</span> &nbsp; <a href=\"" + rooDir + "/?urls=" + HttpUtility.HtmlEncode(Request.Url.ToString()) + "\">点这里登录</a>", HttpUtility.HtmlEncode(rooDir + "/?urls=" + Request.Url),true);
            }
            //判断是不是组员，如果不是也提示
            bool isMember = groupmember.IsGroupMember(GetUserID(), Convert.ToInt32(Hid_GroupID.Value));
            if (!isMember)
                PageError("您没有访问权限！不能发表主题!", "javascript:history.back()");
            //提交发表

            if (this.Page.IsValid)
            {
                // Inputs that are empty or whitespace after trimming are rejected before anything
                // is saved.
                if (Topic.Value.Trim() == "" || Content.Value.Trim() == "")
                {
                    ShowErr("标题和内容不能为空!", div_Error);
                    return;
                }

                // CheckKey returns a single matched string or "". Every occurrence of that string
                // is replaced; for example, "abc" in "xabcabc" gives "x******".
                string keywords = Public.CheckKey(Content.Value,true);

                if (keywords != "")
                {
                    Content.Value = Content.Value.Replace(keywords, "***");
                }

                SollaDor.Home.Group group = new SollaDor.Home.Group();
                GroupDiscussInfo groupdiscussinfo = new GroupDiscussInfo();
                // A new top-level topic: ID, type, parent topic, counters and flags are all zero.
                // Post, last-post and modify times and IPs share the current moment.
                groupdiscussinfo.ID = 0;
                groupdiscussinfo.GroupID = Convert.ToInt32(Hid_GroupID.Value);
                groupdiscussinfo.UserID = GetUserID();
                groupdiscussinfo.Topic = Topic.Value;
                groupdiscussinfo.Content = Input.HtmlEncode(Content.Value);
                groupdiscussinfo.DiscussType = 0;
                groupdiscussinfo.BelongTopic = 0;
                groupdiscussinfo.PostTime = DateTime.Now;
                groupdiscussinfo.PostIP = SollaDor.Common.Public.GetClientIP();
                groupdiscussinfo.LastPostTime = DateTime.Now;
                groupdiscussinfo.LastPostIP = SollaDor.Common.Public.GetClientIP();
                groupdiscussinfo.LastPoster = 0;
                groupdiscussinfo.Replys = 0;
                groupdiscussinfo.State = 0;
                groupdiscussinfo.LastModifyTime = DateTime.Now;
                groupdiscussinfo.LastModifyIP = SollaDor.Common.Public.GetClientIP();
                groupdiscussinfo.ReplyID = 0;
                groupdiscussinfo.ReplyTack = "";
                groupdiscussinfo.SeriesNum = 0;
                groupdiscussinfo.TopNum = 0;

                int Suc = group.Add(groupdiscussinfo);
                // On success a cookie flags it and the redirect reloads the page with a GET. On
                // failure the fields are cleared and an error is shown.
                if (Suc > 0)
                {
                    Response.Cookies["AddGroupDisIsSuc"].Value = "true";
                    Response.Redirect("Group.aspx?GroupID=" + Hid_GroupID.Value);
                }
                else
                {
                    Topic.Value = "";
                    Content.Value = "";
                    ShowErr("发表失败!", div_Error);

                }
            }
        }
        #region groupAlbum
        protected void setGroupAlbum()
        {
            SollaDor.Home.Photo photo = new SollaDor.Home.Photo();
            List<PhotoInfo> list = photo.GroupInfoList(usergroupinfo.GroupID);
            // With no photos the album block is hidden, but the DataList is still bound, showing 8
            // columns filled top to bottom.
            if (list.Count == 0)
            {
                gp_album.Visible = false;
            }
            groupalbum.DataSource = list;
            groupalbum.RepeatDirection = RepeatDirection.Vertical;
            groupalbum.CssClass = "groupalbum";
            groupalbum.RepeatColumns = 8;
            groupalbum.DataBind();
        }
        #endregion

    }

}
