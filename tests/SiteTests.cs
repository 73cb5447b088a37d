/*
 * End-to-end tests that drive the running site through Site's browser and check its database
 * directly. Each test makes its own member under a Unique name, so tests don't share rows. Setup
 * goes through the business layer or SQL, then pages are fetched and their text and status
 * asserted.
 */
using System.Collections.Generic;
using System.Net;
using Xunit;

namespace SollaDor.Tests
{
    public class SiteTests
    {
        [Fact]
        public void GuestLandingPageShowsLoginAndMemberCount()
        {
            // The business classes read the client address from the current request, so this must
            // run before Album().Add.
            Site.Context();
            int owner = Site.NewUser(Site.Unique("land"), "pass123");
            string title = Site.Unique("a");
            int album = new SollaDor.Home.Album().Add(new SollaDor.Model.AlbumInfo { UserID = owner, Title = title, Description = "", CreateTime = System.DateTime.Now });
            Site s = new Site();
            string page = s.Get("/");
            Assert.Contains("TxtLogEmail", page);
            Assert.Contains("个会员", page);
            // the new album's title links to the album
            string link = System.Text.RegularExpressions.Regex.Match(page, "<span><a href=\"([^\"]*r\\[1\\]=" + album + ")\">").Groups[1].Value;
            // The captured href is relative to the root, hence the leading slash.
            Assert.Contains(title, s.Get("/" + link));
            Assert.Equal(200, s.Status);
        }

        [Fact]
        public void MemberLogsInLandsOnOwnPageAndLogsOut()
        {
            string name = Site.Unique("login");
            Site.NewUser(name, "pass123");
            // Two logins on record skip the first-login profile step, so login lands on the
            // member's own page.
            Site.Scalar("update NT_User set LoginTimes=2 where Email=@p0", name + "@example.com");
            Site s = new Site();
            Assert.Contains(name, s.Login(name, "pass123"));
            Assert.Contains(name, s.Get("/home/"));
            // The login raises LoginTimes from 2 to 3.
            Assert.Equal(3, Site.Scalar("select LoginTimes from NT_User where Email=@p0", name + "@example.com"));

            s.Get("/login.aspx?r=out");
            Assert.Contains("需要登录", s.Get("/home/"));
        }

        [Fact]
        public void LoginRefusesWrongPasswordAndEmptyFields()
        {
            string name = Site.Unique("badlogin");
            Site.NewUser(name, "pass123");
            Site s = new Site();
            Assert.Contains("密码错误", s.Login(name, "wrong"));
            Assert.Contains("请填写用户名和密码", s.Post("/login.aspx", new Dictionary<string, string> { { "TxtLogEmail", "" }, { "TxtLogPassword", "" } }));
            Assert.Contains("需要登录", s.Get("/home/"));
        }

        [Fact]
        public void CaptchaIsAnImage()
        {
            // A plain WebClient with no cookies, since the captcha needs no session here.
            using (WebClient c = new WebClient())
            {
                byte[] gif = c.DownloadData(Site.Root + "/Image.aspx");
                Assert.Equal("image/gif", c.ResponseHeaders["Content-Type"]);
                // "GIF8" starts both the GIF87a and GIF89a headers.
                Assert.Equal("GIF8", System.Text.Encoding.ASCII.GetString(gif, 0, 4));
            }
        }

        [Fact]
        public void ErrorPageShowsTheMessageEncoded()
        {
            // The markup goes in through the query string, so the page must HTML-encode it rather
            // than render it.
            string page = new Site().Get("/user/ErrorPage.aspx?r=" + WebUtility.UrlEncode("<b>没有找到</b>"));
            Assert.Contains("&lt;b&gt;没有找到&lt;/b&gt;", page);
        }
    }
}
