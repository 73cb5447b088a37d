/*
 * Tests private mail, notices, blog posts and moods. Each test logs new members in on separate
 * Site sessions and seeds data either through pages or straight through the model classes Mail,
 * Blog and Mood, then checks page text and NT_ rows with Site.ScalarInt. The helpers return the
 * new user's, letter's or post's ID, and later URLs and queries are built from those IDs. Senders
 * made with Site.NewUser never log in; they are used when only the receiver needs a session.
 */
using System;
using System.Collections.Generic;
using SollaDor.Home;
using SollaDor.Model;
using Xunit;

namespace SollaDor.Tests
{
    public class MailBlogMoodTests
    {
        /// <summary>
        /// Logs s in as a new member with a unique mb-prefixed name; returns the user ID and hands
        /// back the name for page checks.
        /// </summary>
        static int Member(Site s, out string name)
        {
            name = Site.Unique("mb");
            return s.LoginNewMember(name);
        }

        /// <summary>
        /// Stores a letter directly through Mail.Add. Its content is the title plus " body", so
        /// pages can be searched for it, and the returned ID serves as the thread's mid and later
        /// as the TopicID of replies.
        /// </summary>
        static int Letter(int from, int to, string title)
        {
            return new Mail().Add(new Mailinfo { Sender = from, Receiver = to, Title = title, Content = title + " body", PostIP = "127.0.0.1" });
        }

        /// <summary>
        /// Delivers a public post through Blog.Deliver and returns its ID; the body wraps the title
        /// so that "title text" can be found on pages.
        /// </summary>
        static int Post(int uid, string title)
        {
            return new Blog().Deliver(new BlogInfo { UserID = uid, Title = title, Content = "<p>" + title + " text</p>", Privacy = EnumPrivacy.Public }, false);
        }

        [Fact]
        public void ReceiverReadsThreadAndReplies()
        {
            Site a = new Site(), b = new Site();
            string an, bn;
            int aid = Member(a, out an), bid = Member(b, out bn);
            string title = Site.Unique("letter");
            int mid = Letter(aid, bid, title);

            // Only opening the letter as the receiver sets isRead to 1.
            string page = b.Get("/home/mail/mail.aspx?mid=" + mid);
            Assert.Contains(title + " body", page);
            Assert.Contains(an, page);
            Assert.Equal(1, Site.ScalarInt("select isRead from NT_Mail where ID=@p0", mid));

            // Button1 carries the "回复" (reply) caption; the page must say "回复成功" (reply sent) and
            // show the text.
            page = b.PostBack("/home/mail/mail.aspx?mid=" + mid, new Dictionary<string, string> { { "Txt_Content", "reply from b" }, { "Button1", "回复" } });
            Assert.Contains("回复成功", page);
            Assert.Contains("reply from b", page);
            // b's reply is filed under TopicID mid and addressed back to a.
            Assert.Equal(aid, Site.ScalarInt("select Receiver from NT_Mail where TopicID=@p0 and Sender=@p1", mid, bid));

            // the first sender answers on the same thread: the letter goes to the other side
            a.PostBack("/home/mail/mail.aspx?mid=" + mid, new Dictionary<string, string> { { "Txt_Content", "reply from a" }, { "Button1", "回复" } });
            Assert.Equal(bid, Site.ScalarInt("select Receiver from NT_Mail where TopicID=@p0 and Sender=@p1", mid, aid));
        }

