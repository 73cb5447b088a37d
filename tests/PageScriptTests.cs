/*
 * Browser tests that load the site's pages in one shared headless Chromium and click the links and
 * buttons whose behavior comes from page scripts. Open copies a Site's login cookies into the
 * browser, and Go stubs alert, confirm and prompt, so dialogs never block a click. Find, Click and
 * Until retry until scripts have changed the page. Afterwards the tests check the visible text,
 * the URL and the database rows through Site.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Interactions;
using Xunit;

namespace SollaDor.Tests
{
    /// <summary>
    /// One headless Chromium (Debian's chromium and chromium-driver) for all the page-script tests.
    /// </summary>
    public class Browser : IDisposable
    {
        /// <summary>
        /// The one driver that every test in PageScriptTests uses, so tests run one after another
        /// in the same browser.
        /// </summary>
        public readonly ChromeDriver Driver;

        /// <summary>
        /// Starts the headless browser from /usr/bin/chromium and the chromedriver in /usr/bin.
        /// </summary>
        public Browser()
        {
            ChromeOptions o = new ChromeOptions { BinaryLocation = "/usr/bin/chromium" };
            // The options run the browser without a window or sandbox and turn off its background
            // traffic and update checks.
            o.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--disable-sync", "--no-first-run");
            ChromeDriverService s = ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver");
            Driver = new ChromeDriver(s, o);
        }

        public void Dispose()
        {
            // Quit closes the browser and ends the driver service when the fixture is disposed.
            Driver.Quit();
        }
    }

    /// <summary>
    /// The buttons that the pages' output wires to js/public.js, clicked in a browser.
    /// </summary>
    public class PageScriptTests : IClassFixture<Browser>
    {
        /// <summary>
        /// The fixture's driver. Its cookies and page carry over between tests until Open resets
        /// them.
        /// </summary>
        readonly ChromeDriver d;

        /// <summary>
        /// xUnit passes in the single Browser created for this class through IClassFixture.
        /// </summary>
        public PageScriptTests(Browser b)
        {
            d = b.Driver;
        }

        static Site Member(out int uid)
        {
            // Unlike the Member helper in MovieAskBillTests, this one only logs in a new member
            // and does not set its points.
            Site s = new Site();
            uid = s.LoginNewMember(Site.Unique("js"));
            return s;
        }

        // Opens a page with the login cookies of s (none for a guest).
        void Open(Site s, string path)
        {
            // Browser cookies can only be set for the domain of the page that is open, so a small
            // file from the site is loaded before the cookies are changed.
            d.Navigate().GoToUrl(Site.Root + "/js/public.js");
            // Clears any login left by an earlier test, so a guest Site really opens the page
            // logged out.
            d.Manage().Cookies.DeleteAllCookies();
            // Copies each of the Site's cookies for the root address, with path "/", so the
            // browser shares its login.
            foreach (System.Net.Cookie c in s.Cookies.GetCookies(new Uri(Site.Root))) d.Manage().Cookies.AddCookie(new Cookie(c.Name, c.Value, "/"));
            Go(path);
        }

        // Loads a page; its confirm() and prompt() take the offered answer, alert() texts are kept in window.alerts,
        // script errors from then on in window.errors.
        void Go(string path)
        {
            // The stubs below are lost on every new page load. After a link takes the browser to a
            // new page, the test must call Go again before the next dialog.
            d.Navigate().GoToUrl(Site.Root + path);
            // confirm always says yes, and prompt returns its offered default, so delete and
            // rename dialogs go through without a person answering.
            d.ExecuteScript("window.alerts = []; window.alert = function (t) { alerts.push(t); }; window.confirm = function () { return true; }; window.prompt = function (q, v) { return v; };"
                + "window.errors = []; window.onerror = function (m) { errors.push(m); };");
        }

        // Waits for done, asking again when a script replaced an element meanwhile.
        static void Until(Func<bool> done)
        {
            // Tries up to 100 times with 200 ms between tries, which is about 20 seconds, and then
            // fails the test at the Assert.
            for (int i = 0; ; i++)
            {
                // Only a stale element is retried. Any other exception from done ends the wait at
                // once.
                try { if (done()) return; } catch (StaleElementReferenceException) { }
                Assert.True(i < 100);
                Thread.Sleep(200);
            }
        }

        IWebElement Find(string xpath)
        {
            IWebElement e = null;
            // Only the first match counts, and it must be displayed. A hidden first match keeps
            // the wait going even when a later match is visible.
            Until(() => { IList<IWebElement> l = d.FindElements(By.XPath(xpath)); e = l.Count > 0 && l[0].Displayed ? l[0] : null; return e != null; });
            return e;
        }

        void Click(string xpath)
        {
            // Find does the waiting. The outer Until also retries the click when the element is
            // replaced between being found and being clicked.
            Until(() => { Find(xpath).Click(); return true; });
        }

        string Text(string id)
        {
            // Reads the element's text at once without waiting, so callers poll it inside Until.
            return d.FindElement(By.Id(id)).Text;
        }

        string Alerts()
        {
            // The alert texts are joined with '|'. An empty list gives an empty string.
            return string.Join("|", (IEnumerable<object>)d.ExecuteScript("return window.alerts;"));
        }

        string Errors()
        {
            // Gives "" when no script error has been recorded since the last Go, which the rename
            // test checks.
            return string.Join("|", (IEnumerable<object>)d.ExecuteScript("return window.errors;"));
        }

        [Fact]
        public void AnswersNameTheirEncoding()
        {
            // The answer is opened in the browser, so the exact Chinese body text only matches if
            // the browser decodes the bytes the same way the response declares them.
            Open(Member(out int a), "/Inc/Ajax/gift/save.aspx?rID=x");
            Assert.Equal("请选择好友，不允许自己输入！", d.FindElement(By.TagName("body")).Text);
        }

        [Fact]
        public void OwnerDeletesAShareFromTheList()
        {
            int a;
            Site sa = Member(out a);
            int id = ShareVoteGiftTests.Share(sa, Site.Unique("s1"));
            Open(sa, "/home/share/");
            // Deleting goes through confirm, which Go's stub answers yes. The share's element is
            // then hidden and its row removed.
            Click("//div[@id='share_" + id + "']//span[@class='delete']/a");
            Until(() => !d.FindElement(By.Id("share_" + id)).Displayed);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Share where ID=@p0", id));
        }

        [Fact]
        public void MemberSharesAnotherMembersShareOfASpace()
        {
            int a, b, c;
            Member(out a);
            Site sb = Member(out b), sc = Member(out c);
            string title = Site.Unique("s2");
            // Member b shares member a's space, with ShareType 6 and a's id as shareID, through
            // the Ajax handler.
            sb.Get("/Inc/Ajax/ShareOperator.aspx?action=add&ShareType=6&stitle=" + title + "&scontent=space&shareID=" + a);
            int id = Site.ScalarInt("select ID from NT_Share where UserID=@p0 and Title=@p1", b, title);
            Open(sc, "/home/share/?r=all");
            Click("//div[@id='share_" + id + "']//span[@class='share']/a");
            // The share form opens in an iframe. Finding the submit button needs the driver
            // switched into that frame.
            d.SwitchTo().Frame(Find("//div[@id='sharediv']/iframe"));
            Click("//input[@type='submit']");
            Until(() => d.PageSource.Contains("SaveSharesuccess"));
            // Switches back to the main page so later lookups do not search inside the frame.
            d.SwitchTo().DefaultContent();
            // c's reshare must keep a's id as CaseID.
            Assert.Equal(a, Site.ScalarInt("select CaseID from NT_Share where UserID=@p0 and Title=@p1", c, title));
        }

        [Fact]
        public void MemberCommentsOnAShareAndDeletesTheComment()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            int id = ShareVoteGiftTests.Share(sa, Site.Unique("s4"));
            string text = Site.Unique("c");
            Open(sb, "/home/share/?r=" + a);
            // The comment box opens for this share. The sent text must then show under it and be
            // stored as one row by b.
            Click("//div[@id='share_" + id + "']//a[.='评论']");
            Find("//textarea[@id='showContent" + id + "']").SendKeys(text);
            Click("//input[@id='Button_" + id + "']");
            Until(() => Text("sharecomment_" + id).Contains(text));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_ShareComment where ShareID=@p0 and UserID=@p1 and Content=@p2", id, b, text));
            Click("//div[@id='sharecomment_" + id + "']//a[.='删除']");
            Until(() => !Text("sharecomment_" + id).Contains(text));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_ShareComment where ShareID=@p0", id));
        }

        // A single-choice vote (red, blue) made by s on the add page; gives its id.
        static int Vote(Site s)
        {
            string title = Site.Unique("v2");
            // Site.Fields takes name and value pairs. Mode 0 makes the vote single choice, and
            // Button1 triggers the postback.
            s.PostBack("/home/vote/add.aspx", Site.Fields("Title", title, "Intro", "i", "Option_1", "red", "Option_2", "blue", "Mode", "0", "Button1", "x"));
            return Site.ScalarInt("select ID from NT_Vote where Title=@p0", title);
        }

        [Fact]
        public void VotePageOffersNotInterestedCommentsRepliesAndDelete()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            int id = Vote(sa);
            Open(sb, "/home/vote/vote.aspx?r=" + id);
            // Marking the vote as not interesting must show a message and store one NT_DisVote row
            // for b.
            Click("//a[.='不感兴趣']");
            Until(() => Text("votemsg").Contains("不感兴趣"));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_DisVote where VoteID=@p0 and UserID=@p1", id, b));
            Find("//input[@id='commtext']").SendKeys("nice");
            Click("//input[@value='评论']");
            Until(() => Text("mycomm") == "nice");
            // b's comment is stored in NT_ToVote, and its id names the reply box that a gets.
            int pid = Site.ScalarInt("select ID from NT_ToVote where VoteID=@p0 and UserID=@p1 and Content='nice'", id, b);

            // Opening the page as a resets the cookies, so the reply and deletes below are done as
            // the vote's owner.
            Open(sa, "/home/vote/vote.aspx?r=" + id);
            Find("//input[@id='replytext_" + pid + "']").SendKeys("thanks");
            Click("//input[@value='回复']");
            Until(() => Text("reply_" + pid).Contains("thanks"));
            int rid = Site.ScalarInt("select ID from NT_VoteComm where PID=@p0 and UserID=@p1 and Content='thanks'", pid, a);
            Click("//div[@id='sapnreply_" + rid + "']//a[.='删除']");
            Until(() => !d.FindElement(By.Id("sapnreply_" + rid)).Displayed);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_VoteComm where ID=@p0", rid));
            Click("//a[.='删除投票']");
            // Deleting the vote leads the browser to the member home page.
            Until(() => d.Url.EndsWith("/home/"));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Vote where ID=@p0", id));
        }

        [Fact]
        public void MembersVoteOnTheVotePageAndSeeTheCounts()
        {
            int a, b, c;
            Site sa = Member(out a), sb = Member(out b), sc = Member(out c);
            int id = Vote(sa);
            Open(sb, "/home/vote/vote.aspx?r=" + id);
            // b votes with only a comment and no option chosen, and still gets the success
            // message.
            Find("//input[@name='comm']").SendKeys("no option");
            Click("//input[@value='投票']");
            Until(() => Text("votemsg") == "投票成功 。");
            Open(sc, "/home/vote/vote.aspx?r=" + id);
            Click("//label[.='red']/input");
            Click("//input[@value='投票']");
            // Only c chose red, so its count is 1. The page stays on the vote's own address.
            Until(() => Text("voteopts").Contains("red (1)"));
            Assert.EndsWith("/home/vote/vote.aspx?r=" + id, d.Url);
        }

        [Fact]
        public void MemberSendsAGiftOnTheGiftPage()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            // Makes a friend of b with a single row, which is enough for the gift page.
            Site.Scalar("insert into NT_Friend (UserID,FriendID,ClassID,PostTime) values (@p0,@p1,0,getdate())", a, b);
            Open(sa, "/home/gift/?r=" + b + "&uName=friend");
            Click("//input[@value='赠送']");
            // Sending before a gift is picked must show the error text. Picking the smile.gif gift
            // then sends it.
            Until(() => Text("giftmsg") == "礼物选择不正确！");
            Click("//input[@name='gid' and @value='" + Site.ScalarInt("select ID from NT_Gift where Picture='smile.gif'") + "']");
            Click("//input[@value='赠送']");
            Until(() => Text("giftmsg") == "礼物已送出。");
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_GiftUser where SendUserID=@p0 and UserID=@p1", a, b));
        }

        [Fact]
        public void MemberWritesOnAnotherMembersWall()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            string text = Site.Unique("g3");
            Open(sb, "/user/?r=" + a);
            Find("//textarea[@id='bookcontent']").SendKeys(text);
            Click("//input[@value='留言']");
            // Waits for the new wall entry holding the text before the row is checked.
            Find("//li[starts-with(@id, 'book_li_')][contains(., '" + text + "')]");
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Gbook where SendID=@p0 and RecID=@p1 and Content=@p2", b, a, text));
        }

        [Fact]
        public void OwnerRepliesToAndDeletesAGuestbookMessage()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            string text = Site.Unique("g2");
            // The guestbook message is posted by b through the form page, not the browser, and
            // found again by its unique text.
            sb.PostBack("/home/gbook/index.aspx?r=" + a, Site.Fields("TXTContent", text, "Button1", "留言"));
            int id = Site.ScalarInt("select ID from NT_Gbook where Content=@p0", text);
            Open(sa, "/user/?r=" + a);
            Click("//li[@id='book_li_" + id + "']//a[.='发消息']");
            Until(() => d.Url.EndsWith("/home/mail/to.aspx?userid=" + b));
            // The send-message link left the page, so Go reloads the space and puts the dialog
            // stubs back.
            Go("/user/?r=" + a);
            Click("//li[@id='book_li_" + id + "']//a[.='查看回复']");
            Find("//textarea[@id='repcontent_" + id + "']").SendKeys("answer");
            Click("//div[@id='bookform_" + id + "']//input[@type='button']");
            Until(() => Text("repay_book_" + id).Contains("answer"));
            // The reply is a new NT_Gbook row with the message as ParentID, sent by a to b.
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Gbook where ParentID=@p0 and SendID=@p1 and RecID=@p2", id, a, b));
            Click("//li[@id='book_li_" + id + "']//a[.='删除']");
            // Deleting through confirm hides the message's entry and removes its row.
            Until(() => !d.FindElement(By.Id("book_li_" + id)).Displayed);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Gbook where ID=@p0", id));
        }

        [Fact]
        public void ReceiverReadsAGiftsNote()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            string note = Site.Unique("note");
            // a sends the gift with a note through the Ajax handler. b's inbox then offers a link
            // to read the note.
            sa.Get("/Inc/Ajax/gift/save.aspx?rID=" + b + "&gid=" + Site.ScalarInt("select ID from NT_Gift where Picture='smile.gif'") + "&gtype=0&content=" + note);
            int id = Site.ScalarInt("select ID from NT_GiftUser where SendUserID=@p0", a);
            Open(sb, "/home/gift/box.aspx?r=in");
            Click("//a[@title='有附言，点击查看。']");
            Until(() => Text("gift_idwindow_" + id).Contains(note));
            Click("//div[@id='gift_idwindow_" + id + "']//a[.='关闭']");
            // The close link hides the note window again.
            Until(() => !d.FindElement(By.Id("gift_idwindow_" + id)).Displayed);
        }

        [Fact]
        public void MemberPostsAMoodOnTheMoodPage()
        {
            int a;
            Site sa = Member(out a);
            string text = Site.Unique("mo1");
            Open(sa, "/home/mood/");
            Find("//input[@id='MoodTXTContent']").SendKeys(text);
            Click("//input[@value='发布']");
            Find("//div[@class='mood'][contains(., '" + text + "')]");
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Mood where UserID=@p0 and Content=@p1", a, text));
        }

        [Fact]
        public void MoodLinksOfTheFeedAndTheMoodEditorOpenTheMood()
        {
            int a;
            Site sa = Member(out a);
            // Posts a mood directly through the edit handler. The newest mood id then names the
            // links the test expects.
            sa.Get("/Inc/Ajax/mood/edit.aspx?a=edit&content=mo");
            int mid = Site.ScalarInt("select max(ID) from NT_Mood where UserID=@p0", a);
            Open(sa, "/user/?r=" + a);
            Click("//a[.='详情']");
            // The details link on the space leads to the mood page with an anchor on the mood's
            // replies.
            Until(() => d.Url.EndsWith("/home/mood/?mid=" + mid + "#re_" + mid));
            // Go is used because the click above changed the page.
            Go("/home/space/dyn.aspx?r=" + a);
            Click("//div[@id='myNewMood']//a[.='回复(0)']");
            Until(() => d.Url.EndsWith("/home/mood/?mid=" + mid + "#re_" + mid));
        }

        [Fact]
        public void MemberEditsTheCurrentMoodOnTheHomePage()
        {
            int a;
            Site sa = Member(out a);
            string text = Site.Unique("mo2");
            Open(sa, "/home/");
            Click("//div[@id='myNewMood']//a[.='编辑']");
            // Opening the editor, cancelling and opening it again checks that the edit link still
            // works after a cancel.
            Click("//input[@value='取消']");
            Click("//div[@id='myNewMood']//a[.='编辑']");
            // The face link adds a face code to the mood, so the stored content begins with
            // "[em:1]" before the typed text.
            Click("//a[@id='face']");
            Find("//input[@id='editMood_index']").SendKeys(text);
            Click("//input[@value='发布']");
            Until(() => Text("myNewMood").Contains(text));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Mood where UserID=@p0 and Content=@p1", a, "[em:1]" + text));
        }

        [Fact]
        public void MemberCommentsOnAMoodAndDeletesTheComment()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            sa.Get("/Inc/Ajax/mood/edit.aspx?a=edit&content=mo3");
            int mid = Site.ScalarInt("select max(ID) from NT_Mood where UserID=@p0", a);
            string text = Site.Unique("re");
            Open(sb, "/home/mood/?mid=" + mid);
            // The comment box and button ids carry the mood id. The comment must show in re_ and
            // be stored with b as commentator.
            Find("//input[@id='conent_" + mid + "']").SendKeys(text);
            Click("//input[@id='b_" + mid + "']");
            Until(() => Text("re_" + mid).Contains(text));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_MoodComment where MiniBlogID=@p0 and Commentator=@p1 and Content=@p2", mid, b, text));
            Click("//div[@id='re_" + mid + "']//span[@class='delete']/a");
            Until(() => !Text("re_" + mid).Contains(text));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_MoodComment where MiniBlogID=@p0", mid));
        }

        [Fact]
        public void MemberCommentsOnAMoodInTheFeedAndDeletesTheComment()
        {
            int a;
            Site sa = Member(out a);
            sa.Get("/Inc/Ajax/mood/edit.aspx?a=edit&content=mo4");
            int mid = Site.ScalarInt("select max(ID) from NT_Mood where UserID=@p0", a);
            string text = Site.Unique("re");
            Open(sa, "/home/space/dyn.aspx?r=" + a);
            // In the feed, the reply link opens the comment box for the newest mood, whose ids
            // again carry the mood id.
            Click("//div[@id='dnynews']//a[.='回复(0)']");
            Find("//input[@id='submitMiniBlogSend_" + mid + "']").SendKeys(text);
            Click("//div[@id='mini_ID_" + mid + "']//input[@value='回复']");
            Until(() => Text("mini_ID_" + mid).Contains(text));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_MoodComment where MiniBlogID=@p0 and Commentator=@p1 and Content=@p2", mid, a, text));
            Click("//div[@id='mini_ID_" + mid + "']//a[@title='删除']");
            Until(() => !Text("mini_ID_" + mid).Contains(text));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_MoodComment where MiniBlogID=@p0", mid));
        }

        [Fact]
        public void MemberAsksGreetsAndEndsAFriendshipFromASpace()
        {
            int a, b;
            Site sa = Member(out a), sb = Member(out b);
            Open(sb, "/user/?r=" + a);
            Click("//a[@id='add_as_friend']");
            // Asking for friendship leaves a pending request. Its id is read now so that a can
            // accept it later.
            Until(() => d.PageSource.Contains("等待好友验证"));
            object rid = Site.Scalar("select max(ID) from NT_Request where Sender=@p0 and Receiver=@p1 and RequestType=1", b, a);
            Click("//a[.='打招呼']");
            Until(() => Alerts().Contains("打招呼"));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Greet where UserID=@p0 and FriendID=@p1", b, a));
            // a accepts the request through the Ajax handler, outside the browser.
            sa.Post("/Inc/Ajax/friend.aspx", Site.Fields("Option", "Accept", "RID", rid.ToString()));
            // The page is reloaded so that it shows the delete-friend link.
            Go("/user/?r=" + a);
            Click("//span[@class='delb']/a");
            // Ending the friendship must remove the rows in both directions, so the count over the
            // pair drops to 0.
            Until(() => Site.ScalarInt("select count(*) from NT_Friend where UserID in (@p0,@p1) and FriendID in (@p0,@p1)", a, b) == 0);
        }

        [Fact]
        public void MemberAnswersRequestsGreetsAndEndsAFriendshipOnTheFriendPages()
        {
            int a, b, c;
            Site sa = Member(out a), sb = Member(out b), sc = Member(out c);
            // b and c each ask a for friendship through the Ajax handler.
            sb.Post("/Inc/Ajax/friend.aspx", Site.Fields("Option", "ApplyFrd", "FriendID", a.ToString()));
            sc.Post("/Inc/Ajax/friend.aspx", Site.Fields("Option", "ApplyFrd", "FriendID", a.ToString()));
            string pair = "select count(*) from NT_Friend where UserID in (@p0,@p1) and FriendID in (@p0,@p1)";
            Open(sa, "/home/friend/req.aspx");
            foreach (int from in new[] { b, c })
            {
                // Each request's element id carries its request id. b's request is accepted and
                // c's refused.
                object rid = Site.Scalar("select max(ID) from NT_Request where Sender=@p0 and Receiver=@p1", from, a);
                Click("//div[@id='req_" + rid + "']//button[.='" + (from == b ? "接受" : "拒绝") + "']");
                Until(() => !d.FindElement(By.Id("req_" + rid)).Displayed);
            }
            // Accepting stores the friendship both ways, so the count is 2. Refusing stores none.
            Assert.Equal(2, Site.ScalarInt(pair, a, b));
            Assert.Equal(0, Site.ScalarInt(pair, a, c));
            Go("/home/friend/");
            Click("//div[@id='friend_" + b + "']//button[.='打招呼']");
            Until(() => Alerts().Contains("打招呼"));
            Click("//div[@id='friend_" + b + "']//button[.='解除好友']");
            Until(() => Site.ScalarInt(pair, a, b) == 0);
            // Ending the friendship from the list keeps the browser on the friend page.
            Assert.EndsWith("/home/friend/", d.Url);
        }

        [Fact]
        public void MemberRenamesAFriendGroup()
        {
            int a;
            Site sa = Member(out a);
            sa.PostBack("/home/friend/group.aspx?a=add", Site.Fields("CName", "同学们", "Button1", "添加分组"));
            // The member has only the one new group, so selecting by UserID finds its id.
            int cid = Site.ScalarInt("select ID from NT_FriendClass where UserID=@p0", a);
            Open(sa, "/home/friend/");
            // The edit control for a group is reached by first moving the pointer over the group's
            // list item.
            new Actions(d).MoveToElement(Find("//li[@id='li_list_" + cid + "']")).Perform();
            Click("//span[@id='edit_" + cid + "']");
            IWebElement name = Find("//input[@id='input_Name_" + cid + "']");
            // Moves the pointer onto the name field, 40 pixels down, and back again before typing,
            // so the page sees it leave and return.
            new Actions(d).MoveToElement(name).MoveByOffset(0, 40).MoveToElement(name).Perform();
            name.Clear();
            name.SendKeys("老同学");
            Click("//input[@value='ok']");
            Until(() => Text("li_list_" + cid).Contains("老同学"));
            Assert.Equal("老同学", Site.Scalar("select CName from NT_FriendClass where ID=@p0", cid));
            // No script error may have happened during the rename.
            Assert.Equal("", Errors());
        }

        [Fact]
        public void AdminLocksAndUnlocksAMood()
        {
            // The mood is inserted directly for a new user, and the admin list is filtered by its
            // unique text.
            int uid = Site.NewUser(Site.Unique("md"), "pass123");
            string text = Site.Unique("mood");
            Site.Scalar("insert into NT_Mood (UserID, Content) values (@p0, @p1)", uid, text);
            int id = Site.ScalarInt("select ID from NT_Mood where Content=@p0", text);
            Open(AdminTests.Admin(), "/system/mood/index.aspx?Condtion=2&Key=" + text);
            Click("//a[.='锁定']");
            // Each click is followed by a poll of the IsLock column, 1 after lock and 0 after
            // unlock. Go reloads the list before the unlock link is clicked.
            Until(() => Site.ScalarInt("select IsLock from NT_Mood where ID=@p0", id) == 1);
            Go("/system/mood/index.aspx?Condtion=2&Key=" + text);
            Click("//a[.='解锁']");
            Until(() => Site.ScalarInt("select IsLock from NT_Mood where ID=@p0", id) == 0);
        }

        [Fact]
        public void GuestIsToldToLogIn()
        {
            Open(new Site(), "/home/share/?r=all");
            Click("//a[.='分享网址']");
            // A guest clicking the share-address link gets the log-in alert and stays on the same
            // page.
            Until(() => Alerts().Contains("请先登录"));
            Assert.EndsWith("/home/share/?r=all", d.Url);
        }
    }
}
