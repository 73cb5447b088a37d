/*
 * Exercises groups, the news ticker and the help centre through the site's pages as members would.
 * Helpers log in a new member, create a group through its form and post a topic the same way, then
 * read the new id back by its unique name so later steps can use it. Tests then join, leave,
 * reply, moderate, invite and page through albums. They check both the returned HTML and the rows
 * in NT_UserGroup, NT_GroupMember, NT_GroupDiscuss, NT_News and NT_Help.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace SollaDor.Tests
{
    public class GroupNewsHelpTests
    {
        /// <summary>
        /// Logs in a new member with a unique name and gives back the session, the id and the name.
        /// </summary>
        static Site Member(out int id, out string name)
        {
            name = Site.Unique("grp");
            Site s = new Site();
            id = s.LoginNewMember(name);
            return s;
        }

        // Creates a group through its form; gives the new group's id.
        static int CreateGroup(Site owner, string groupName)
        {
            owner.PostBack("/home/group/creat_base.aspx", new Dictionary<string, string> {
                { "Txt_GroupName", groupName }, { "Txt_Bulletin", "公告" + groupName }, { "Sel_NetWork", "1" }, { "Rad_Publicity", "0" }, { "Submit1", "创建群组" } });
            // Reads the id back by the unique group name, since the form's answer is not parsed.
            return Convert.ToInt32(Site.Scalar("select GroupID from NT_UserGroup where GroupName=@p0", groupName));
        }

        static int PostTopic(Site s, int gid, string topic)
        {
            s.PostBack("/home/group/group.aspx?GroupID=" + gid, new Dictionary<string, string> { { "Topic", topic }, { "Content", "内容" + topic }, { "Button1", "发表话题" } });
            // Finds the topic's id by its unique title, just as CreateGroup does for groups.
            return Convert.ToInt32(Site.Scalar("select ID from NT_GroupDiscuss where Topic=@p0", topic));
        }

        [Fact]
        public void CreatedGroupShowsOnItsHomePageWithItsOwner()
        {
            int uid; string name;
            Site owner = Member(out uid, out name);
            string groupName = Site.Unique("群");
            int gid = CreateGroup(owner, groupName);

            // The page after the form shows the created message. Then even a logged-out Site can
            // read the group's home page with the owner's name and label.
            Assert.Contains("群组创建成功", owner.Get("/home/group/creat_pic.aspx?a=0&GroupID=" + gid));
            string page = new Site().Get("/home/group/group.aspx?GroupID=" + gid);
            Assert.Contains(groupName, page);
            Assert.Contains(name + "</a> <span class=\"reshow\">群主", page);
            // A blank group name is refused with the empty-name message.
            Assert.Contains("群组名称不能为空", owner.PostBack("/home/group/creat_base.aspx", new Dictionary<string, string> {
                { "Txt_GroupName", " " }, { "Sel_NetWork", "1" }, { "Rad_Publicity", "0" }, { "Submit1", "创建群组" } }));
        }

        [Fact]
        public void OnlyMembersPostTopicsAndAMemberLeaves()
        {
            int ownerId, memberId; string ownerName, memberName;
            Site owner = Member(out ownerId, out ownerName);
            Site member = Member(out memberId, out memberName);
            int gid = CreateGroup(owner, Site.Unique("群"));
            string topic = Site.Unique("话题");

            // Before joining, the member's topic post is refused.
            Assert.Contains("不能发表主题", member.PostBack("/home/group/group.aspx?GroupID=" + gid, new Dictionary<string, string> { { "Topic", topic }, { "Content", "x" }, { "Button1", "发表话题" } }));
            member.Get("/home/group/group.aspx?Action=Join&GroupID=" + gid);
            // Members counts the owner and the one joiner.
            Assert.Equal(2, Site.Scalar("select Members from NT_UserGroup where GroupID=@p0", gid));
            PostTopic(member, gid, topic);
            Assert.Contains(topic, new Site().Get("/home/group/group.aspx?GroupID=" + gid));
            Assert.Contains(topic, member.Get("/home/group/"));
            Assert.Contains(memberName, owner.Get("/home/group/member.aspx?GroupID=" + gid));

            int stayerId; string stayerName;
            // A third member joins, and that join is written to NT_Dyn as a joingroup row.
            Member(out stayerId, out stayerName).Get("/home/group/group.aspx?Action=Join&GroupID=" + gid);
            member.Get("/home/group/out.aspx?GroupID=" + gid);
            // After out.aspx the leaver has no membership row with Grade below 3, and the group's
            // topic no longer shows on their groups page.
            Assert.Equal(0, Site.Scalar("select count(*) from NT_GroupMember where GroupID=@p0 and UserID=@p1 and Grade<3", gid, memberId));
            Assert.Equal(1, Site.Scalar("select count(*) from NT_Dyn where cID=@p0 and UserID=@p1 and DynType='joingroup'", gid, stayerId));
            Assert.DoesNotContain(topic, member.Get("/home/group/"));
        }

        [Fact]
        public void RepliesAreNumberedAndEditedOnlyByTheirPoster()
        {
            int ownerId, otherId; string ownerName, otherName;
            Site owner = Member(out ownerId, out ownerName);
            Site other = Member(out otherId, out otherName);
            int gid = CreateGroup(owner, Site.Unique("群"));
            int did = PostTopic(owner, gid, Site.Unique("话题"));

            // A reply is its own NT_GroupDiscuss row with BelongTopic set to the topic and its
            // floor number in ReplyTack, 1 for the first reply.
            Assert.Contains("回复成功", owner.PostBack("/home/group/topic.aspx?DisID=" + did, new Dictionary<string, string> { { "Content", "第一条回复" }, { "IsReply", "1" }, { "Button1", "回复" } }));
            Assert.Equal("回复 1 楼", Site.Scalar("select ReplyTack from NT_GroupDiscuss where BelongTopic=@p0", did));
            Assert.Contains("第一条回复", other.Get("/home/group/topic.aspx?DisID=" + did));
            // A non-member reading the topic gets the join button and no reply form.
            string outsider = other.Get("/home/group/topic.aspx?DisID=" + did);
            Assert.Contains("but_Join", outsider);
            Assert.DoesNotContain("name=\"Button1\"", outsider);

            // Only the poster's SaveContent changes the text. The other member's call leaves
            // "hacked" out of the row.
            owner.Get("/Inc/Ajax/DisCussInfoEdit.aspx?Action=SaveContent&DisID=" + did + "&Content=" + Uri.EscapeDataString("改过的内容"));
            Assert.Contains("改过的内容", owner.Get("/Inc/Ajax/DisCussInfoEdit.aspx?Action=getContent&DisID=" + did));
            other.Get("/Inc/Ajax/DisCussInfoEdit.aspx?Action=SaveContent&DisID=" + did + "&Content=hacked");
            Assert.DoesNotContain("hacked", (string)Site.Scalar("select Content from NT_GroupDiscuss where ID=@p0", did));
        }

        [Fact]
        public void OwnerModeratesAndInviteeAcceptsOrIgnores()
        {
            int ownerId, inviteeId, otherId; string ownerName, inviteeName, otherName;
            Site owner = Member(out ownerId, out ownerName);
            Site invitee = Member(out inviteeId, out inviteeName);
            Site other = Member(out otherId, out otherName);
            int gid = CreateGroup(owner, Site.Unique("群"));
            // Friend rows go in both directions, so both members appear in the list the invite
            // page loads.
            foreach (int u in new[] { inviteeId, otherId })
                Site.Scalar("insert into NT_Friend(UserID,FriendID) values(@p0,@p1);insert into NT_Friend(UserID,FriendID) values(@p1,@p0)", ownerId, u);
            string manage = "/home/group/Creat_member.aspx?GroupID=" + gid + "&a=1";

            // the owner picks friends from the list the page loads and invites them
            Assert.Contains(inviteeId + "," + inviteeName, owner.Get("/Inc/Ajax/GetFriendsForGroup.aspx?GroupID=" + gid));
            // FriendID takes comma-separated ids, and the answer names the invited friends. A
            // non-owner opening the same page gets the no-access message.
            Assert.Contains("已邀请：" + otherName, owner.Post(manage, Site.Fields("FriendID", inviteeId + "," + otherId)));
            Assert.Contains("您没有访问权限", other.Get(manage));

            // each sees the invitation on their groups page and follows its accept or ignore link
            string accept = Regex.Match(invitee.Get("/home/group/"), "/Inc/Ajax/DelGroupMemAjax.ascx\\?Type=AcceptGroup&groupid=" + gid).Value;
            Assert.Contains("成功", invitee.Get(accept));
            // Ignoring the invitation leaves no membership row for that member.
            Assert.Contains("忽略", other.Get(Regex.Match(other.Get("/home/group/"), "/Inc/Ajax/DelGroupMemAjax.ascx\\?Type=IgnoreGroup&groupid=" + gid).Value));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_GroupMember where GroupID=@p0 and UserID=@p1", gid, otherId));
            Assert.DoesNotContain("AcceptGroup", invitee.Get("/home/group/"));

            // the owner makes the new member an admin (another member cannot undo it), then removes them
            Assert.Contains("memOp('SetGroupAdmin', " + inviteeId + ")", owner.Get(manage));
            // Admin status is stored as Grade 1, and the manage page then offers DelGroupAdmin. A
            // plain member's DelGroupAdmin call does not change it.
            owner.Get("/Inc/Ajax/DelGroupMemAjax.ascx?Type=SetGroupAdmin&groupid=" + gid + "&userid=" + inviteeId);
            Assert.Contains("memOp('DelGroupAdmin', " + inviteeId + ")", owner.Get(manage));
            other.Get("/Inc/Ajax/DelGroupMemAjax.ascx?Type=DelGroupAdmin&groupid=" + gid + "&userid=" + inviteeId);
            Assert.Equal(1, Site.Scalar("select Grade from NT_GroupMember where GroupID=@p0 and UserID=@p1", gid, inviteeId));
            owner.Get("/Inc/Ajax/DelGroupMemAjax.ascx?Type=DelGroupMem&groupid=" + gid + "&userid=" + inviteeId);
            Assert.DoesNotContain(inviteeName, owner.Get(manage));
            int did = PostTopic(owner, gid, Site.Unique("话题"));
            // For the topic actions, the groupid parameter carries the topic id, did, not the
            // group id.
            string ajax = "/Inc/Ajax/DelGroupMemAjax.ascx?groupid=" + did + "&userid=" + ownerId + "&Type=";

            // TopTopic sets TopNum to 1 and UnTopTopic sets it back to 0. DelTopTopic answers the
            // group page to return to and leaves no row for the topic outside State 3.
            Assert.StartsWith("置顶", owner.Get(ajax + "TopTopic"));
            Assert.Equal(1, Site.Scalar("select TopNum from NT_GroupDiscuss where ID=@p0", did));
            owner.Get(ajax + "UnTopTopic");
            Assert.Equal(0, Site.Scalar("select TopNum from NT_GroupDiscuss where ID=@p0", did));
            Assert.Equal("Group.aspx?GroupID=" + gid, owner.Get(ajax + "DelTopTopic"));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_GroupDiscuss where ID=@p0 and State<>3", did));
        }

        [Fact]
        public void GroupAlbumsAreListed()
        {
            int ownerId; string ownerName;
            Site owner = Member(out ownerId, out ownerName);
            int gid = CreateGroup(owner, Site.Unique("群"));
            string title = Site.Unique("群相册");
            // The album is inserted straight into NT_Album with the group's id, so only the
            // listing page is exercised.
            Site.Scalar("insert into NT_Album (UserID,Title,Description,ImagesCount,CreateTime,Privacy,GroupID) values (@p0,@p1,'',0,getdate(),0,@p2)", ownerId, title, gid);
            Assert.Contains(title, owner.Get("/home/group/album.aspx?GroupID=" + gid));

            // more than twenty albums: the pager leads to the group's second page
            for (int i = 0; i < 20; i++)
                Site.Scalar("insert into NT_Album (UserID,Title,Description,ImagesCount,CreateTime,Privacy,GroupID) values (@p0,@p1,'',0,getdate(),0,@p2)", ownerId, title + "_" + i, gid);
            // With 21 albums the pager shows a Page=2 link, and the first-inserted title is on
            // that second page.
            string page = owner.Get("/home/group/album.aspx?GroupID=" + gid);
            string next = Regex.Match(page, "href=\"([^\"]*GroupID=" + gid + "&Page=2)\"").Groups[1].Value;
            Assert.Contains(">" + title + "<", owner.Get(next));
        }

        [Fact]
        public void MemberOpensNewsItemFromTheTickerAndAShare()
        {
            string title = Site.Unique("热文");
            // The news row is a system item (IsSys=1) with zero clicks, so the count can be
            // checked after two views.
            Site.Scalar("insert into NT_News (Title,Content,UserID,ClassID,CreatTime,IsLock,click,IsSys,IP,shareNum,Pic) values (@p0,'<p>热文正文</p>',0,1,getdate(),0,0,1,'127.0.0.1',0,'')", title);
            int id = Site.ScalarInt("select ID from NT_News where Title=@p0", title);
            Site s = new Site();
            s.LoginNewMember(Site.Unique("nw"));
            // The member's home page holds the ticker in an iframe, and the ticker's first link
            // opens the news page.
            string ticker = Regex.Match(s.Get("/home/"), "<iframe src=\"([^\"]+)\"").Groups[1].Value;
            string page = s.Get(Regex.Match(s.Get(ticker), "href=\"([^\"]+)\"").Groups[1].Value);
            Assert.Contains("<h2>" + title + "</h2>", page);
            Assert.Contains("<p>热文正文</p>", page);
            // LinkTo.aspx with type 7 opens the same item, which together with the ticker visit
            // makes click 2.
            Assert.Contains(title, s.Get("/LinkTo.aspx?Id=" + id + "&type=7&userid=0"));
            Assert.Equal(2, Site.ScalarInt("select click from NT_News where ID=@p0", id));
        }

        [Fact]
        public void HelpCentreListsSearchesAndReads()
        {
            string title = Site.Unique("帮助");
            Site.Scalar("insert into NT_Help (SN,ClassID,Title,Content,SortNum,CreatTime) values (@p0,0,@p0,@p1,0,getdate())", title, "<p>帮助正文</p>");
            int id = Convert.ToInt32(Site.Scalar("select ID from NT_Help where Title=@p0", title));
            Site s = new Site();

            // Works out which page the new entry falls on, at 20 per page, from how many SN values
            // sort at or before it. For example, 25 such rows give (25 + 19) / 20 = page 2.
            // Math.Max keeps the result at least 1.
            Assert.Contains("index.aspx?r=" + id, s.Get("/help/index.aspx?Page=" + Math.Max(1, (Convert.ToInt32(Site.Scalar("select count(*) from NT_Help where SN<=@p0", title)) + 19) / 20)));
            string found = s.Get("/help/index.aspx?key=" + Uri.EscapeDataString(title));
            Assert.Contains(title, found);
            // The search lists only matches, so a seeded entry's title is absent.
            Assert.DoesNotContain("如何注册和登录", found);
            // Twenty more entries, title0 to title19, make 21 matches. Sorted as text they run
            // title, title0, title1, title10 … title19, title2 … title9, so page two holds only
            // title9.
            for (int i = 0; i < 20; i++) Site.Scalar("insert into NT_Help (SN,ClassID,Title,Content,SortNum,CreatTime) values (@p0,0,@p0,'',0,getdate())", title + i);
            string next = Regex.Match(s.Get("/help/index.aspx?key=" + Uri.EscapeDataString(title)), "href=\"(index.aspx[^\"]*Page=2)\"").Groups[1].Value;
            string second = s.Get("/help/" + next);
            Assert.Contains(title + "9", second);
            Assert.Equal(1, Regex.Matches(second, "index.aspx\\?r=").Count);
            Assert.Contains("<p>帮助正文</p>", s.Get("/help/index.aspx?r=" + id));
            // An unknown id shows the not-found message.
            Assert.Contains("找不到相关帮助", s.Get("/help/index.aspx?r=999999"));
        }
    }
}