        [Fact]
        public void WriteMailFoundInBoxAndAnswered()
        {
            Site a = new Site(), b = new Site();
            string an, bn;
            int aid = Member(a, out an), bid = Member(b, out bn);
            string title = Site.Unique("letter");
            // Content of only a space is refused with "请填写内容" (please fill in content); the second
            // post succeeds and its page shows the text.
            Assert.Contains("请填写内容", a.Post("/home/mail/to.aspx?userid=" + bid, Site.Fields("Txt_Title", title, "Txt_Content", " ")));
            Assert.Contains("hello b", a.Post("/home/mail/to.aspx?userid=" + bid, Site.Fields("Txt_Title", title, "Txt_Content", "hello b")));
            // The title is unique, so it picks out the one new letter.
            int mid = Site.ScalarInt("select ID from NT_Mail where Title=@p0", title);
            // After sending, the session lands on the new thread's page.
            Assert.EndsWith("/home/mail/mail.aspx?mid=" + mid, a.Url);

            string box = b.Get("/home/mail/");
            // b's inbox row holds the title link, the latest text and then (1); its delete control
            // uses Type=InLett.
            Assert.Contains("<a href=\"mail.aspx?mid=" + mid + "\">" + title + "</a> <span>hello b</span> (1)", box);
            Assert.Contains("Type=InLett", box);
            b.PostBack("/home/mail/mail.aspx?mid=" + mid, Site.Fields("Txt_Content", "hello a", "Button1", "回复"));
            // After b answers, a's inbox shows the thread under b's name with b's latest text,
            // "hello a".
            Assert.Contains(bn + "</a> <a href=\"mail.aspx?mid=" + mid + "\">" + title + "</a> <span>hello a</span> (1)", a.Get("/home/mail/"));
            // r=out is a's sent box, which shows a's own text and uses Type=OutLett.
            box = a.Get("/home/mail/?r=out");
            Assert.Contains("<span>hello b</span>", box);
            Assert.Contains("Type=OutLett", box);
        }

        [Fact]
        public void EmptyReplyIsRefused()
        {
            Site b = new Site();
            string bn;
            int bid = Member(b, out bn);
            int mid = Letter(Site.NewUser(Site.Unique("mb"), "pass123"), bid, Site.Unique("letter"));
            string page = b.PostBack("/home/mail/mail.aspx?mid=" + mid, new Dictionary<string, string> { { "Txt_Content", "  " }, { "Button1", "回复" } });
            Assert.Contains("请填写内容", page);
            // No reply row with TopicID mid may be written for blank content.
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Mail where TopicID=@p0", mid));
        }

        [Fact]
        public void DeleteThreadFromOwnBoxOnly()
        {
            Site a = new Site(), b = new Site(), c = new Site();
            string an, bn, cn;
            int aid = Member(a, out an), bid = Member(b, out bn), cid = Member(c, out cn);
            int mid = Letter(aid, bid, Site.Unique("letter"));

            // c is not part of the letter, and b names the wrong box (Junk); both get "0" and b's
            // inbox row stays.
            Assert.Equal("0", c.Get("/Inc/Ajax/mail/Del.ashx?Type=InLett&ID=" + mid));
            Assert.Equal("0", b.Get("/Inc/Ajax/mail/Del.ashx?Type=Junk&ID=" + mid));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_MailInbox where UserID=@p0 and LetterID=@p1", bid, mid));

            // Each side deletes only from its own box: b's InLett delete removes b's inbox row,
            // a's OutLett delete removes a's outbox row.
            Assert.Equal("1", b.Get("/Inc/Ajax/mail/Del.ashx?Type=InLett&ID=" + mid));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_MailInbox where UserID=@p0 and LetterID=@p1", bid, mid));
            Assert.Equal("1", a.Get("/Inc/Ajax/mail/Del.ashx?Type=OutLett&ID=" + mid));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_MailOutbox where UserID=@p0 and LetterID=@p1", aid, mid));
        }

