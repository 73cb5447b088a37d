/*
 * Tests the site's friend features from end to end. Each test makes fresh members, each logged in
 * on its own Site, drives pages and Ajax endpoints through that Site, and checks both the returned
 * text and the NT_ tables through Site.Scalar and ScalarInt. Friendships are made the way users
 * make them: an ApplyFrd request from one side, then Accept by the receiver, using the request's
 * ID read back from NT_Request. Every count query is filtered by the IDs of the test's own
 * members, so rows left by other tests do not change the expected numbers. A few tests seed data
 * or read tokens directly through Home.Space, Common.DES and Config.SecretConfig.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace SollaDor.Tests
{
    public class FriendTests
    {
        /// <summary>
        /// Bundles a member's name and user ID with the Site it is logged in on, so one test can
        /// act as several users side by side.
        /// </summary>
        class Member
        {
            public string Name;
            public int ID;
            public Site S = new Site();
        }

        // A member logged in on its own Site (past the first-login profile page).
        static Member NewMember(string prefix)
        {
            Member m = new Member { Name = Site.Unique(prefix) };
            m.ID = m.S.LoginNewMember(m.Name);
            return m;
        }

        /// <summary>
        /// Posts one friend.aspx action as m. The field argument names the parameter that carries
        /// the ID: FriendID when acting on a member, RID when acting on a request. The endpoint's
        /// raw text answer is returned, and the tests treat "1" as success.
        /// </summary>
        static string Ajax(Member m, string option, string field, object id)
        {
            return m.S.Post("/Inc/Ajax/friend.aspx", new Dictionary<string, string> { { "Option", option }, { field, id.ToString() } });
        }

        /// <summary>
        /// max(ID) picks the newest friend request (RequestType 1) from one member to the other, in
        /// case more than one was stored.
        /// </summary>
        static object RequestID(Member from, Member to)
        {
            return Site.Scalar("select max(ID) from NT_Request where Sender=@p0 and Receiver=@p1 and RequestType=1", from.ID, to.ID);
        }

        /// <summary>
        /// a asks and b accepts by request ID; neither answer is checked here.
        /// </summary>
        static void Befriend(Member a, Member b)
        {
            Ajax(a, "ApplyFrd", "FriendID", b.ID);
            Ajax(b, "Accept", "RID", RequestID(a, b));
        }

        [Fact]
        public void FriendRequestIsListedAcceptedGreetedAndEnded()
        {
            Member a = NewMember("fra"), b = NewMember("frb");
            // "1" means the request was stored; a's name must then appear on b's page of pending
            // requests.
            Assert.Equal("1", Ajax(a, "ApplyFrd", "FriendID", b.ID));
            Assert.Contains(a.Name, b.S.Get("/home/friend/req.aspx"));

            Assert.Equal("1", Ajax(b, "Accept", "RID", RequestID(a, b)));
            // Accepting writes one row in each direction, so the symmetric query counts 2.
            Assert.Equal(2, Site.ScalarInt("select count(*) from NT_Friend where (UserID=@p0 and FriendID=@p1) or (UserID=@p1 and FriendID=@p0)", a.ID, b.ID));
            Assert.Contains(b.Name, a.S.Get("/home/friend/"));
            // Once accepted, the request no longer shows in b's pending list.
            Assert.DoesNotContain(a.Name, b.S.Get("/home/friend/req.aspx"));

            Assert.Equal("1", Ajax(a, "Greet", "FriendID", b.ID));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Greet where UserID=@p0 and FriendID=@p1", a.ID, b.ID));

            Assert.Equal("1", Ajax(a, "Delete", "FriendID", b.ID));
            // Delete must remove both directions; the IN form matches rows either way round.
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Friend where UserID in (@p0,@p1) and FriendID in (@p0,@p1)", a.ID, b.ID));
        }

        [Fact]
        public void FriendRequestRules()
        {
            Member a = NewMember("rqa"), b = NewMember("rqb"), c = NewMember("rqc");
            // A new Site that never logged in gets "err" from the same action.
            Assert.Equal("err", new Site().Post("/Inc/Ajax/friend.aspx", new Dictionary<string, string> { { "Option", "ApplyFrd" }, { "FriendID", b.ID.ToString() } }));
            // a sends one request to itself and two to b; the counts below show that a
            // self-request stores nothing and the repeated request stores only one row.
            Ajax(a, "ApplyFrd", "FriendID", a.ID);
            Ajax(a, "ApplyFrd", "FriendID", b.ID);
            Ajax(a, "ApplyFrd", "FriendID", b.ID);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Request where Sender=@p0 and Receiver=@p0", a.ID));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Request where Sender=@p0 and Receiver=@p1", a.ID, b.ID));

            // c can't answer a request sent to b; b refuses it: no friendship, no longer listed
            Ajax(c, "Accept", "RID", RequestID(a, b));
            // c answered a request addressed to b, so no friendship may appear.
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Friend where UserID=@p0", a.ID));
            Ajax(b, "Refuse", "RID", RequestID(a, b));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Friend where UserID=@p0", a.ID));
            // The text reads "you have no friend requests", shown once the refused request is
            // gone.
            Assert.Contains("你没有好友请求", b.S.Get("/home/friend/req.aspx"));

            // A visitor who is not logged in gets the "please log in to view" text.
            Assert.Contains("请登录后查看", new Site().Get("/home/friend/"));
        }

        [Fact]
        public void FriendListFiltersByNameAndShowsAnotherMembersFriends()
        {
            Member a = NewMember("fla"), b = NewMember("flb"), c = NewMember("flc");
            Befriend(a, b);
            Befriend(a, c);
            // a is friends with both b and c, but the n= name filter must keep only b.
            string page = a.S.Get("/home/friend/?a=search&n=" + b.Name);
            Assert.Contains(b.Name, page);
            Assert.DoesNotContain(c.Name, page);
            // b views a's friend list through r=a.ID; it shows c and "共 2 位好友" (2 friends in all),
            // because a befriended b and c.
            page = b.S.Get("/home/friend/?r=" + a.ID);
            Assert.Contains(c.Name, page);
            Assert.Contains("共 2 位好友", page);
        }

        [Fact]
        public void FriendGroupsAreAddedFilledRenamedAndDeleted()
        {
            Member a = NewMember("fga"), b = NewMember("fgb");
            Befriend(a, b);
            // A one-character name is refused with "group name needs at least two characters"; a
            // longer one gets "group added".
            Assert.Contains("分组名称至少两个字", a.S.PostBack("/home/friend/group.aspx?a=add", new Dictionary<string, string> { { "CName", "x" }, { "Button1", "添加分组" } }));
            Assert.Contains("分组已添加", a.S.PostBack("/home/friend/group.aspx?a=add", new Dictionary<string, string> { { "CName", "同学们" }, { "Button1", "添加分组" } }));
            // a now owns exactly one group, so a plain select returns its ID.
            int cid = Site.ScalarInt("select ID from NT_FriendClass where UserID=@p0", a.ID);

            // setclass lists a's groups for friend b; the update returns "1" and moves b into
            // group cid, so b shows under c=cid and no longer under c=0.
            Assert.Contains("同学们", a.S.Get("/Inc/Ajax/friend/setclass.aspx?fid=" + b.ID));
            Assert.Equal("1", a.S.Get("/Inc/Ajax/friend/setclass.aspx?action=update&fid=" + b.ID + "&cid=" + cid));
            Assert.Contains(b.Name, a.S.Get("/home/friend/?c=" + cid));
            Assert.DoesNotContain(b.Name, a.S.Get("/home/friend/?c=0"));

            a.S.Get("/Inc/Ajax/friend/changeclass.aspx?a=save&id=" + cid + "&cname=" + Uri.EscapeDataString("老同学"));
            // After the rename, the list shows the new name followed by its member count, (1).
            Assert.Contains("老同学(1)", a.S.Get("/home/friend/"));
            Member other = NewMember("fgo");
            // A member who does not own the group asks to delete it; the row must survive.
            other.S.Get("/home/friend/group.aspx?a=del&id=" + cid);
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_FriendClass where ID=@p0", cid));
            a.S.Get("/home/friend/group.aspx?a=del&id=" + cid);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_FriendClass where ID=@p0", cid));
            // Deleting the group puts b back on the c=0 list.
            Assert.Contains(b.Name, a.S.Get("/home/friend/?c=0"));
        }

        [Fact]
        public void FriendPickerListsOwnFriendsOnly()
        {
            Member a = NewMember("fpa"), b = NewMember("fpb"), c = NewMember("fpc");
            Befriend(a, b);
            // The picker answers with a JSON array of "name|id" strings; for c, who is not b's
            // friend, the array is empty.
            Assert.Equal("[\"" + b.Name + "|" + b.ID + "\"]", a.S.Get("/Inc/Ajax/getFriend.aspx?Action=Start&Name=" + b.Name));
            Assert.Equal("[]", c.S.Get("/Inc/Ajax/getFriend.aspx?Action=Start&Name=" + b.Name));
            // A GroupID with no group, as this test assumes 999999 is, gives an empty answer.
            Assert.Equal("", a.S.Get("/Inc/Ajax/GetFriendsForGroup.aspx?GroupID=999999&Key=" + b.Name));
        }

        [Fact]
        public void OnlineVisitedAndRelatedPeopleLists()
        {
            Member a = NewMember("ola"), b = NewMember("olb"), c = NewMember("olc");
            Befriend(a, b);
            Befriend(b, c);
            // b loads a page first, and the test relies on that to count b as online; c is a
            // friend of b only, so c must not appear for a.
            b.S.Get("/home/friend/online.aspx");
            string online = a.S.Get("/home/friend/online.aspx");
            Assert.Contains(b.Name, online);
            Assert.DoesNotContain(c.Name, online);

            // Records the visit directly through Home.Space; with the arguments in this order, c
            // is expected on a's out.aspx list.
            new Home.Space().InserVisit(c.ID, a.ID);
            Assert.Contains(c.Name, a.S.Get("/home/friend/out.aspx"));

            // The related-people list must show c, a friend of a's friend b, and not b, who is
            // already a friend.
            string related = a.S.Get("/home/friend/myrelationperson.aspx");
            Assert.Contains(c.Name, related);
            Assert.DoesNotContain(b.Name, related);
        }

        [Fact]
        public void PeopleByNetworkAndCityShowFriendState()
        {
            Member a = NewMember("nwa"), c = NewMember("nwc");
            // Takes the lowest-ID area under ParentID 6 as the city, then places both members in
            // province 6 and that city.
            int city = Site.ScalarInt("select min(ID) from NT_Dict_Area where ParentID=6");
            Site.Scalar("update NT_User set Province=6, City=@p0 where UserID in (@p1,@p2)", city, a.ID, c.ID);
            // Before any request, the network page offers a an AddFriend button for c.
            Assert.Contains("AddFriend(" + c.ID + ",", a.S.Get("/home/network/?r=6"));
            Ajax(a, "ApplyFrd", "FriendID", c.ID);
            // After a's request, the city page shows "等待验证" (awaiting verification), and c's
            // network page links to req.aspx with "处理请求" (handle request).
            Assert.Contains("<li>等待验证</li>", a.S.Get("/home/ram/city.aspx?r=" + city));
            Assert.Contains("req.aspx\" class=\"complexlink friend-add\">处理请求", c.S.Get("/home/network/?r=6"));
        }

        [Fact]
        public void SearchPeopleByNameAndArea()
        {
            Member a = NewMember("spa"), b = NewMember("spb");
            // A search by name works without logging in, and a logged-in searcher also gets the
            // AddFriend button for b.
            Assert.Contains(b.Name, new Site().Get("/home/search/index.aspx?namekey=" + b.Name));
            Assert.Contains("AddFriend(" + b.ID + ",", a.S.Get("/home/search/?namekey=" + b.Name));
            // Site.Fields() with no arguments posts the page back with no extra fields; the result
            // must still list b.
            Assert.Contains(b.Name, a.S.PostBack("/home/search/index.aspx?namekey=" + b.Name, Site.Fields()));
            // The area and sex filters must keep b for pr=1, City=7, Sex=1 and drop b for pr=2.
            Assert.Contains(b.Name, a.S.Get("/home/search/?pr=1&City=7&Sex=1"));
            Assert.DoesNotContain(b.Name, a.S.Get("/home/search/?pr=2"));
            // A Begin year after the End year gives "age range invalid"; a unique name that
            // matches nobody gives the "no friends found" text.
            Assert.Contains("年龄范围无效", a.S.Get("/home/search/?Begin=1990&End=1980"));
            Assert.Contains("没有您要找的朋友", a.S.Get("/home/search/?namekey=" + Site.Unique("nobody")));
        }

        [Fact]
        public void DiscoverPageShowsRecommendedMembers()
        {
            Member a = NewMember("dpa");
            // Setting isRec=1 is enough to place the member on the public discover page, under
            // "推荐会员" (recommended members), with a link to its profile.
            Site.Scalar("update NT_User set isRec=1 where UserID=@p0", a.ID);
            string page = new Site().Get("/home/ram/net.aspx");
            Assert.Contains("推荐会员", page);
            Assert.Contains("/user/?r=" + a.ID + "\"", page);
        }

        [Fact]
        public void InviteLinkCarriesTheInviter()
        {
            Member a = NewMember("ila");
            string page = a.S.Get("/user/friend/invite.aspx");
            // The page holds the link HTML-encoded, hence &amp;; the token after r= is upper-case
            // hex.
            string token = System.Text.RegularExpressions.Regex.Match(page, "InviteReg.aspx\\?a=url&amp;r=([0-9A-F]+)").Groups[1].Value;
            string info = Common.DES.Decrypt(token, Config.SecretConfig.InviteKey, Config.SecretConfig.InviteIV);
            // The decrypted text is split on InviteSeparator, and its first field must be the
            // inviter's user ID.
            Assert.Equal(a.ID.ToString(), info.Split(Config.SecretConfig.InviteSeparator)[0]);
            // Opening the page with r= set to an address yields a form whose ReVite field is 1.
            Assert.Contains("name=\"ReVite\" value=\"1\"", a.S.Get("/user/friend/invite.aspx?r=x@example.org"));
        }

        [Fact]
        public void EmailInvitationsAreMailedAndRecorded()
        {
            Member a = NewMember("eia"), b = NewMember("eib");
            string mail = Site.Unique("pal") + "@example.org";
            // One comma-separated field holds three addresses: a new one, a malformed one, and b's
            // name at example.com, which the test expects to be b's registered e-mail ("已在本站注册",
            // already registered here).
            string page = a.S.Post("/user/friend/invitefine.aspx", new Dictionary<string, string> { { "TxtEmails", mail + ",bad-address," + b.Name + "@example.com" }, { "TxtExtraNote", "hi" }, { "ReVite", "0" } });
            Assert.Contains(mail + " (<span class=\"green pstr\">成功发送邀请", page);
            Assert.Contains("bad-address (<span class=\"reshow pstr\">发送邀请失败", page);
            Assert.Contains("@example.com (<span class=\"reshow pstr\">已在本站注册", page);
            // The sent mail is looked for as files under .data/mail/new, four folders above the
            // test binary; at least one of them must be addressed to the new address.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.data/mail/new");
            Assert.Contains(Directory.GetFiles(dir), f => File.ReadAllText(f).Contains("To: " + mail));

            // Inviting the same address again with ReVite 0 gives "已被邀请" (already invited); with
            // ReVite 1 the invitation is sent again.
            Assert.Contains("已被邀请", a.S.Post("/user/friend/invitefine.aspx", new Dictionary<string, string> { { "TxtEmails", mail }, { "TxtExtraNote", "" }, { "ReVite", "0" } }));
            Assert.Contains("成功发送邀请", a.S.Post("/user/friend/invitefine.aspx", new Dictionary<string, string> { { "TxtEmails", mail }, { "TxtExtraNote", "" }, { "ReVite", "1" } }));
            // An address field holding only a space gives "Email不能为空" (e-mail must not be empty).
            Assert.Contains("Email不能为空", a.S.Post("/user/friend/invitefine.aspx", new Dictionary<string, string> { { "TxtEmails", " " } }));
        }

        [Fact]
        public void InvitationRecordsListPendingInvitations()
        {
            Member a = NewMember("ira");
            string mail = Site.Unique("rec") + "@example.org";
            a.S.Post("/user/friend/invitefine.aspx", new Dictionary<string, string> { { "TxtEmails", mail }, { "TxtExtraNote", "" }, { "ReVite", "0" } });
            // The pending list shows the address and "还有 1 个邀请没被接受" (1 invitation not yet
            // accepted); the confirmed list must not show it.
            string page = a.S.Get("/user/friend/inviterec.aspx?a=pending");
            Assert.Contains(mail, page);
            Assert.Contains("还有 1 个邀请没被接受", page);
            Assert.DoesNotContain(mail, a.S.Get("/user/friend/inviterec.aspx?a=confirmed"));
            // Without a= the page answers "参数错误" (parameter error).
            Assert.Contains("参数错误", a.S.Get("/user/friend/inviterec.aspx"));
        }

        [Fact]
        public void MsnContactsAreImported()
        {
            Member a = NewMember("msa");
            string page = a.S.Post("/user/friend/invitemsn.aspx", new Dictionary<string, string> { { "login", "alice@hotmail.com" }, { "password", "alice123" } });
            Assert.Contains("有 3 位联系人", page);
            Assert.Contains("value=\"lilei@hotmail.com\"", page);
            Assert.Contains("李雷", page);
            // A wrong password and an empty account each give their own error text.
            Assert.Contains("MSN帐号或密码错误", a.S.Post("/user/friend/invitemsn.aspx", new Dictionary<string, string> { { "login", "alice@hotmail.com" }, { "password", "wrong" } }));
            Assert.Contains("MSN帐号不能为空", a.S.Post("/user/friend/invitemsn.aspx", new Dictionary<string, string> { { "login", "" }, { "password", "" } }));
        }

        [Fact]
        public void PokeIsReturnedOrCleared()
        {
            Member a = NewMember("pka"), b = NewMember("pkb");
            // The poke page greets b by name ("say hi to b").
            Assert.Contains("跟 " + b.Name + " 打个招呼", a.S.Get("/user/pokeCommonality.aspx?ID=" + b.ID + "&username=" + b.Name));
            Ajax(a, "Greet", "FriendID", b.ID);
            // b returns a's poke: fid is the one who poked and uid is b, so a's greeting to b goes
            // away and a new, unread greeting from b to a takes its place.
            b.S.Get("/user/pokeCommonality.aspx?action=repoke&fid=" + a.ID + "&uid=" + b.ID);
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Greet where UserID=@p0 and FriendID=@p1 and IsRead=0", b.ID, a.ID));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Greet where UserID=@p0 and FriendID=@p1", a.ID, b.ID));
            // a clears with fid=b, uid=a, which leaves no greeting rows for either member.
            a.S.Get("/user/pokeCommonality.aspx?action=clear&fid=" + b.ID + "&uid=" + a.ID);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Greet where UserID in (@p0,@p1)", a.ID, b.ID));
        }
    }
}
