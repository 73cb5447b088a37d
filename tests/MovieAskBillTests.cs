/*
 * End-to-end tests for the movie, question and bill pages. Each test makes fresh members through
 * Site, drives the pages over HTTP with their cookies, then checks the returned HTML and the
 * database rows that Site.Scalar reads. Movies go straight in through the business class, while
 * questions and bills go through their own pages, so both routes are checked. Unique titles from
 * Site.Unique let a test find its own rows among those other tests leave behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Xunit;

namespace SollaDor.Tests
{
    /// <summary>
    /// Every test builds its own members and data and shares no fields, so the tests do not depend
    /// on running order.
    /// </summary>
    public class MovieAskBillTests
    {
        /// <summary>
        /// Logs in a new member and gives back the logged-in Site, with the user id and name as out
        /// values.
        /// </summary>
        static Site Member(out int id, out string name)
        {
            name = Site.Unique("mv");
            Site s = new Site();
            id = s.LoginNewMember(name);
            // Sets the points balance to a known 100 so the question test can work out what asking
            // costs.
            Site.Scalar("update NT_User set integral=100 where UserID=@p0", id);
            return s;
        }

        static void Friends(int a, int b)
        {
            // Inserts the friendship in both directions, one row for a to b and one for b to a.
            // Pages that show friends' reviews or rankings are checked from one side only, and
            // this covers either direction.
            Site.Scalar("insert into NT_Friend(UserID,FriendID) values(@p0,@p1);insert into NT_Friend(UserID,FriendID) values(@p1,@p0)", a, b);
        }

        // Movies are added by the administrator: here through the business class, in kind 1.
        static int NewMovie(string title, string director)
        {
            // NewMovie calls Site.Context before it uses the business class, and the business
            // objects are only used after that call.
            Site.Context();
            SollaDor.Home.Movie m = new SollaDor.Home.Movie();
            // The zt_url value holds text, a '$', and then the address, and the movie page test
            // expects the address after the '$' in its showDivMovie call. zt_url1 is the address
            // the player test asks for on server p=1.
            int id = m.AddMovie(new SollaDor.Model.MovieInfo { Title = title, Director = director, Billing = "主演甲|主演乙", YearOnShow = 2009, Gut = "剧情" + title,
                PosterFile = "uploads/Movie/default.jpg", zt_dy = "media", zt_url = "高清$http://example.com/" + title + ".wmv", zt_dy1 = "real", zt_url1 = "http://example.com/second.rm", CreatTime = DateTime.Now, SortID = 1 });
            // Files the movie under sort 1, which the listing with s=1 filters on.
            m.AddSortForMovie(new SollaDor.Model.MovieSortInfo { MovieID = id, SortID = 1, PostTime = DateTime.Now, PostIP = "127.0.0.1" });
            return id;
        }

        static string Ajax(Site s, int mid, string action)
        {
            // The action is appended as it is, so a caller can carry more query parameters in it,
            // as in "Save&Content=...". A caller must escape those values itself.
            return s.Get("/Inc/MovieAjax.aspx?movieid=" + mid + "&Action=" + action);
        }

        // Posts the page's form with a file, as a browser does for an upload control.
        static string Upload(Site s, string path, Dictionary<string, string> fields, string fileField, byte[] data)
        {
            // The boundary comes from the clock ticks, which are unlikely to turn up inside the
            // small field values and file bytes sent here.
            string boundary = "b" + DateTime.Now.Ticks;
            // The whole body is built in memory first and then written to the request stream in
            // one step.
            MemoryStream body = new MemoryStream();
            Action<string> write = t => { byte[] b = Encoding.UTF8.GetBytes(t); body.Write(b, 0, b.Length); };
            // Each ordinary field becomes its own part, with a header, a blank line, the value and
            // a CRLF.
            foreach (KeyValuePair<string, string> f in fields) write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            // The file part always says filename p.gif and type image/gif, whatever bytes are
            // passed.
            write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"p.gif\"\r\nContent-Type: image/gif\r\n\r\n");
            body.Write(data, 0, data.Length);
            // The CRLF before the closing boundary ends the file data, and the two trailing dashes
            // mark the last part.
            write("\r\n--" + boundary + "--\r\n");
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Site.Root + path);
            req.Method = "POST";
            // Sharing the Site's cookie container sends the member's login with the upload.
            req.CookieContainer = s.Cookies;
            req.ContentType = "multipart/form-data; boundary=" + boundary;
            using (Stream st = req.GetRequestStream()) body.WriteTo(st);
            using (WebResponse res = req.GetResponse())
            using (StreamReader r = new StreamReader(res.GetResponseStream(), Encoding.UTF8)) return r.ReadToEnd();
        }

        /// <summary>
        /// Posts the ask form and gives back the new question's id. It gives 0 when no row with
        /// that title exists, which is how a refused question shows.
        /// </summary>
        static int Ask(Site s, string title, string jifen)
        {
            // The form sets ClassID 1 and child class 5, and the test checks that 5 is what gets
            // stored.
            s.PostBack("/home/ask/add.aspx", new Dictionary<string, string> { { "TxtTitle", title }, { "TxtContent", "内容" + title }, { "TxtTag", "标签" },
                { "TxtClassID", "1" }, { "TxtchildClassID", "5" }, { "TxtJiFen", jifen }, { "Button1", "提交问题" } });
            // coalesce turns the null max of an empty match into 0. The titles are unique, so any
            // row found is the one this call made.
            return Convert.ToInt32(Site.Scalar("select coalesce(max(ID),0) from NT_ask where Title=@p0", title));
        }

        /// <summary>
        /// Saves a bill through the create or edit page and returns the answer HTML. btype "1" is
        /// income and "0" is expense, as the statistics test shows.
        /// </summary>
        static string SaveBill(Site s, string path, string name, string btype, string money)
        {
            // The bill date is today, so the entry counts toward the current month's totals on the
            // bill home page.
            return s.PostBack(path, new Dictionary<string, string> { { "btype", btype }, { "bName", name }, { "bmoney", money }, { "b_BillTime", DateTime.Now.ToString("yyyy-MM-dd") },
                { "fid", "0" }, { "content", "说明" }, { "isPub", "1" }, { "send", "保存" } });
        }

        [Fact]
        public void MoviesAreFoundByTitleDirectorAndKind()
        {
            string title = Site.Unique("片"), director = Site.Unique("导");
            NewMovie(title, director);
            Site guest = new Site();

            // Searches by title with the default type, by director with Type=Director, and by sort
            // with s=1. Each must list the new movie.
            Assert.Contains(title, guest.Get("/home/movie/?r=all&key=" + Uri.EscapeDataString(title)));
            Assert.Contains(title, guest.Get("/home/movie/index.aspx?r=all&Type=Director&key=" + Uri.EscapeDataString(director)));
            Assert.Contains(title, guest.Get("/home/movie?r=all&s=1"));
            // A key that matches nothing must show the page's empty-list text.
            Assert.Contains("暂时还没有电影", guest.Get("/home/movie/?r=all&key=" + Uri.EscapeDataString(Site.Unique("无此片"))));

            // a search of more than ten movies pages through the found ones
            string key = Site.Unique("mk");
            // Eleven movies share one key. With ten to a page, page one is full and page two holds
            // one, so a Page=2 link must appear.
            for (int i = 0; i < 11; i++) NewMovie(key + "_" + i, director);
            Assert.Contains("key=" + key + "&Type=&Page=2", guest.Get("/home/movie/?r=all&key=" + key));
            // The first one added, key_0, is expected on page two.
            Assert.Contains(key + "_0", guest.Get("/home/movie/?r=all&s=&key=" + key + "&Type=&Page=2"));
        }

        [Fact]
        public void MoviePageShowsTheMovieAndFriendsReviews()
        {
            int uid, fid; string name, fname;
            Site s = Member(out uid, out name);
            Site friend = Member(out fid, out fname);
            Friends(uid, fid);
            string title = Site.Unique("片"), director = Site.Unique("导");
            int mid = NewMovie(title, director);
            // The friend posts a review before the member opens the page, so the page has a
            // friend's review to show.
            Ajax(friend, mid, "Save&Content=" + Uri.EscapeDataString("朋友的影评"));

            string page = s.Get("/home/movie/movie.aspx?ID=" + mid);
            // The checks look for closing tags right after the title, director and friend name, so
            // each text must be inside its element.
            Assert.Contains(title + "</em>", page);
            Assert.Contains(director + "</a>", page);
            Assert.Contains("剧情" + title, page);
            Assert.Contains(fname + "</a>", page);
            Assert.Contains("朋友的影评", page);
            // The play call gets the movie id and the address after the '$' of zt_url.
            Assert.Contains("showDivMovie('" + mid + "','','http://example.com/" + title + ".wmv')", page);
        }

        [Fact]
        public void MembersReviewScoreAndMarkWantToSee()
        {
            int uid; string name;
            Site s = Member(out uid, out name);
            int mid = NewMovie(Site.Unique("片"), Site.Unique("导"));
            // Opens the movie page once before the Ajax calls that follow.
            s.Get("/home/movie/movie.aspx?ID=" + mid);

            Assert.Contains("我的短评", Ajax(s, mid, "Save&Content=" + Uri.EscapeDataString("我的短评")));
            // A score of 4 is expected to show as 8/10.
            Assert.Contains("8/10", Ajax(s, mid, "SaveScore&Score=4"));
            Assert.Contains("我的短评", s.Get("/home/movie/movie.aspx?ID=" + mid));
            // Think acts as a toggle. The first call shows 1 person wanting to see it, and the
            // second call by the same member takes it back to 0.
            Assert.Contains("<span class=\"reshow\">1</span> 人想看", Ajax(s, mid, "Think"));
            Assert.Contains("<span class=\"reshow\">0</span> 人想看", Ajax(s, mid, "Think"));
            // The stored Score for this member is expected to be -3 after the steps above.
            Assert.Equal(-3, Site.Scalar("select Score from NT_MovieComment where MovieID=@p0 and UserID=@p1", mid, uid));
            Assert.Contains("收起", Ajax(s, mid, "Open"));
            // A new Site has no login cookies, so the call must answer with the log-in message.
            Assert.Contains("请登录后操作", Ajax(new Site(), mid, "Think"));
        }

        [Fact]
        public void SubmittedPlayAddressShowsOnTheMoviePage()
        {
            int uid; string name;
            Site s = Member(out uid, out name);
            int mid = NewMovie(Site.Unique("片"), Site.Unique("导"));
            string link = Site.Unique("片源");

            // A plain GET without Action returns the input form, which contains MovieURLTXT.
            Assert.Contains("MovieURLTXT", s.Get("/Inc/Ajax/MovieURL.ashx?MovieID=" + mid));
            // The add answer is compared exactly, so the handler must send nothing but that text.
            // The address is sent percent-encoded.
            Assert.Equal("添加成功", s.Get("/Inc/Ajax/MovieURL.ashx?Action=add&MovieID=" + mid + "&mName=" + Uri.EscapeDataString(link) + "&mURL=http%3A%2F%2Fexample.com%2Fv.mp4"));
            Assert.Contains(link, s.Get("/home/movie/movie.aspx?ID=" + mid));
        }

        [Fact]
        public void PlayerShowsTheChosenServer()
        {
            int uid; string name;
            Site s = Member(out uid, out name);
            string title = Site.Unique("片");
            int mid = NewMovie(title, Site.Unique("导"));

            // An empty p with a .wmv address is expected to give the MediaPlayer1 object, with the
            // address as its filename parameter.
            string first = s.Get("/Inc/Ajax/playmovie.aspx?ID=" + mid + "&p=&QURL=http%3A%2F%2Fexample.com%2Fa.wmv");
            Assert.Contains("正在播放：" + title, first);
            Assert.Contains("MediaPlayer1", first);
            Assert.Contains("name=\"filename\" value=\"http://example.com/a.wmv\"", first);
            // p=1 with the second address is expected to give a different player object.
            Assert.Contains("QvodPlayer", s.Get("/Inc/Ajax/playmovie.aspx?ID=" + mid + "&p=1&QURL=http%3A%2F%2Fexample.com%2Fsecond.rm"));
        }

        [Fact]
        public void UploadedPosterShowsOnceUnlocked()
        {
            int uid; string name;
            Site s = Member(out uid, out name);
            int mid = NewMovie(Site.Unique("片"), Site.Unique("导"));
            string path = "/home/movie/pic.aspx?ID=" + mid;
            // The form starts from the fields that Site.Hidden takes from the page, with the
            // upload button added.
            Dictionary<string, string> form = Site.Hidden(s.Get(path));
            form["Button1"] = "上传";

            // The bytes sent begin with the GIF89a header. The answer says the poster shows once
            // it has been approved.
            Assert.Contains("审核通过后显示", Upload(s, path, form, "supfile", Encoding.ASCII.GetBytes("GIF89a\x01\0\x01\0\0\0\0;")));
            // The upload is stored locked (isLock=1) under this member and movie, and the query
            // reads its file name.
            string file = (string)Site.Scalar("select FileName from NT_MoviePoster where MovieID=@p0 and UserID=@p1 and isLock=1", mid, uid);
            // The saved file can be fetched and starts with the same header.
            Assert.StartsWith("GIF89a", s.Get("/" + file));
            // While the poster is locked the page still shows that there is no poster.
            Assert.Contains("暂无电影海报", s.Get(path));
            // The test unlocks the poster itself, and after that the page must list the file.
            Site.Scalar("update NT_MoviePoster set isLock=0 where MovieID=@p0", mid);
            Assert.Contains(file, s.Get(path));
            // A post with no file must ask for a poster to be chosen.
            Assert.Contains("请选择海报", s.PostBack(path, new Dictionary<string, string> { { "Button1", "上传" } }));
        }

        [Fact]
        public void RankingCountsScoresOfMeAndMyFriends()
        {
            int uid, fid, oid; string name, fname, oname;
            Site s = Member(out uid, out name);
            Site friend = Member(out fid, out fname);
            Site other = Member(out oid, out oname);
            Friends(uid, fid);
            // Both movies use the director "导" because only the scores matter here.
            int m1 = NewMovie(Site.Unique("片"), "导"), m2 = NewMovie(Site.Unique("片"), "导");
            // The friend scores two movies, the member one, and an unrelated member one. The
            // friend leads with 2 and the member is second with 1.
            Ajax(friend, m1, "SaveScore&Score=5");
            Ajax(friend, m2, "SaveScore&Score=3");
            Ajax(s, m1, "SaveScore&Score=4");
            Ajax(other, m1, "SaveScore&Score=2");

            string page = s.Get("/home/movie/top.aspx");
            Assert.Contains("1. <a href=\"/user/?r=" + fid + "\">" + fname + "</a>", page);
            // The viewer's own row carries class current.
            Assert.Contains("<li class=\"current\">2. <a href=\"/user/?r=" + uid + "\">" + name + "</a>", page);
            // Scores from members who are not friends are left out of the ranking.
            Assert.DoesNotContain(oname, page);
        }

        [Fact]
        public void AskingAQuestionCostsPoints()
        {
            int uid; string name;
            Site s = Member(out uid, out name);
            string title = Site.Unique("问");

            // Asking for the child classes of class 1 must list the child class named in the
            // assert.
            Assert.Contains("软件", s.Get("/home/ask/add.aspx?a=child&pid=1"));
            int before = Convert.ToInt32(Site.Scalar("select integral from NT_User where UserID=@p0", uid));
            Assert.True(Ask(s, title, "30") > 0);
            Assert.Equal(5, Site.Scalar("select ClassID from NT_ask where Title=@p0", title));
            // Offering 30 points is expected to take 50 from the balance, leaving 50 of the
            // starting 100.
            Assert.Equal(before - 50, Site.Scalar("select integral from NT_User where UserID=@p0", uid));
            Assert.Contains(title, s.Get("/home/ask/?r=my"));
            // With 50 points left, a question offering 40 is not stored, so Ask gives 0.
            Assert.Equal(0, Ask(s, Site.Unique("问"), "40"));

            // a search of more than forty questions pages through the found ones
            string key = Site.Unique("qk");
            // The rows go straight into the table with ClassID 5. With forty to a page, 41 rows
            // need a second page.
            for (int i = 0; i < 41; i++) Site.Scalar("insert into NT_ask (Title,UserID,ClassID) values (@p0,@p1,5)", key + "_" + i, uid);
            Assert.Contains("&key=" + key + "&Page=2", s.Get("/home/ask/?r=all&key=" + key));
            Assert.Contains(key + "_0", s.Get("/home/ask/?r=all&classID=&key=" + key + "&Page=2"));
        }

        [Fact]
        public void OnlyTheAskerDeletesAQuestion()
        {
            int uid, oid; string name, oname;
            Site s = Member(out uid, out name);
            Site other = Member(out oid, out oname);
            string title = Site.Unique("问");
            int qid = Ask(s, title, "0");

            // A guest sees the question in the all-questions list.
            Assert.Contains(title, new Site().Get("/home/ask/index.aspx?r=all"));
            // A delete by another member must not report success, and the row must still be there
            // afterwards.
            Assert.DoesNotContain("删除成功", other.Get("/home/ask/index.aspx?r=my&ID=" + qid + "&action=del"));
            Assert.Equal(1, Site.Scalar("select count(*) from NT_ask where ID=@p0", qid));
            Assert.Contains("删除成功", s.Get("/home/ask/index.aspx?r=my&ID=" + qid + "&action=del"));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_ask where ID=@p0", qid));
        }

        [Fact]
        public void TheAskerEditsAQuestionFromTheList()
        {
            int uid, oid; string name, oname;
            Site s = Member(out uid, out name);
            Site other = Member(out oid, out oname);
            int qid = Ask(s, Site.Unique("问"), "0");

            // The asker's own list links each question to its edit page.
            Assert.Contains("edit.aspx?qID=" + qid, s.Get("/home/ask/?r=my"));
            Assert.Contains("SaveEdit('" + qid + "')", s.Get("/home/ask/edit.aspx?qID=" + qid));
            // The update answers only "error" or "right", so the asserts compare the whole text.
            Assert.Equal("error", other.Get("/home/ask/edit.aspx?action=update&qID=" + qid + "&Content=x"));
            Assert.Equal("right", s.Get("/home/ask/edit.aspx?action=update&qID=" + qid + "&Content=" + Uri.EscapeDataString("改过的内容")));
            // The edited content shows on the question's public page.
            Assert.Contains("改过的内容", s.Get("/ask/q" + qid + ".aspx"));
        }

        [Fact]
        public void BillEntryIsSavedAndEditedByItsOwner()
        {
            int uid, oid; string name, oname;
            Site s = Member(out uid, out name);
            Site other = Member(out oid, out oname);
            string bill = Site.Unique("账");

            Assert.Contains("保存记账成功", SaveBill(s, "/home/bill/create.aspx", bill, "0", "12.5"));
            // Finds the bill by its unique name and this member's id, then edits it through the
            // a=edit page.
            int bid = Convert.ToInt32(Site.Scalar("select ID from NT_Bill where bName=@p0 and UserID=@p1", bill, uid));
            Assert.Contains("保存记账成功", SaveBill(s, "/home/bill/create.aspx?a=edit&r=" + bid, bill + "改", "1", "20"));
            // The edit changes the amount from 12.5 to 20.
            Assert.Equal(20m, Convert.ToDecimal(Site.Scalar("select bmoney from NT_Bill where ID=@p0", bid)));
            // Another member's edit page for that id must not show the bill's name.
            Assert.DoesNotContain(bill, other.Get("/home/bill/create.aspx?a=edit&r=" + bid));
        }

        [Fact]
        public void StatisticsSumIncomeAndExpense()
        {
            int uid; string name;
            Site s = Member(out uid, out name);
            SaveBill(s, "/home/bill/create.aspx", "工资", "1", "100");
            SaveBill(s, "/home/bill/create.aspx", "午饭", "0", "30");

            // Income 100 and expense 30 give month totals of 100 and 30, and a balance of 100 - 30
            // = 70.
            string page = s.Get("/home/bill/");
            Assert.Contains("<span id=\"SMonth\">100</span>", page);
            Assert.Contains("<span id=\"zMonth\">30</span>", page);
            Assert.Contains("<span id=\"wSpant\">70</span>", page);
        }

        [Fact]
        public void BillCategoriesAreAddedAndRenamed()
        {
            int uid; string name;
            Site s = Member(out uid, out name);
            string c = Site.Unique("类");

            // The class handler answers "succ" or "error", and an empty name gives "error".
            Assert.Equal("succ", s.Get("/Inc/Ajax/bill/class.aspx?a=add&cna=" + Uri.EscapeDataString(c)));
            int cid = Convert.ToInt32(Site.Scalar("select ID from NT_BillClass where className=@p0 and UserID=@p1", c, uid));
            Assert.Equal("succ", s.Get("/Inc/Ajax/bill/class.aspx?a=edit&cna=" + Uri.EscapeDataString(c + "改") + "&classid=" + cid));
            // The renamed class shows both on the create page and in the handler's plain listing.
            Assert.Contains(c + "改", s.Get("/home/bill/create.aspx"));
            Assert.Contains(c + "改", s.Get("/Inc/Ajax/bill/class.aspx"));
            Assert.Equal("error", s.Get("/Inc/Ajax/bill/class.aspx?a=add&cna="));
        }

        [Fact]
        public void FamilyMembersAreAddedRenamedAndDeletedByTheirOwner()
        {
            int uid, oid; string name, oname;
            Site s = Member(out uid, out name);
            Site other = Member(out oid, out oname);
            string f = Site.Unique("家");

            Assert.Equal("succ", s.Get("/Inc/Ajax/bill/family.ashx?a=add&cna=" + Uri.EscapeDataString(f)));
            int fid = Convert.ToInt32(Site.Scalar("select ID from NT_BillFamily where fName=@p0 and UserID=@p1", f, uid));
            // Another member editing this family entry gets the not-found text, and the name stays
            // as it was.
            Assert.Equal("找不到记录!", other.Get("/Inc/Ajax/bill/family.ashx?a=edit&cna=x&fid=" + fid));
            Assert.Equal("succ", s.Get("/Inc/Ajax/bill/family.ashx?a=edit&cna=" + Uri.EscapeDataString(f + "改") + "&fid=" + fid));
            Assert.Contains(f + "改", s.Get("/home/bill/create.aspx"));
            // Another member's delete fails. The owner's delete removes the row, so the list no
            // longer shows the name.
            Assert.Equal("删除失败", other.Get("/Inc/Ajax/bill/familylist.aspx?a=del&id=" + fid));
            Assert.DoesNotContain(f, s.Get("/Inc/Ajax/bill/familylist.aspx?a=del&id=" + fid));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_BillFamily where ID=@p0", fid));
        }
    }
}