        [Fact]
        public void UnreadCountDropsWhenThreadIsRead()
        {
            Site b = new Site();
            string bn;
            int bid = Member(b, out bn);
            // The count is "(0)" with nothing unread, becomes a highlighted 1 after a letter
            // arrives, and drops back once b opens the thread.
            Assert.Equal("(0)", b.Get("/Inc/Ajax/mail/mailcount.aspx?a=gc"));
            int mid = Letter(Site.NewUser(Site.Unique("mb"), "pass123"), bid, Site.Unique("letter"));
            Assert.Equal("(<span class=\"reshow bold\">1</span>)", b.Get("/Inc/Ajax/mail/mailcount.aspx?a=gc"));
            b.Get("/home/mail/mail.aspx?mid=" + mid);
            Assert.Equal("(0)", b.Get("/Inc/Ajax/mail/mailcount.aspx?a=gc"));
        }

        [Fact]
        public void BlogCommentNoticeShownThenMarkedRead()
        {
            Site a = new Site(), b = new Site();
            string an, bn;
            int aid = Member(a, out an), bid = Member(b, out bn);
            string title = Site.Unique("post");
            int blog = Post(aid, title);
            // b comments on a's post through the article page; this should leave a notice for a.
            b.Post("/user/blog/article.aspx?r=" + blog, new Dictionary<string, string> { { "Comment", "Submit" }, { "TxtComment", "nice" } });

            string page = a.Get("/home/mail/notice.aspx");
            // Unread notices are drawn with pstr bold, and the text reads "commented on your blog
            // post" with a link to it.
            Assert.Contains("class=\"pstr bold\"", page);
            Assert.Contains("评论了你的日志 <a href=\"/home/blog/article.aspx?r=" + blog + "\">" + title + "</a>", page);
            Assert.Contains(bn, page);
            // Showing the page marks a's notices read, so reloading it has no bold entry.
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Notice where Receiver=@p0 and IsRead=0", aid));
            Assert.DoesNotContain("pstr bold", a.Get("/home/mail/notice.aspx"));
        }

        [Fact]
        public void EveryKindOfNoticeHasItsText()
        {
            Site a = new Site();
            string an;
            int aid = Member(a, out an);
            int sender = Site.NewUser(Site.Unique("mb"), "pass123");
            // Inserts one notice of each MsgType from 1 to 16, all with Correspond 0; each phrase
            // below only has to appear somewhere on the page, in any order.
            for (int kind = 1; kind <= 16; kind++)
                Site.Scalar("insert into NT_Notice (Sender,Receiver,Content,Correspond,MsgType,IsLock,IsDel,IsRead) values (@p0,@p1,'',@p2,@p3,0,0,0)", sender, aid, 0, kind);
            string page = a.Get("/home/mail/notice.aspx");
            foreach (string text in new[] { "同意与您成为好友", "评论了你的日志", "确认了你的好友描述", "中圈了自已", "中把你圈了出来", "留言板", "相册</a> 发表了评论",
                "中把你设置成了管理员", "心情日记</a> 发表了评论", "礼物", "参与了你的", "回复了你的 <a href=\"/home/vote", "分享", "问答", "最佳答案", "群组主题" })
                Assert.Contains(text, page);
        }

        [Fact]
        public void ReadCommentFootprintAndMorePosts()
        {
            Site a = new Site(), b = new Site();
            string an, bn;
            int aid = Member(a, out an), bid = Member(b, out bn);
            string older = Site.Unique("older"), title = Site.Unique("post");
            // older is posted first, so blog's article page should link to it through its
            // /blog/b{id}.aspx address.
            int first = Post(aid, older), blog = Post(aid, title);

            // A visitor sees the text and "返回X的日志列表" (back to X's post list) with the author's
            // name.
            string page = b.Get("/home/blog/article.aspx?r=" + blog);
            Assert.Contains(title + " text", page);
            Assert.Contains("返回" + an + "的日志列表", page);
            Assert.Contains("/blog/b" + first + ".aspx\">" + older + "</a>", page);

            // The page then shows the comment and "1 个评论" (1 comment), and the session ends on the
            // post's /blog/b{id}.aspx address.
            page = b.Post("/user/blog/article.aspx?r=" + blog, new Dictionary<string, string> { { "Comment", "Submit" }, { "TxtComment", "well written" } });
            Assert.Contains("well written", page);
            Assert.Contains("1 个评论", page);
            Assert.EndsWith("/blog/b" + blog + ".aspx", b.Url);

            // The owner's view, opened with id=, lists b among "最近访客" (recent visitors), since b
            // visited above, and links back to "my post list".
            page = a.Get("/user/blog/article.aspx?id=" + blog);
            Assert.Contains("最近访客", page);
            Assert.Contains(bn + "</a></li>", page);
            Assert.Contains("返回我的日志列表", page);
        }

