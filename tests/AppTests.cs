using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using Xunit;

namespace SollaDor.Tests
{
    public class AppTests
    {
        // the test app's key (AppID 2 of the seed rows), as its App.config holds it
        static readonly string Key = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../testapp/src/App.config"))
            .Root.Element("appSettings").Elements("add").First(e => (string)e.Attribute("key") == "AppKey").Attribute("value").Value;

        static AppTests()
        {
            // one request before the site's classes touch HttpRuntime: System.Net reads the process config once, which fails after that
            new Site().Get("/");
        }

        /// <summary>
        /// Builds the app server form. The key falls back to the test app's Key, and userid is sent
        /// only when given, so actions that read the member from param leave it out. The path joins
        /// "S" with access: access "Activity" posts to /appserver/SActivity.aspx. Each call uses a
        /// new Site, so no member cookie goes along.
        /// </summary>
        static string Api(string access, string action, string param, string userid = null, string key = null)
        {
            Dictionary<string, string> form = new Dictionary<string, string> { { "appkey", key ?? Key }, { "action", action }, { "param", param } };
            if (userid != null) form["userid"] = userid;
            return new Site().Post("/appserver/S" + access + ".aspx", form);
        }

        /// <summary>
        /// Makes a member with a unique name and logs them in. The returned Site holds that
        /// session, and uid gets the member's id.
        /// </summary>
        static Site Member(out int uid)
        {
            string name = Site.Unique("app");
            Site s = new Site();
            uid = s.LoginNewMember(name);
            return s;
        }

        // AppClient reads an answer of 101-106 as an error code, so a member whose id is one of them
        // can't run an app (the decrypted user id comes back as that number); the app's users here have other ids.
        static Site AppMember(out int uid)
        {
            Site s;
            do s = Member(out uid); while (uid >= 101 && uid <= 106);
            return s;
        }

        /// <summary>
        /// Posts an ajax action and its param through the member's own session, so the endpoint
        /// acts for that member.
        /// </summary>
        static string Ajax(Site s, string path, string action, string param)
        {
            return s.Post(path, new Dictionary<string, string> { { "action", action }, { "param", param } });
        }

        [Fact]
        public void MemberAddsListsAndRemovesAnApp()
        {
            int uid;
            Site s = Member(out uid);
            // Installing starts from app 2's install page, and AddApp answers 1 when the app is
            // added.
            Assert.Contains("测试应用", s.Get("/app/appinstall.aspx?id=2"));
            Assert.Equal("1", Ajax(s, "/app/ajax/ajax.aspx", "AddApp", "2"));
            string list = s.Get("/app/index.aspx");
            Assert.Contains("测试应用", list);
            Assert.Contains("frame/?id=2", list);

            Assert.Equal("1", Ajax(s, "/app/ajax/ajax.aspx", "deleteApp", "2"));
            // Removal is checked in App_UserApp as well as on the list page, which no longer shows
            // the app.
            Assert.Equal(0, Site.Scalar("select count(*) from App_UserApp where UserID=@p0", uid));
            Assert.DoesNotContain("测试应用", s.Get("/app/index.aspx"));
        }

        [Fact]
        public void RunAppGoesToInstallUntilAddedThenFramesItOrOpensTheSystemApp()
        {
            int uid;
            Site s = Member(out uid);
            // Before the app is added, the frame page sends the member on to the install page, as
            // the final Url shows.
            s.Get("/app/frame?id=2");
            Assert.Contains("/app/appinstall.aspx?id=2", s.Url);

            Ajax(s, "/app/ajax/ajax.aspx", "AddApp", "2");
            string frame = s.Get("/app/frame?id=2");
            // The iframe points to the test app with u carrying the member's id as upper-case hex.
            // The SecretUser API turns that hex back into the id.
            Match src = Regex.Match(frame, "src=\"http://127.0.0.1:8081/_Default.aspx\\?u=([0-9A-F]+)\"");
            Assert.True(src.Success);
            Assert.Equal(uid.ToString(), Api("SecretUser", "DecryptUserID", src.Groups[1].Value));

            // App 1 is not framed: opening it lands on the site's own movie page.
            Ajax(s, "/app/ajax/ajax.aspx", "AddApp", "1");
            s.Get("/app/frame/?id=1");
            Assert.EndsWith("/home/Movie/index.aspx", s.Url);
        }

