/*
 * Exercises the share, vote, guestbook, space-wall and gift features by sending requests through
 * Site sessions and then checking both the returned text and the database rows read with
 * Site.Scalar or Site.ScalarInt. Each test creates fresh members with Member, which returns a
 * session and passes the new user's ID back through an out parameter. Titles, texts and names come
 * from Site.Unique so the queries find only the rows the current test wrote. Helpers such as
 * Share, NewVote and GiftID turn those values into row IDs that later requests use. Ownership
 * rules are tested the same way each time: another member tries the delete first and the row is
 * shown to survive, then the owner deletes it.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace SollaDor.Tests
{
    public class ShareVoteGiftTests
    {
        // A logged-in member past the first-login profile step.
        static Site Member(out int uid)
        {
            // A unique name lets every call create a new member without clashing with rows left by
            // other tests.
            string name = Site.Unique("sv");
            Site s = new Site();
            // LoginNewMember hands back the new user's ID, which goes out through uid while the
            // logged-in session is returned.
            uid = s.LoginNewMember(name);
            return s;
        }

        static string Name(int uid)
        {
            // Reads the stored user name, which the gift page is expected to echo back as a form
            // value.
            return (string)Site.Scalar("select UserName from NT_User where UserID=@p0", uid);
        }

        /// <summary>
        /// Adds a type-1 link share whose URL ends with the title, asserts the exact success reply,
        /// and returns the newest NT_Share ID with that title; max(ID) picks the latest row when
        /// the same title was shared before, as in the popup test where a type-2 share with this
        /// title already exists.
        /// </summary>
        internal static int Share(Site s, string title)
        {
            Assert.Equal("SaveSharesuccess", s.Get("/Inc/Ajax/ShareOperator.aspx?action=add&ShareType=1&ShareUrl=example.com/" + title + "&stitle=" + title + "&scontent=desc&shareID=0"));
            return Convert.ToInt32(Site.Scalar("select max(ID) from NT_Share where Title=@p0", title));
        }

        [Fact]
        public void ShareListsShowSharesAndOnlyTheOwnerDeletes()
        {
            int a, b;
            // Member a owns the share, member b views a's list through r=a, and a fresh guest
            // session sees it in the r=all list.
            Site sa = Member(out a), sb = Member(out b);
            string title = Site.Unique("s1");
            int id = Share(sa, title);
            Assert.Contains(title, sa.Get("/home/share/"));
            Assert.Contains(title, sb.Get("/home/share/?r=" + a));
            Assert.Contains(title, new Site().Get("/home/share/?r=all"));

            // The non-owner's delete must not return the success text, and the count check
            // confirms the row is still there before the owner's delete returns that exact text
            // and removes it.
            Assert.DoesNotContain("成功！", sb.Get("/home/share/index.aspx?action=del&Id=" + id));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Share where ID=@p0", id));
            Assert.Equal("成功！", sa.Get("/home/share/index.aspx?action=del&Id=" + id));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Share where ID=@p0", id));
        }

        [Fact]
        public void ShareOperatorSavesTheItemAndItsPopupsShowIt()
        {
            int a;
            Site sa = Member(out a);
            string title = Site.Unique("s2");
            // For ShareType 2 the shareID value, here 40000, is stored in CaseID for the sharing
            // member.
            Assert.Equal("SaveSharesuccess", sa.Get("/Inc/Ajax/ShareOperator.aspx?action=add&ShareType=2&stitle=" + title + "&scontent=pic&shareID=40000"));
            Assert.Equal(40000, Site.ScalarInt("select CaseID from NT_Share where Title=@p0 and ShareType=2 and UserID=@p1", title, a));
            Share(sa, title);
            Assert.Equal("http://example.com/" + title, Site.Scalar("select URL from NT_Share where Title=@p0 and ShareType=1", title));
            sa.Get("/Inc/Ajax/ShareOperator.aspx?action=add&ShareType=1&ShareUrl=https://example.com/s&stitle=" + title + "s&scontent=d&shareID=0");
            Assert.Equal("https://example.com/s", Site.Scalar("select URL from NT_Share where Title=@p0", title + "s"));
            // a shared member is stored as a member, and its link opens the member's space
            Assert.Equal("SaveSharesuccess", sa.Get("/Inc/Ajax/ShareOperator.aspx?action=add&ShareType=6&stitle=" + title + "u&scontent=m&shareID=" + a));
            Assert.Equal(6, Site.ScalarInt("select ShareType from NT_Share where Title=@p0", title + "u"));
            // For type 6 the Id given to links.aspx is a member ID, not a share ID, and the
            // session's final Url shows where the request ended up.
            sa.Get("/home/share/links.aspx?Id=" + a + "&type=6");
            Assert.Equal(Site.Root + "/user/?r=" + a, sa.Url);

            // The popup page echoes Id and type into a links.aspx link; without a type it returns
            // the error text instead.
            Assert.Contains("/home/share/links.aspx?Id=5&type=2", sa.Get("/user/share/ShareCommonality.aspx?Id=5&type=2&title=" + title));
            Assert.Contains("错误参数", sa.Get("/user/share/ShareCommonality.aspx?Id=5"));
            // The frame page links to ShareCommonality with the same Id for a member, but a new
            // guest session gets the login prompt.
            Assert.Contains("ShareCommonality.aspx?Id=5", sa.Get("/Inc/Ajax/ShareCommonality_frame.aspx?Id=5&type=2&title=x"));
            Assert.Contains("请登录后进行操作", new Site().Get("/Inc/Ajax/ShareCommonality_frame.aspx?Id=5&type=2"));
        }

        [Fact]
        public void ShareALinkFromTheFormNeedsAReceiverWhenSharedToOne()
        {
            int a;
            Site sa = Member(out a);
            string title = Site.Unique("s3");
            // The newurl action returns a form that carries the given URL as a shareurl field.
            Assert.Contains("shareurl", sa.Get("/home/share/postshare.aspx?action=newurl&url=example.org"));
            Assert.Contains("分享成功", sa.Get("/home/share/PostShareComment.aspx?postaction=add&shareurl=example.org/y&Title=" + title + "&tcontent=c&postType=1"));
            Assert.Equal("http://example.org/y", Site.Scalar("select URL from NT_Share where Title=@p0 and UserID=@p1", title, a));
            sa.Get("/home/share/PostShareComment.aspx?postaction=add&shareurl=https://example.org/z&Title=" + title + "s&tcontent=c&postType=1");
            Assert.Equal("https://example.org/z", Site.Scalar("select URL from NT_Share where Title=@p0", title + "s"));

            // With postType=0 and an empty Hid_UserID the reply is the user-not-found text, and
            // the count check proves no share row was written.
            Assert.Contains("找不到用户", sa.Get("/home/share/PostShareComment.aspx?postaction=add&shareurl=x.org&Title=" + title + "x&tcontent=c&postType=0&Hid_UserID="));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Share where Title=@p0", title + "x"));
        }

        [Fact]
        public void ShareCommentsArePostedListedAndDeletedByTheirWriter()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            int id = Share(sa, Site.Unique("s4"));
            string text = Site.Unique("comment");
            // The comment form for another member's share is built around a postComment call
            // carrying the share ID.
            Assert.Contains("postComment('" + id + "')", sb.Get("/home/share/showCommentForm.aspx?Id=" + id));
            // The Post action saves ContentDesc and the reply lists it.
            Assert.Contains(text, sb.Get("/home/share/showCommentForm.aspx?Id=" + id + "&action=Post&ContentDesc=" + text));
            Assert.Contains(text, sa.Get("/home/share/showCommentForm.aspx?Id=" + id + "&sh=1"));
            // The owner's share list then shows a comment count of one.
            Assert.Contains("共1个评论", sa.Get("/home/share/"));

            // Only one comment exists for this share, so this lookup gets a single ID.
            int cid = Site.ScalarInt("select ID from NT_ShareComment where ShareID=@p0", id);
            // The share owner is not the comment's writer, so this delete leaves the row in place;
            // only b's delete succeeds.
            sa.Get("/home/share/showCommentForm.aspx?Id=" + cid + "&action=Del");
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_ShareComment where ID=@p0", cid));
            Assert.Equal("删除成功", sb.Get("/home/share/showCommentForm.aspx?Id=" + cid + "&action=Del"));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_ShareComment where ID=@p0", cid));
        }

        [Fact]
        public void OpeningASharedLinkLeadsToItsUrlOrItem()
        {
            int a;
            Site sa = Member(out a);
            string title = Site.Unique("s5");
            int id = Share(sa, title);
            string page = sa.Get("/home/share/links.aspx?Id=" + id + "&type=1&userid=" + a);
            Assert.Contains("/home/url.aspx", sa.Url);
            Assert.Contains("href=\"http://example.com/" + title + "\"", page);

            // A type-6 link with a member ID ends in that member's space.
            sa.Get("/home/share/links.aspx?Id=" + a + "&type=6&userid=" + a);
            Assert.Contains("/user/?r=" + a, sa.Url);
        }

        /// <summary>
        /// Posts the vote form with a title, an intro, two options and mode 0, then returns the
        /// newest vote ID with that title, or 0 when none was saved.
        /// </summary>
        static int NewVote(Site s, string title, params string[] extra)
        {
            Dictionary<string, string> f = new Dictionary<string, string> { { "Title", title }, { "Intro", "intro" }, { "Option_1", "red" }, { "Option_2", "blue" }, { "Mode", "0" }, { "Button1", "x" } };
            // Extra arguments are name/value pairs that add or replace form fields; a trailing odd
            // value is ignored, e.g. ("Mode","1","X") sets Mode to 1 and stops when i is 2 because
            // 3 < 3 fails.
            for (int i = 0; i + 1 < extra.Length; i += 2) f[extra[i]] = extra[i + 1];
            s.PostBack("/home/vote/add.aspx", f);
            return Site.ScalarInt("select coalesce(max(ID),0) from NT_Vote where Title=@p0", title);
        }

        [Fact]
        public void CreateVoteShowsItsPage()
        {
            int a;
            Site sa = Member(out a);
            string title = Site.Unique("v1");
            int id = NewVote(sa, title);
            // After a successful save the session ends up on the new vote's page.
            Assert.Contains("/home/vote/vote.aspx?r=" + id, sa.Url);
            string page = sa.Get("/home/vote/vote.aspx?r=" + id);
            Assert.Contains(title, page);
            Assert.Contains("blue", page);
            // The two default options produce exactly two option rows.
            Assert.Equal(2, Site.ScalarInt("select count(*) from NT_VoteOption where VoteID=@p0", id));
        }

        [Fact]
        public void CreateVoteChecksOptionsAndEndTime()
        {
            int a;
            Site sa = Member(out a);
            string title = Site.Unique("v1r");
            // The form starts without any option, so the first postback must return the options
            // prompt.
            Dictionary<string, string> f = new Dictionary<string, string> { { "Title", title }, { "Mode", "0" }, { "Button1", "x" } };
            Assert.Contains("请填写投票选项", sa.PostBack("/home/vote/add.aspx", f));
            f["Option_1"] = "a";
            // Turning on isEnd with an empty EndTime gives the empty-end-time error; a date three
            // days back then gives the too-early error.
            f["isEnd"] = "on";
            f["EndTime"] = "";
            Assert.Contains("结束时间不能为空", sa.PostBack("/home/vote/add.aspx", f));
            f["EndTime"] = DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd");
            Assert.Contains("结束时间不能小于今天", sa.PostBack("/home/vote/add.aspx", f));
            // None of the rejected postbacks saved a vote.
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Vote where Title=@p0", title));
            // A date ten days ahead is accepted, even with a single option.
            f["EndTime"] = DateTime.Now.AddDays(10).ToString("yyyy-MM-dd");
            sa.PostBack("/home/vote/add.aspx", f);
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Vote where Title=@p0", title));
        }

        [Fact]
        public void MemberVotesOnceAndCommentsOnAVote()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            int id = NewVote(sa, Site.Unique("v2"));
            // min(ID) picks the vote's first option.
            int opt = Site.ScalarInt("select min(ID) from NT_VoteOption where VoteID=@p0", id);
            // Replies are a status digit, a bar and a message: the first vote gets 1, a repeat by
            // the same member gets 0, and Cnt stays 1.
            Assert.Equal("1|投票成功 。", sb.Get("/Inc/Ajax/vote/vote.aspx?t=tovote&id=" + id + "&option=" + opt + "&comm="));
            Assert.Equal("0|已经投过了，不能再投票了。", sb.Get("/Inc/Ajax/vote/vote.aspx?t=tovote&id=" + id + "&option=" + opt + "&comm="));
            Assert.Equal(1, Site.ScalarInt("select Cnt from NT_VoteOption where ID=@p0", opt));
            // savecomm echoes the saved comment and getcomm returns it.
            Assert.Equal("good", sb.Get("/Inc/Ajax/vote/vote.aspx?t=savecomm&id=" + id + "&comm=good"));
            Assert.Equal("good", sb.Get("/Inc/Ajax/vote/vote.aspx?t=getcomm&id=" + id));
            // disvote records exactly one NT_DisVote row for the member.
            Assert.Contains("不感兴趣", sb.Get("/Inc/Ajax/vote/vote.aspx?t=disvote&id=" + id));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_DisVote where VoteID=@p0 and UserID=@p1", id, b));

            int old = NewVote(sa, Site.Unique("v2old"));
            // Site.Scalar runs the update that moves EndTime five days into the past, so voting on
            // this vote must return the expired reply.
            Site.Scalar("update NT_Vote set EndTime=@p0 where ID=@p1", DateTime.Now.AddDays(-5), old);
            Assert.Equal("0|此投票已过期。", sb.Get("/Inc/Ajax/vote/vote.aspx?t=tovote&id=" + old + "&option=1&comm="));
        }

        [Fact]
        public void VoteRepliesAndVotesAreDeletedOnlyByTheirOwner()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            int id = NewVote(sa, Site.Unique("v2r"));
            // Two comments from the same member are expected to leave JCnt at 1.
            sb.Get("/Inc/Ajax/vote/vote.aspx?t=savecomm&id=" + id + "&comm=hi");
            sb.Get("/Inc/Ajax/vote/vote.aspx?t=savecomm&id=" + id + "&comm=hello");
            Assert.Equal(1, Site.ScalarInt("select JCnt from NT_Vote where ID=@p0", id));
            int pid = Site.ScalarInt("select ID from NT_ToVote where VoteID=@p0", id);
            // The vote owner replies to b's entry, passing b as uid.
            Assert.Contains("thanks", sa.Get("/Inc/Ajax/vote/vote.aspx?t=goreply&id=" + id + "&pid=" + pid + "&uid=" + b + "&comm=thanks"));
            Assert.Contains("thanks", sb.Get("/Inc/Ajax/vote/vote.aspx?t=replylist&id=" + id + "&pid=" + pid));
            int rid = Site.ScalarInt("select ID from NT_VoteComm where PID=@p0", pid);
            // b is not the reply's owner here, so the row survives until the vote owner deletes
            // it.
            sb.Get("/Inc/Ajax/vote/vote.aspx?t=delreply&id=" + rid);
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_VoteComm where ID=@p0", rid));
            sa.Get("/Inc/Ajax/vote/vote.aspx?t=delreply&id=" + rid);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_VoteComm where ID=@p0", rid));

            // delvote likewise does nothing for b and deletes the vote only for its owner a.
            sb.Get("/Inc/Ajax/vote/vote.aspx?t=delvote&id=" + id);
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Vote where ID=@p0", id));
            sa.Get("/Inc/Ajax/vote/vote.aspx?t=delvote&id=" + id);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Vote where ID=@p0", id));
        }

        [Fact]
        public void GuestbookMessageShowsInTheBookAndTheConversation()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            string text = Site.Unique("g1");
            // a posts a message into b's guestbook through the form postback.
            string page = sa.PostBack("/home/gbook/index.aspx?r=" + b, new Dictionary<string, string> { { "TXTContent", text }, { "Button1", "留言" } });
            Assert.Contains("留言成功", page);
            Assert.Contains(text, sb.Get("/home/gbook/"));
            // The same message shows in b's own book and in the conversation view between b and a.
            Assert.Contains(text, sb.Get("/home/gbook/index.aspx?s=" + b + "&r=" + a + "&a=record"));
            // the receiver's notice names the new message
            Assert.Equal(Site.ScalarInt("select ID from NT_Gbook where Content=@p0", text), Site.ScalarInt("select Correspond from NT_Notice where Sender=@p0 and Receiver=@p1", a, b));

            // r=-1 is the administrator's book; the message is saved with RecID -1 and echoed in
            // the reply.
            string admin = Site.Unique("g1admin");
            Assert.Contains(admin, sa.PostBack("/home/gbook/index.aspx?r=-1", new Dictionary<string, string> { { "TXTContent", admin }, { "Button1", "给管理员留言" } }));
            Assert.Equal(-1, Site.ScalarInt("select RecID from NT_Gbook where Content=@p0 and SendID=@p1", admin, a));
        }

        [Fact]
        public void GuestbookFormIsHiddenInOwnBookAndForGuests()
        {
            int a;
            Site sa = Member(out a);
            // The message field is missing in the member's own book and for a guest, but present
            // when a member opens the r=-1 book.
            Assert.DoesNotContain("name=\"TXTContent\"", sa.Get("/home/gbook/"));
            Assert.DoesNotContain("name=\"TXTContent\"", new Site().Get("/home/gbook/?r=" + a));
            Assert.Contains("name=\"TXTContent\"", sa.Get("/home/gbook/?r=-1"));
        }

        [Fact]
        public void GuestbookRepliesAndDeleteByEitherSideOnly()
        {
            int a, b, c;
            Site sa = Member(out a), sb = Member(out b), sc = Member(out c);
            sa.PostBack("/home/gbook/index.aspx?r=" + b, new Dictionary<string, string> { { "TXTContent", "first" }, { "Button1", "留言" } });
            // max(ID) finds the message a just sent to b.
            int id = Site.ScalarInt("select max(ID) from NT_Gbook where SendID=@p0", a);
            // b answers under pid with recid=a and gets "succ", while using b's own ID as recid
            // returns the self-message error.
            Assert.Equal("succ", sb.Get("/Inc/Ajax/index/gbook.aspx?a=save&recid=" + a + "&pid=" + id + "&content=answer"));
            Assert.Contains("自己不能给自己发送留言", sb.Get("/Inc/Ajax/index/gbook.aspx?a=save&recid=" + b + "&pid=" + id + "&content=x"));
            // Listing by pid shows the answer; a non-numeric pid returns the parameter error.
            Assert.Contains("answer", sb.Get("/Inc/Ajax/index/gbook.aspx?pid=" + id + "&sendid=" + a + "&recid=" + b));
            Assert.Contains("错误的参数", sb.Get("/Inc/Ajax/index/gbook.aspx?pid=x&sendid=" + a));

            // A member outside the conversation gets "error", the receiver gets "succ", and the
            // last check shows the message and its replies under ParentID are all gone.
            Assert.Equal("error", sc.Get("/Inc/Ajax/index/gbook.aspx?a=del&id=" + id));
            Assert.Equal("succ", sb.Get("/Inc/Ajax/index/gbook.aspx?a=del&id=" + id));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Gbook where ID=@p0 or ParentID=@p0", id));
        }

        [Fact]
        public void SpaceWallTakesMessagesOnlyWhenAllowedAndDeletesThem()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            string text = Site.Unique("g3");
            // With IsFriend=2 the message is stored from a to b.
            sa.Post("/Inc/Ajax/LeaveWord.aspx", new Dictionary<string, string> { { "Type", "Msg" }, { "r", b.ToString() }, { "Content", text }, { "IsFriend", "2" } });
            int id = Site.ScalarInt("select ID from NT_Gbook where Content=@p0 and SendID=@p1 and RecID=@p2", text, a, b);
            // With IsFriend=1 the endpoint returns "1" and stores nothing.
            Assert.Equal("1", sa.Post("/Inc/Ajax/LeaveWord.aspx", new Dictionary<string, string> { { "Type", "Msg" }, { "r", b.ToString() }, { "Content", text + "x" }, { "IsFriend", "1" } }));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Gbook where Content=@p0", text + "x"));

            // The wall's owner deletes the message by its ID.
            sb.Post("/Inc/Ajax/LeaveWord.aspx", new Dictionary<string, string> { { "Type", "DelMsg" }, { "ID", id.ToString() } });
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Gbook where ID=@p0", id));
        }

        /// <summary>
        /// Finds a gift by its picture file name.
        /// </summary>
        static int GiftID(string picture)
        {
            return Site.ScalarInt("select ID from NT_Gift where Picture=@p0", picture);
        }

        [Fact]
        public void GiftPageListsGiftsAndFillsInOnlyAFriend()
        {
            int a, b, c;
            Site sa = Member(out a);
            Member(out b);
            Member(out c);
            // A friend row is written straight into NT_Friend for a and b only, so c stays a
            // non-friend.
            Site.Scalar("insert into NT_Friend (UserID,FriendID,ClassID,PostTime) values (@p0,@p1,0,getdate())", a, b);
            // For the friend b, the page fills in b's name and ID and lists gift categories and
            // gifts.
            string page = sa.Get("/home/gift/?r=" + b + "&uName=" + Name(b));
            Assert.Contains("value=\"" + Name(b) + "\"", page);
            Assert.Contains("value=\"" + b + "\"", page);
            Assert.Contains("节日(", page);
            Assert.Contains("红玫瑰", page);
            // For the non-friend c the name is not filled in.
            Assert.DoesNotContain("value=\"" + Name(c) + "\"", sa.Get("/home/gift/?r=" + c + "&uName=" + Name(c)));
            // The image action returns a head image path for the given user.
            Assert.Contains("/template/images/head/", sa.Get("/home/gift/index.aspx?t=image&UserID=" + b));
        }

        [Fact]
        public void SendingAGiftCostsItsPoints()
        {
            int a, b;
            Site sa = Member(out a);
            Member(out b);
            int rose = GiftID("rose.gif");
            // Starting from 12 points, one rose leaves 2, so the rose costs 10 here; the next rose
            // then fails with the too-few-points text.
            Site.Scalar("update NT_User set integral=12 where UserID=@p0", a);
            Assert.Equal("succ", sa.Get("/Inc/Ajax/gift/save.aspx?rID=" + b + "&gid=" + rose + "&gtype=0&content=" + Uri.EscapeDataString("for you")));
            Assert.Equal(2, Site.ScalarInt("select integral from NT_User where UserID=@p0", a));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_GiftUser where UserID=@p0 and SendUserID=@p1 and gID=@p2", b, a, rose));

            Assert.Contains("积分不足", sa.Get("/Inc/Ajax/gift/save.aspx?rID=" + b + "&gid=" + rose + "&gtype=0"));
            // Sending to oneself, a non-numeric receiver and a non-numeric gift each return their
            // own error text.
            Assert.Contains("不能自己赠送给自己", sa.Get("/Inc/Ajax/gift/save.aspx?rID=" + a + "&gid=" + rose + "&gtype=0"));
            Assert.Contains("请选择好友", sa.Get("/Inc/Ajax/gift/save.aspx?rID=x&gid=" + rose + "&gtype=0"));
            Assert.Contains("礼物选择不正确", sa.Get("/Inc/Ajax/gift/save.aspx?rID=" + b + "&gid=x&gtype=0"));
            // Still one sent gift, so none of the failed sends was stored.
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_GiftUser where SendUserID=@p0", a));
        }

        [Fact]
        public void GiftInfoPopupsShowTheGiftAndTheNote()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            int smile = GiftID("smile.gif");
            string note = Site.Unique("note");
            // Sends a smile gift with a unique note to b.
            sa.Get("/Inc/Ajax/gift/save.aspx?rID=" + b + "&gid=" + smile + "&gtype=0&content=" + note);
            int id = Site.ScalarInt("select ID from NT_GiftUser where SendUserID=@p0", a);
            // With t=1, r is a received-gift row ID and the note is shown; without t, r is a gift
            // ID and the gift's name and picture path are shown.
            Assert.Contains(note, sb.Get("/Inc/Ajax/gift/getinfo.aspx?r=" + id + "&t=1"));
            string info = sb.Get("/Inc/Ajax/gift/getinfo.aspx?r=" + smile);
            Assert.Contains("笑脸", info);
            Assert.Contains("/template/images/gift/smile.gif", info);
            // A non-numeric r gets exactly the parameter error text.
            Assert.Equal("错误的参数", sb.Get("/Inc/Ajax/gift/getinfo.aspx?r=x"));
        }

        [Fact]
        public void GiftBoxListsGiftsAndOnlyTheReceiverDeletes()
        {
            int a, b, c;
            Site sa = Member(out a), sb = Member(out b), sc = Member(out c);
            int smile = GiftID("smile.gif");
            // The two gifts differ only in gtype, 0 and 1, and content.
            sa.Get("/Inc/Ajax/gift/save.aspx?rID=" + b + "&gid=" + smile + "&gtype=0&content=hi");
            sa.Get("/Inc/Ajax/gift/save.aspx?rID=" + b + "&gid=" + smile + "&gtype=1&content=secret");
            // The receiver's inbox counts both gifts, the sender's outbox lists them, and a third
            // member viewing b's box counts only one.
            Assert.Contains("共2个礼物", sb.Get("/home/gift/box.aspx?r=in"));
            Assert.Contains("赠送给", sa.Get("/home/gift/box.aspx?r=out"));
            Assert.Contains("共1个礼物", sc.Get("/home/gift/box.aspx?r=" + b));

            int id = Site.ScalarInt("select min(ID) from NT_GiftUser where UserID=@p0", b);
            // The sender's delete of b's gift shows no success marker; b's delete succeeds.
            Assert.DoesNotContain("msg_succ", sa.Get("/home/gift/box.aspx?r=in&type=del&id=" + id));
            Assert.Contains("删除成功", sb.Get("/home/gift/box.aspx?r=in&type=del&id=" + id));
            // The row stays with isDel set to 1, and b's inbox count drops to one.
            Assert.Equal(1, Site.ScalarInt("select isDel from NT_GiftUser where ID=@p0", id));
            Assert.Contains("共1个礼物", sb.Get("/home/gift/box.aspx?r=in"));
        }
    }
}