        [Fact]
        public void WritePostFoundInLists()
        {
            Site a = new Site(), b = new Site();
            string an, bn;
            int aid = Member(a, out an), bid = Member(b, out bn);
            // The friendship is inserted in both directions, the shape an accepted request leaves
            // as FriendTests counts it, before b's lists are checked.
            Site.Scalar("insert into NT_Friend(UserID,FriendID) values(@p0,@p1);insert into NT_Friend(UserID,FriendID) values(@p1,@p0)", aid, bid);
            string title = Site.Unique("post"), secret = Site.Unique("secret");
            // HTML in the content comes back encoded, and the newline becomes <br />; Privacy 0
            // makes the post public.
            Assert.Contains("a &lt;b&gt;<br />b", a.Post("/home/blog/?r=my", Site.Fields("TxtTitle", title, "TxtContent", "a <b>\nb", "Privacy", "0")));
            int blog = Site.ScalarInt("select ID from NT_Blog where Title=@p0", title);
            Assert.EndsWith("/blog/b" + blog + ".aspx", a.Url);
            // Privacy 3 keeps this post out of b's lists, while the owner's own list still shows
            // it.
            a.Post("/home/blog/?r=my", Site.Fields("TxtTitle", secret, "TxtContent", "s", "Privacy", "3"));

            string mine = a.Get("/home/blog/?r=my");
            Assert.Contains("/blog/b" + blog + ".aspx\">" + title + "</a>", mine);
            Assert.Contains(secret, mine);
            foreach (string list in new[] { b.Get("/home/blog/"), b.Get("/home/blog?r=" + aid) })
            {
                Assert.Contains("/blog/b" + blog + ".aspx\">" + title + "</a>", list);
                Assert.DoesNotContain(secret, list);
            }
        }

        [Fact]
        public void DeleteCommentsAndPostOnlyWhenAllowed()
        {
            Site a = new Site(), b = new Site(), c = new Site(), guest = new Site();
            string an, bn, cn;
            int aid = Member(a, out an), bid = Member(b, out bn), cid = Member(c, out cn);
            int blog = Post(aid, Site.Unique("post"));
            new Blog().CommentsBlog(blog, bid, "first");
            new Blog().CommentsBlog(blog, bid, "second");
            int first = Site.ScalarInt("select min(ID) from NT_BlogComment where BlogID=@p0", blog);
            string url = "/user/blog/article.aspx?r=" + blog;

            // A guest is told "需要登录才能发表回复" (log in to reply).
            Assert.Contains("需要登录才能发表回复", guest.Post(url, new Dictionary<string, string> { { "Comment", "Submit" }, { "TxtComment", "anon" } }));
            // c wrote neither the post nor the comment and gets "0"; b may delete b's own comment.
            Assert.Equal("0", c.Post(url, new Dictionary<string, string> { { "Option", "DelComment" }, { "ID", first.ToString() } }));
            Assert.Equal("1", b.Post(url, new Dictionary<string, string> { { "Option", "DelComment" }, { "ID", first.ToString() } }));
            int second = Site.ScalarInt("select min(ID) from NT_BlogComment where BlogID=@p0", blog);
            // a, the post's owner, may delete b's other comment; with both gone the Comments
            // counter is back to 0.
            Assert.Equal("1", a.Post(url, new Dictionary<string, string> { { "Option", "DelComment" }, { "ID", second.ToString() } }));
            Assert.Equal(0, Site.ScalarInt("select Comments from NT_Blog where ID=@p0", blog));

            // A DelBlog from c leaves the post in place; the owner's succeeds.
            c.Post(url, new Dictionary<string, string> { { "Option", "DelBlog" }, { "ID", blog.ToString() } });
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Blog where ID=@p0", blog));
            Assert.Equal("1", a.Post(url, new Dictionary<string, string> { { "Option", "DelBlog" }, { "ID", blog.ToString() } }));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Blog where ID=@p0", blog));
        }