        [Fact]
        public void DeveloperDeletesOnlyOwnApp()
        {
            int uid, other;
            Site s = Member(out uid);
            Member(out other);
            // Inserts an app row owned by the given member and returns the new id through
            // @@Identity.
            Func<int, int> newApp = owner => Convert.ToInt32(Site.Scalar("insert into App_App(AppName,UserID,Url) values(@p0,@p1,'x.aspx');select @@Identity", Site.Unique("dev"), owner));
            int mine = newApp(uid), theirs = newApp(other);

            // deleteApp takes param as "member|app". For another member's app it answers 0 and the
            // row stays.
            Assert.Equal("0", Ajax(s, "/dev/ajax/ajax.aspx", "deleteApp", uid + "|" + theirs));
            Assert.Equal(1, Site.Scalar("select count(*) from App_App where AppID=@p0", theirs));
            Assert.Equal("1", Ajax(s, "/dev/ajax/ajax.aspx", "deleteApp", uid + "|" + mine));
            Assert.Equal(0, Site.Scalar("select count(*) from App_App where AppID=@p0", mine));
        }

        [Fact]
        public void MemberBecomesDeveloperCreatesAppWhoseKeyTheApiTakesAndDeletesIt()
        {
            string name = Site.Unique("dev");
            Site s = new Site();
            int uid = s.LoginNewMember(name);
            // The member first asks to become a developer. The request row in App_Developer gives
            // the id that the admin pages use.
            s.Post("/dev/", Site.Fields("request", "申请成为开发者"));
            int dev = Site.ScalarInt("select ID from App_Developer where UserID=@p0", uid);
            Site a = AdminTests.Admin();
            string app = Site.Unique("myapp");
            Dictionary<string, string> create = Site.Fields("AppName", app, "Description", "d", "Url", "http://127.0.0.1:8081/_Default.aspx", "Type", "1", "create", "创建应用");
            // until the admin passes the request, the member can't create apps
            a.Get("/system/app/devrequest.aspx?type=pass&value=0&id=" + dev);
            Assert.Contains("审核中", s.Post("/dev/", create));
            Assert.Equal(0, Site.ScalarInt("select count(*) from App_App where UserID=@p0", uid));
            // Passing the request with value=1 lists the member's name, and after that the same
            // create form succeeds.
            Assert.Contains(name, a.Get("/system/app/devrequest.aspx?type=pass&value=1&id=" + dev));

            string page = s.Post("/dev/", create);
            // The app key is read from the developer page's table row: the app name cell, one more
            // cell, then the hex key.
            string key = Regex.Match(page, app + "</td><td>[^<]*</td><td>([0-9A-F]+)</td>").Groups[1].Value;
            int id = Site.ScalarInt("select AppID from App_App where AppName=@p0 and UserID=@p1", app, uid);
            // The new key is accepted by the API, and the activity is stored under the new app's
            // id rather than app 2.
            Api("Activity", "Add", uid + ",made {0},it", key: key);
            Assert.Equal(1, Site.ScalarInt("select count(*) from App_Activity where UserID=@p0 and AppID=@p1", uid, id));

            Assert.Equal("1", Ajax(s, "/dev/ajax/ajax.aspx", "deleteApp", uid + "|" + id));
            Assert.DoesNotContain(app, s.Get("/dev/"));
        }

        [Fact]
        public void DeveloperSubmitsOwnAppAndTheAdminUnlocksIt()
        {
            int uid, other;
            Site s = Member(out uid), o = Member(out other);
            // Marks the member as an enabled developer directly, skipping the request and approval
            // steps.
            Site.Scalar("insert into App_Developer (UserID, Enabled) values (@p0, 1)", uid);
            string app = Site.Unique("sub");
            // The app starts locked (IsLock=1) with Url x.aspx, so the later checks can see
            // whether an edit was saved.
            int id = Convert.ToInt32(Site.Scalar("insert into App_App(AppName,Description,UserID,Url,IsLock) values(@p0,'d',@p1,'x.aspx',1);select @@Identity", app, uid));
            Assert.Contains("editabout.aspx?id=" + id, s.Get("/dev/"));
            Dictionary<string, string> form = Site.Fields("AppName", app, "Description", "d", "Url", "y.aspx", "Type", "1", "Mobile", "13800000000", "Tel", "010-1", "Email", "dev@example.com", "toadmin", "提交审核");
            // Another member posting the same form to this app's edit page leaves the Url at
            // x.aspx.
            o.PostBack("/dev/editabout.aspx?id=" + id, form);
            Assert.Equal("x.aspx", Site.Scalar("select Url from App_App where AppID=@p0", id));
            Assert.Contains("已提交审核", s.PostBack("/dev/editabout.aspx?id=" + id, form));
            // One query joins Url, Mobile and ToAdmin, so a single check covers the saved fields
            // and the submitted-for-review flag.
            Assert.Equal("y.aspx|13800000000|1", Site.Scalar("select Url + '|' + Mobile + '|' + cast(ToAdmin as varchar) from App_App where AppID=@p0", id));

            Site a = AdminTests.Admin();
            string list = a.Get("/system/app/index.aspx?key=" + app);
            Assert.Contains("已提交", list);
            // The admin list, searched by the app name, shows the app as submitted and offers the
            // unlock link with value 0.
            Assert.Contains("javascript:Lock('" + id + "',0)", list);
            a.Get("/system/app/index.aspx?type=lock&id=" + id + "&value=0");
            Assert.Equal(0, Site.ScalarInt("select IsLock from App_App where AppID=@p0", id));
        }

        [Fact]
        public void ActivityApiAddsListsGetsAndDeletes()
        {
            int uid = Site.NewUser(Site.Unique("act"), "pass123");
            // Add takes "user,template,args" with the args split on '|', so "chess|3" fills {0}
            // and {1} and the list later shows "played chess, 3". It answers the new ActiveID.
            int id = int.Parse(Api("Activity", "Add", uid + ",{UserID} played {0}, {1},chess|3"));
            Assert.Equal(id, Site.Scalar("select max(ActiveID) from App_Activity where UserID=@p0", uid));
            string list = Api("Activity", "GetList", uid + ",5");
            Assert.Contains("<ActiveID>" + id + "</ActiveID>", list);
            Assert.Contains("played chess, 3", list);
            Assert.Contains("<ActiveID>" + id + "</ActiveID>", Api("Activity", "GetInfo", uid + "," + id));

            // After Del, GetList gives an empty root. The declaration's encoding is set to utf-8
            // first because the comparison is on the raw text.
            Assert.Equal("1", Api("Activity", "Del", id.ToString()));
            Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>", Api("Activity", "GetList", uid + ",5").Replace("utf-16", "utf-8"));
        }

        [Fact]
        public void ApiPagesRefuseWrongKeyUnknownActionAndBadParams()
        {
            // Codes seen here: 101 for a wrong key, 106 for an unknown action, 105 for params that
            // don't parse, 103 for a non-numeric userid and 102 for userid 0.
            Assert.Equal("101", Api("Activity", "GetList", "1,5", key: "00"));
            Assert.Equal("101", Api("Friend", "Get", "1", key: "00"));
            Assert.Equal("106", Api("Notification", "Nothing", "1"));
            Assert.Equal("106", Api("SecretUser", "Nothing", "1"));
            Assert.Equal("105", Api("Activity", "GetList", "x,5"));
            Assert.Equal("105", Api("Notification", "Send", "1,2,hi"));
            Assert.Equal("103", Api("ApiUser", "GetProperty", "UserName", "x"));
            Assert.Equal("102", Api("ApiUser", "GetProperty", "UserName", "0"));
        }

        [Fact]
        public void NotificationApiSendsAndReadsTheUsersNotices()
        {
            int from = Site.NewUser(Site.Unique("nfrom"), "pass123"), to = Site.NewUser(Site.Unique("nto"), "pass123");
            // The text "hello, there" holds a comma, yet it is stored whole between the two ids
            // and the trailing IP.
            Assert.Equal("1", Api("Notification", "Send", from + "," + to + ",hello, there,10.0.0.1"));
            string notices = Api("Notification", "GetNotice", to.ToString());
            Assert.Contains("<Notice>hello, there</Notice>", notices);
            Assert.Contains("<PostIP>10.0.0.1</PostIP>", notices);
            // The sender gets no notices back, because GetNotice lists only notices sent to the
            // given user.
            Assert.DoesNotContain("<Row>", Api("Notification", "GetNotice", from.ToString()));
        }