        [Fact]
        public void PostMood()
        {
            Site a = new Site();
            string an;
            int aid = Member(a, out an);
            // The form contains the MoodTXTContent field; saving answers "success" and stores the
            // mood under a's ID.
            Assert.Contains("MoodTXTContent", a.Get("/Inc/Ajax/moodnew.aspx"));
            string mood = Site.Unique("mood");
            Assert.Equal("success", a.Get("/Inc/Ajax/moodnew.aspx?r=save&content=" + mood));
            Assert.Equal(aid, Site.ScalarInt("select UserID from NT_Mood where Content=@p0", mood));
            // Without a login the save gives "请登录后进行操作" (log in first).
            Assert.Contains("请登录后进行操作", new Site().Get("/Inc/Ajax/moodnew.aspx?r=save&content=x"));
        }

        [Fact]
        public void ShowAndEditCurrentMood()
        {
            Site a = new Site();
            string an;
            int aid = Member(a, out an);
            // With no mood yet, get offers "你可以更新状态" (you can update your status).
            Assert.Contains("你可以更新状态", a.Get("/Inc/Ajax/mood/edit.aspx?a=get"));
            Assert.Contains("editMood_index", a.Get("/Inc/Ajax/mood/edit.aspx?a=form&uid=" + aid));
            // A uid other than one's own (aid + 1) gives "错误的参数" (wrong parameter), and empty
            // content gives the "please enter mood text" message.
            Assert.Equal("错误的参数", a.Get("/Inc/Ajax/mood/edit.aspx?a=form&uid=" + (aid + 1)));
            Assert.Equal("请输入心情日记内容！", a.Get("/Inc/Ajax/mood/edit.aspx?a=edit&content="));

            string mood = Site.Unique("mood");
            // The edit answer and a later get both show the new mood.
            Assert.Contains(mood, a.Get("/Inc/Ajax/mood/edit.aspx?a=edit&content=" + mood));
            Assert.Contains(mood, a.Get("/Inc/Ajax/mood/edit.aspx?a=get"));
        }

        [Fact]
        public void MoodCommentsShowSaveAndDelete()
        {
            Site a = new Site(), b = new Site();
            string an, bn;
            int aid = Member(a, out an), bid = Member(b, out bn);
            // Creates the mood directly through Mood.SaveMini; b then comments on it through the
            // widget.
            int mid = new Mood().SaveMini(aid, Site.Unique("mood"), "");
            string url = "/Inc/Ajax/MiniComment.aspx?mid=" + mid;

            b.Get(url + "&action=Save&content=hello");
            int comment = Site.ScalarInt("select ID from NT_MoodComment where MiniBlogID=@p0", mid);
            string page = a.Get(url + "&action=show");
            Assert.Contains(bn + "</a> hello", page);
            // The delMiniComment link appears only for b, who wrote the comment, not for a.
            Assert.DoesNotContain("delMiniComment", page);
            Assert.Contains("delMiniComment", b.Get(url + "&action=show"));

            // a's delete, naming b's uid, leaves the comment in place; b's own delete removes it.
            a.Get(url + "&action=Del&uid=" + bid + "&bid=" + comment);
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_MoodComment where ID=@p0", comment));
            b.Get(url + "&action=Del&uid=" + bid + "&bid=" + comment);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_MoodComment where ID=@p0", comment));
            // Showing comments without a login also gives the log-in message.
            Assert.Contains("请登录后进行操作", new Site().Get(url + "&action=show"));
        }

        [Fact]
        public void MoodPageFromItsLinkHostsTheCommentWidget()
        {
            Site a = new Site(), b = new Site();
            string an, bn;
            int aid = Member(a, out an), bid = Member(b, out bn);
            string mood = Site.Unique("mood");
            a.Get("/Inc/Ajax/moodnew.aspx?r=save&content=" + mood);
            int mid = Site.ScalarInt("select ID from NT_Mood where Content=@p0", mood);
            // a's profile, seen by b, links to the mood page with an #re_{mid} anchor.
            Assert.Contains("/home/mood/?mid=" + mid + "#re_" + mid, b.Get("/user/?r=" + aid));

            // Both the single-mood page and the member's mood list hold an empty re_{mid} div and
            // the MiniComment URL that fills it.
            foreach (string page in new[] { b.Get("/home/mood/?mid=" + mid), b.Get("/home/mood?r=" + aid) })
            {
                Assert.Contains(mood, page);
                Assert.Contains("<div id=\"re_" + mid + "\"></div>", page);
                Assert.Contains("/Inc/Ajax/MiniComment.aspx?action=show&mid=" + mid, page);
            }
            // PrivMiniBlog 3 hides the mood from b, while a still sees it.
            Site.Scalar("update NT_UserSetting set PrivMiniBlog=3 where UserID=@p0", aid);
            Assert.DoesNotContain(mood, b.Get("/home/mood/?mid=" + mid));
            Assert.Contains(mood, a.Get("/home/mood/?mid=" + mid));
        }

        [Fact]
        public void CommentWidgetAddListDelete()
        {
            Site a = new Site(), b = new Site();
            string an, bn;
            int aid = Member(a, out an), bid = Member(b, out bn);
            int mid = new Mood().SaveMini(aid, Site.Unique("mood"), "");

            // The add answers "Success", raises the mood's Comments counter to 1 and leaves one
            // MsgType 9 notice for a whose Correspond is the mood ID.
            Assert.Equal("Success", b.Get("/Inc/Ajax/CommentIndex.aspx?type=mini&id=" + mid + "&action=add&commentid=0&content=good"));
            int comment = Site.ScalarInt("select ID from NT_MoodComment where MiniBlogID=@p0", mid);
            Assert.Equal(1, Site.ScalarInt("select Comments from NT_Mood where ID=@p0", mid));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Notice where Receiver=@p0 and Correspond=@p1 and MsgType=9", aid, mid));

            // Listed with cid=1, the comment shows b's name and text; only b, its writer, gets
            // deleteComment.
            string page = b.Get("/Inc/Ajax/CommentIndex.aspx?type=mini&id=" + mid + "&cid=1");
            Assert.Contains(bn + "</a> <span style=\"color:#666666;\">good", page);
            Assert.Contains("deleteComment", page);
            Assert.DoesNotContain("deleteComment", a.Get("/Inc/Ajax/CommentIndex.aspx?type=mini&id=" + mid + "&cid=1"));

            // For del, the id is the comment's ID, not the mood's; a's request leaves the comment
            // and the counter, and b's removes the comment and brings Comments back to 0.
            a.Get("/Inc/Ajax/CommentIndex.aspx?type=mini&id=" + comment + "&action=del");
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_MoodComment where ID=@p0", comment));
            Assert.Equal(1, Site.ScalarInt("select Comments from NT_Mood where ID=@p0", mid));
            b.Get("/Inc/Ajax/CommentIndex.aspx?type=mini&id=" + comment + "&action=del");
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_MoodComment where ID=@p0", comment));
            Assert.Equal(0, Site.ScalarInt("select Comments from NT_Mood where ID=@p0", mid));
        }
    }
}