        [Fact]
        public void UserAndFriendApisAnswerForTheMember()
        {
            string name = Site.Unique("au");
            int uid = Site.NewUser(name, "pass123"), friend = Site.NewUser(Site.Unique("af"), "pass123");
            // Friendship here is a single row from uid to friend. Only the friend has added app 2,
            // the app whose key Api sends.
            Site.Scalar("insert into NT_Friend(UserID,FriendID) values(@p0,@p1)", uid, friend);
            Site.Scalar("insert into App_UserApp(UserID,AppID) values(@p0,2)", friend);

            Assert.Equal(name, Api("ApiUser", "GetProperty", "UserName", uid.ToString()));
            // GetAllProperty answers the asked fields' values joined by commas, in the order
            // asked.
            Assert.Equal(name + "," + name + "@example.com", Api("ApiUser", "GetAllProperty", "UserName,Email", uid.ToString()));
            // Reading Password is refused with 104. Likewise, SetField answers 0 for Email below,
            // while QQ is set and read back.
            Assert.Equal("104", Api("ApiUser", "GetProperty", "Password", uid.ToString()));
            Assert.Equal("0", Api("ApiUser", "IsAppAdded", "0", uid.ToString()));
            Assert.Equal("1", Api("ApiUser", "SetField", "QQ,12345", uid.ToString()));
            Assert.Equal("12345", Api("ApiUser", "GetProperty", "QQ", uid.ToString()));
            Assert.Equal("0", Api("ApiUser", "SetField", "Email,x@y.z", uid.ToString()));
            Assert.Equal("", Api("ApiUser", "GetHeadImg", "", uid.ToString()));

            Assert.Equal(friend.ToString(), Api("Friend", "Get", uid.ToString()));
            Assert.Equal("1", Api("Friend", "AreFriends", uid + "," + friend));
            // AreFriends follows the single NT_Friend row, so the reverse order answers 0.
            Assert.Equal("0", Api("Friend", "AreFriends", friend + "," + uid));
            // GetAppUsers gives the friends who have added the key's app. The friend has no friend
            // rows of its own, so both of its answers are empty.
            Assert.Equal(friend.ToString(), Api("Friend", "GetAppUsers", uid.ToString()));
            Assert.Equal("", Api("Friend", "Get", friend.ToString()));
            Assert.Equal("", Api("Friend", "GetAppUsers", friend.ToString()));
        }

        [Fact]
        public void TestAppRunsInTheFrameThroughAppClient()
        {
            int uid;
            // AppMember is used because the test app reads the decrypted id through AppClient.
            Site s = AppMember(out uid);
            int f1 = Site.NewUser(Site.Unique("tf"), "pass123"), f2 = Site.NewUser(Site.Unique("tf"), "pass123");
            Site.Scalar("insert into NT_Friend(UserID,FriendID) values(@p0,@p1)", uid, f1);
            Site.Scalar("insert into NT_Friend(UserID,FriendID) values(@p0,@p1)", uid, f2);
            // One notice to the member and two friends give the test app something to count.
            Api("Notification", "Send", f1 + "," + uid + ",hi,10.0.0.1");
            Ajax(s, "/app/ajax/ajax.aspx", "AddApp", "2");

            // The test app is loaded from the frame's src within the member's session.
            string src = Regex.Match(s.Get("/app/frame/?id=2"), "src=\"(http://127.0.0.1:8081/[^\"]+)\"").Groups[1].Value;
            string page = s.Get(src);
            // The middle number is the friend count: 2 here, and 0 for the friendless member
            // below.
            Assert.StartsWith("1<br />2<br />1", page);
            // Running the app also stores an activity with content 'testcontent' under app 2.
            Assert.Equal(1, Site.Scalar("select count(*) from App_Activity where UserID=@p0 and AppID=2 and Content='testcontent'", uid));

            // a member without friends counts none
            Site lone = AppMember(out uid);
            Ajax(lone, "/app/ajax/ajax.aspx", "AddApp", "2");
            Assert.StartsWith("1<br />0<br />", lone.Get(Regex.Match(lone.Get("/app/frame/?id=2"), "src=\"(http://127.0.0.1:8081/[^\"]+)\"").Groups[1].Value));
        }
    }
}
