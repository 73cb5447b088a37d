/*
 * Drives the back-office pages under /system as a logged-in administrator: rows are seeded
 * straight into the database with Site.Scalar, the admin acts through page GETs and postbacks, and
 * the assertions read the stored rows back. Login happens in this process: AdminLogin calls the
 * manager's login and, on success, puts a token cookie into the Site session, so every admin test
 * begins with Admin() or AdminLogin before opening a page. Tests that change site-wide settings
 * such as the registration switch, the filtered words or the mail template put the old values back
 * in finally blocks. Rows are created under Site.Unique names and their ids are read back by those
 * names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Net;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.Config;
using Xunit;

namespace SollaDor.Tests
{
    public class AdminTests
    {
        static readonly string SiteSettings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../SollaDor.Web/src/config/sys/juSite.config");
        static readonly object settingsLock = new object();

        // A test can't read the picture code. Past it, the login page calls Manager.Login and, on success,
        // gives the browser the cookie that ManagePage.SetCookie makes (HttpCookie can't be made outside the
        // web host under Mono, so the test builds the same token).
        static EnumLoginState AdminLogin(Site s, string name, string password)
        {
            Site.Context();
            // The password is hashed the same way NewAdmin stores it, and that hash is used both
            // for the login check and inside the token.
            string md5 = Input.MD5(password, false);
            int id;
            string trueName;
            // The returned state (Success, passwordError, LockUser and others) goes back to the
            // caller; only Success adds a cookie, so a failed login leaves the session anonymous.
            EnumLoginState state = new SollaDor.Manage.Manager().Login(name, md5, out id, out trueName);
            if (state == EnumLoginState.Success)
            {
                // The token is the admin id, the password hash and the loopback client address
                // joined by the configured separator and encrypted with the admin key and IV, so
                // the address part must be the one the test browser connects from.
                string token = DES.Encrypt(id.ToString() + SecretConfig.AdminSeparator + md5 + SecretConfig.AdminSeparator + "127.0.0.1", SecretConfig.AdminKey, SecretConfig.AdminIV);
                // Scoped to the root path on the loopback host so every page request of the
                // session carries it; the value also carries the URL-encoded display name the
                // login returned.
                s.Cookies.Add(new Cookie("SnsAdminToken", "token=" + token + "&username=" + Input.URLEncode(trueName), "/", "127.0.0.1"));
            }
            return state;
        }

        /// <summary>
        /// A session logged in as the seeded main admin account. The login state is not returned,
        /// so a failed login shows up only later, as the login page in the test's requests.
        /// </summary>
        internal static Site Admin()
        {
            Site s = new Site();
            AdminLogin(s, "admin", "admin123");
            return s;
        }

        static string SetSetting(string key, string value)
        {
            string xml = File.ReadAllText(SiteSettings);
            string old = Regex.Match(xml, "key=\"" + key + "\" value=\"([^\"]*)\"").Groups[1].Value;
            File.WriteAllText(SiteSettings, Regex.Replace(xml, "key=\"" + key + "\" value=\"[^\"]*\"", "key=\"" + key + "\" value=\"" + value + "\""));
            return old;
        }

        /// <summary>
        /// Inserts an active admin (State 5, no logins yet) whose LoginName also serves as TrueName
        /// and whose password is stored in the same MD5 form AdminLogin sends; the id is read back
        /// by LoginName, so the name must be unique.
        /// </summary>
        static int NewAdmin(string name, string password)
        {
            Site.Scalar("insert into NT_Admin (LoginName, TrueName, Password, State, LoginTimes) values (@p0, @p0, @p1, 5, 0)", name, Input.MD5(password, false));
            return Convert.ToInt32(Site.Scalar("select AdminID from NT_Admin where LoginName=@p0", name));
        }

        [Fact]
        public void AdminLogsInSeesMenuAndLogsOut()
        {
            Site s = Admin();
            // The frame page links the logout action; after logging out, the index leads to the
            // login page and the home title is gone.
            Assert.Contains("/system/login.aspx?r=out", s.Get("/system/"));
            Assert.Contains("管理首页", s.Get("/system/index.aspx"));

            s.Get("/system/login.aspx?r=out");
            Assert.Contains("/system/login.aspx", s.Get("/system/index.aspx"));
            Assert.DoesNotContain("管理首页", s.Get("/system/index.aspx"));
        }

        [Fact]
        public void LoginChecksPasswordAndPictureCode()
        {
            Site s = new Site();
            // A wrong password already fails in the business call, before any page is involved.
            Assert.Equal(EnumLoginState.passwordError, AdminLogin(s, "admin", "wrong"));
            // On the page itself, an empty name and password are refused first, before any code is
            // asked for.
            Assert.Contains("请输入用户名和密码", s.PostBack("/system/login.aspx", Site.Fields("TxtName", "", "TxtPass", "", "IBtnLogin.x", "1", "IBtnLogin.y", "1")));

            Dictionary<string, string> f = Site.Fields("TxtName", "admin", "TxtPass", "admin123", "IBtnLogin.x", "1", "IBtnLogin.y", "1");
            // Next, valid credentials without a code, then a code before any picture was served
            // (reported as timed out), then a wrong code after Image.aspx was requested; the
            // session never reaches the index.
            Assert.Contains("请输入验证码", s.PostBack("/system/login.aspx", f));
            f["TxtVerify"] = "x";
            Assert.Contains("验证码超时", s.PostBack("/system/login.aspx", f));
            s.Get("/Image.aspx");
            Assert.Contains("验证码输入错误", s.PostBack("/system/login.aspx", f));
            Assert.Contains("/system/login.aspx", s.Get("/system/index.aspx"));
        }

        [Fact]
        public void AdminChangesOwnPasswordAndEditsAnAdmin()
        {
            string name = Site.Unique("adm");
            // The new admin changes its own password in its own session: a wrong old password is
            // refused, then the stored hash becomes the MD5 of the new one.
            int id = NewAdmin(name, "pass123");
            Site s = new Site();
            AdminLogin(s, name, "pass123");
            Assert.Contains("旧密码错误", s.PostBack("/system/admin/index.aspx", Site.Fields("TxtOldPass", "bad123", "TxtPassword", "newpass1", "TxtConfirm", "newpass1", "BtnSave", "保存")));
            Assert.Contains("密码修改成功", s.PostBack("/system/admin/index.aspx", Site.Fields("TxtOldPass", "pass123", "TxtPassword", "newpass1", "TxtConfirm", "newpass1", "BtnSave", "保存")));
            Assert.Equal(Input.MD5("newpass1", false), Site.Scalar("select Password from NT_Admin where AdminID=@p0", id));

            // The main admin renames the account and ticks isLock; saving leads back to the admin
            // list, the new TrueName is stored, and the account's next login reports LockUser.
            Site a = Admin();
            Assert.Contains(name, a.Get("/system/admin/adminEdit.aspx?ID=" + id));
            Assert.Contains("adminEdit.aspx?ID=" + id, a.PostBack("/system/admin/adminEdit.aspx?ID=" + id, Site.Fields("TxtUserName", name, "TxtTrueName", "改名", "isLock", "on", "BtnSave", "保存")));
            Assert.Contains("/system/admin/list.aspx", a.Url);
            Assert.Equal("改名", Site.Scalar("select TrueName from NT_Admin where AdminID=@p0", id));
            Assert.Equal(EnumLoginState.LockUser, AdminLogin(new Site(), name, "newpass1"));
        }

        [Fact]
        public void AdminListsEditsRecommendsAndDeletesMembers()
        {
            string name = Site.Unique("mem");
            int uid = Site.NewUser(name, "pass123");
            Site a = Admin();
            // A name search lists the new member.
            Assert.Contains(name, a.PostBack("/system/user/index.aspx", Site.Fields("Key", name, "Button1", "搜索")));

            // The Recommended action with flag=1 sets isRec on the member's row.
            a.Get("/system/user/index.aspx?Type=Recommended&flag=1&id=" + uid);
            Assert.Equal(1, Site.Scalar("select isRec from NT_User where UserID=@p0", uid));

            // The edit form with an empty password field saves State 1 and 50 points, and the
            // reply page already shows the new points.
            string page = a.PostBack("/system/user/UserEdit.aspx?r=" + uid, Site.Fields("txtName", name, "txtEmail", name + "@example.com", "txtPwd", "", "radState", "1",
                "DrpProvince", "1", "DrpCity", "7", "integral", "50", "inteyb", "3", "Click", "9", "Button1", "保存"));
            Assert.Contains("50", page);
            Assert.Equal(1, Site.Scalar("select State from NT_User where UserID=@p0", uid));
            Assert.Equal(50, Site.Scalar("select integral from NT_User where UserID=@p0", uid));

            // The profile form writes QQ and gender 0 into the member's NT_UserInfo row.
            a.PostBack("/system/user/userBase.aspx?r=" + uid, Site.Fields("gender", "0", "txtBrith", "1990-05-06", "birthPrivacy", "1", "zodiac", "2", "selVocation", "1",
                "homeprovince", "1", "SelCity", "7", "txtQQ", "12345", "Button1", "保存"));
            Assert.Equal("12345", Site.Scalar("select QQ from NT_UserInfo where UserID=@p0", uid));
            Assert.Equal(0, Site.Scalar("select Sex from NT_UserInfo where UserID=@p0", uid));

            // A seeded top ad row is removed through adv.aspx, which reports success.
            Site.Scalar("insert into NT_UserAdv (UserID, AdvType, IsComm) values (@p0, 'top', 0)", uid);
            Assert.Contains("操作成功", a.Get("/system/user/adv.aspx?uID=" + uid + "&uName=" + name + "&Type=del&l=top"));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_UserAdv where UserID=@p0", uid));

            // The delete action in the query string removes the member row.
            a.Get("/system/user/index.aspx?Type=del&id=" + uid);
            Assert.Equal(0, Site.Scalar("select count(*) from NT_User where UserID=@p0", uid));
        }

        [Fact]
        public void MemberPagesNeedTheAdmin()
        {
            int uid = Site.NewUser(Site.Unique("mem"), "pass123");
            // Without an admin session the same delete request leaves the member row in place.
            new Site().Get("/system/user/index.aspx?Type=del&id=" + uid);
            Assert.Equal(1, Site.Scalar("select count(*) from NT_User where UserID=@p0", uid));
        }
        [Fact]
        public void AdminLocksCoversDeletesPhotosAndAlbums()
        {
            int uid = Site.NewUser(Site.Unique("alb"), "pass123");
            string title = Site.Unique("a");
            // An album with two photo rows; their lower and higher ids serve as the two photos.
            Site.Scalar("insert into NT_Album (UserID, Title, ImagesCount) values (@p0, @p1, 2)", uid, title);
            int album = Convert.ToInt32(Site.Scalar("select AlbumID from NT_Album where Title=@p0", title));
            Site.Scalar("insert into NT_Photo (AlbumID, UploadUser, FilePath, PhotoType) values (@p0, @p1, 'uploads/photo/none1.jpg', 1)", album, uid);
            Site.Scalar("insert into NT_Photo (AlbumID, UploadUser, FilePath, PhotoType) values (@p0, @p1, 'uploads/photo/none2.jpg', 1)", album, uid);
            int p1 = Convert.ToInt32(Site.Scalar("select min(PhotoID) from NT_Photo where AlbumID=@p0", album));
            int p2 = Convert.ToInt32(Site.Scalar("select max(PhotoID) from NT_Photo where AlbumID=@p0", album));

            Site a = Admin();
            Assert.Contains(title, a.Get("/system/album/index.aspx?key=" + title));
            // Each post sends the checked photo id together with the button that picks the action:
            // lock, unlock, set as cover, delete.
            a.PostBack("/system/album/photo.aspx", Site.Fields("albumchkedid", p1.ToString(), "lockPhoto", "锁定"));
            Assert.Equal(true, Site.Scalar("select IsLock from NT_Photo where PhotoID=@p0", p1));
            a.PostBack("/system/album/photo.aspx", Site.Fields("albumchkedid", p1.ToString(), "unlockPhoto", "解锁"));
            Assert.Equal(false, Site.Scalar("select IsLock from NT_Photo where PhotoID=@p0", p1));
            a.PostBack("/system/album/photo.aspx", Site.Fields("albumchkedid", p2.ToString(), "setCover", "设为封面"));
            Assert.Equal(true, Site.Scalar("select IsCover from NT_Photo where PhotoID=@p0", p2));
            a.PostBack("/system/album/photo.aspx", Site.Fields("albumchkedid", p1.ToString(), "delPhoto", "删除"));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_Photo where PhotoID=@p0", p1));

            // Deleting with nothing checked sends the browser back with DivErr in its URL; with
            // the album checked, the album row goes.
            a.PostBack("/system/album/index.aspx", Site.Fields("delAlbum", "删除所选相册"));
            Assert.Contains("DivErr=", a.Url);
            a.PostBack("/system/album/index.aspx", Site.Fields("albumchkedid", album.ToString(), "delAlbum", "删除所选相册"));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_Album where AlbumID=@p0", album));
        }

        [Fact]
        public void AdminSetsRegistrationSwitchWordsAndMailTemplate()
        {
            Site a = Admin();
            // The registration switch: radreg 0 makes Register show the closed notice, and the
            // finally sets it back to 1 whatever the assertion did.
            Assert.Contains("是否开启会员注册设置", a.Get("/system/sys/SysKey.aspx?type=2"));
            try
            {
                Assert.Contains("设置成功", a.PostBack("/system/sys/SysKey.aspx?type=2", Site.Fields("radreg", "0", "Button1", "保存")));
                Assert.Contains("管理员禁止注册", new Site().Get("/Register.aspx"));
            }
            finally { a.PostBack("/system/sys/SysKey.aspx?type=2", Site.Fields("radreg", "1", "Button1", "保存")); }
            Assert.DoesNotContain("管理员禁止注册", new Site().Get("/Register.aspx"));

            // the form saves the settings it was opened for, whatever another administrator opened since
            Dictionary<string, string> form = Site.Hidden(a.Get("/system/sys/SysKey.aspx?type=2"));
            Admin().Get("/system/sys/SysKey.aspx?type=0");
            form["radreg"] = "0";
            form["Button1"] = "保存";
            try
            {
                a.Post("/system/sys/SysKey.aspx?type=2", form);
                Assert.Contains("管理员禁止注册", new Site().Get("/Register.aspx"));
            }
            finally { a.PostBack("/system/sys/SysKey.aspx?type=2", Site.Fields("radreg", "1", "Button1", "保存")); }

            string words = Site.Unique("w");
            string page = a.Get("/system/sys/SysKey.aspx?type=0");
            // The current word list is taken from the txtKey textarea, HTML-decoded and trimmed,
            // then a unique word is appended after a bar; the saved page must show it, and the
            // finally saves the old list again.
            string old = System.Net.WebUtility.HtmlDecode(Regex.Match(page, "<textarea[^>]*id=\"txtKey\"[^>]*>([^<]*)</textarea>").Groups[1].Value).Trim();
            try { Assert.Contains(words, a.PostBack("/system/sys/SysKey.aspx?type=0", Site.Fields("txtKey", old + "|" + words, "Button1", "保存"))); }
            finally { a.PostBack("/system/sys/SysKey.aspx?type=0", Site.Fields("txtKey", old, "Button1", "保存")); }

            page = a.Get("/system/sys/Email.aspx");
            // The non-greedy pattern takes the whole template, newlines included; the template
            // must contain the {Content} placeholder, the saved page must show the appended word,
            // and the finally saves the old text again.
            string letter = System.Net.WebUtility.HtmlDecode(Regex.Match(page, "<textarea[^>]*id=\"txtContent\"[^>]*>([\\s\\S]*?)</textarea>").Groups[1].Value);
            Assert.Contains("{Content}", letter);
            try { Assert.Contains(words, a.PostBack("/system/sys/Email.aspx", Site.Fields("txtContent", letter + words, "Button1", "保存"))); }
            finally { a.PostBack("/system/sys/Email.aspx", Site.Fields("txtContent", letter, "Button1", "保存")); }
        }
        [Fact]
        public void AdminAddsMovieSortsPostersAndDeletes()
        {
            Site a = Admin();
            string sortName = Site.Unique("k");
            // The class is added through its form, its id is read back by name, and the add page
            // must offer it.
            a.PostBack("/system/movie/class.aspx", Site.Fields("ClassName", sortName, "Button1", "保存"));
            int sortID = Convert.ToInt32(Site.Scalar("select ID from NT_MovieSort where SortName=@p0", sortName));
            Assert.Contains(sortName, a.Get("/system/movie/add.aspx"));

            string title = Site.Unique("m");
            int movieID = Movie(a, title, sortID);
            // A movie added without a poster gets the shared default poster path.
            Assert.Equal("uploads/Movie/default.jpg", Site.Scalar("select PosterFile from NT_Movie where MovieID=@p0", movieID));
            Assert.Contains(title, a.Get("/system/movie/index.aspx?c=" + sortID));
            Assert.Contains(title, a.PostBack("/system/movie/index.aspx", Site.Fields("Key", title, "Button1", "搜索")));

            // A poster seeded locked shows as unreviewed; type=0 unlocks it, setpic copies its
            // file name into the movie, del removes its row, and a request without parameters gets
            // the parameter error.
            Site.Scalar("insert into NT_MoviePoster (MovieID, UserID, FileName, isLock) values (@p0, 0, 'uploads/movie/p.jpg', 1)", movieID);
            int poster = Convert.ToInt32(Site.Scalar("select ID from NT_MoviePoster where MovieID=@p0", movieID));
            Assert.Contains("未审核", a.Get("/system/movie/pic.aspx?movieid=" + movieID));
            a.Get("/system/movie/pic.aspx?movieid=" + movieID + "&action=lock&id=" + poster + "&type=0");
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("select isLock from NT_MoviePoster where ID=@p0", poster)));
            a.Get("/system/movie/pic.aspx?movieid=" + movieID + "&action=setpic&id=" + poster);
            Assert.Equal("uploads/movie/p.jpg", Site.Scalar("select PosterFile from NT_Movie where MovieID=@p0", movieID));
            a.Get("/system/movie/pic.aspx?movieid=" + movieID + "&action=del&id=" + poster);
            Assert.Equal(0, Site.Scalar("select count(*) from NT_MoviePoster where ID=@p0", poster));
            Assert.Contains("参数传递错误", a.Get("/system/movie/pic.aspx"));

            a.Get("/system/movie/index.aspx?action=del&id=" + movieID);
            Assert.Equal(0, Site.Scalar("select count(*) from NT_Movie where MovieID=@p0", movieID));
            // deleting a movie without a poster, then the class with its movies, keeps the shared default poster
            a.Get("/system/movie/index.aspx?action=del&id=" + Movie(a, Site.Unique("m"), sortID));
            int last = Movie(a, Site.Unique("m"), sortID);
            a.Get("/system/movie/class.aspx?Type=del&id=" + sortID);
            Assert.Equal(0, Site.Scalar("select count(*) from NT_MovieSort where ID=@p0", sortID));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_Movie where MovieID=@p0", last));
            // After the movie delete and the class delete, the default poster file must still
            // exist in the web project's uploads.
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../SollaDor.Web/src/uploads/Movie/default.jpg")));
        }

        // Adds a movie without a poster in the class on the admin's add page; gives its id.
        static int Movie(Site a, string title, int sortID)
        {
            // zt_dy and zt_url give one play source as a name$address line, with the second pair
            // left blank; the id is read back by title, so titles must be unique.
            a.PostBack("/system/movie/add.aspx", Site.Fields("Title", title, "Director", "导演", "Billing", "主演", "YearOnShow", "2020", "MovieSort", sortID.ToString(),
                "zt_dy", "youku", "zt_url", "高清$http://v.example/1", "zt_dy1", "", "zt_url1", "", "Gut", "剧情", "Button1", "添加"));
            return Convert.ToInt32(Site.Scalar("select MovieID from NT_Movie where Title=@p0", title));
        }
        [Fact]
        public void AdminMenuEntriesOpen()
        {
            Site a = Admin();
            // Each back-office section is opened in turn and must answer with status 200.
            foreach (string path in new[] { "album", "mood", "news", "group", "gift", "movie", "sys/gbook.aspx", "user", "ask", "app", "sys", "help", "admin" })
            {
                a.Get("/system/" + path);
                Assert.Equal(200, a.Status);
            }
        }

        [Fact]
        public void AdminLocksAppsAndPassesDevelopers()
        {
            int uid = Site.NewUser(Site.Unique("dev"), "pass123");
            string name = Site.Unique("app");
            // An app seeded with ToAdmin 1 and a developer request that is not enabled.
            Site.Scalar("insert into App_App (AppName, Description, UserID, ToAdmin, mobile, tel, email) values (@p0, 'd', @p1, 1, '', '', '')", name, uid);
            int app = Site.ScalarInt("select AppID from App_App where AppName=@p0", name);
            Site.Scalar("insert into App_Developer (UserID, Enabled) values (@p0, 0)", uid);
            int dev = Site.ScalarInt("select ID from App_Developer where UserID=@p0", uid);
            Site a = Admin();
            Assert.Contains(name, a.Get("/system/app/index.aspx?key=" + name));
            Assert.Contains(name, a.Get("/system/app/appmore.aspx?id=" + app));
            // Lock sets IsLock to 1 and back to 0; pass reports the developer as opened; del
            // removes the request row and then the app row.
            a.Get("/system/app/index.aspx?type=lock&value=1&id=" + app);
            Assert.Equal(1, Site.ScalarInt("select IsLock from App_App where AppID=@p0", app));
            a.Get("/system/app/index.aspx?type=lock&value=0&id=" + app);
            Assert.Equal(0, Site.ScalarInt("select IsLock from App_App where AppID=@p0", app));
            Assert.Contains("已开通", a.Get("/system/app/devrequest.aspx?type=pass&value=1&id=" + dev));
            a.Get("/system/app/devrequest.aspx?type=del&id=" + dev);
            Assert.Equal(0, Site.ScalarInt("select count(*) from App_Developer where ID=@p0", dev));
            a.Get("/system/app/index.aspx?type=del&id=" + app);
            Assert.Equal(0, Site.ScalarInt("select count(*) from App_App where AppID=@p0", app));
        }

        [Fact]
        public void AdminAddsAndDeletesAskCategories()
        {
            Site a = Admin();
            string top = Site.Unique("c"), sub = Site.Unique("c");
            // A top class with ParentID 0, then a subclass posted under the top class's id;
            // deleting the top class by id removes its row.
            a.PostBack("/system/ask/index.aspx", Site.Fields("ParentID", "0", "ClassName", top, "Button1", "添加"));
            int topID = Site.ScalarInt("select ID from NT_askClass where ClassName=@p0", top);
            a.PostBack("/system/ask/index.aspx", Site.Fields("ParentID", topID.ToString(), "ClassName", sub, "Button1", "添加"));
            Assert.Equal(topID, Site.ScalarInt("select ParentID from NT_askClass where ClassName=@p0", sub));
            Assert.Contains(sub, a.Get("/system/ask/index.aspx"));
            a.Get("/system/ask/index.aspx?Type=del&id=" + topID);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_askClass where ID=@p0", topID));
        }

        [Fact]
        public void AdminEditsLocksAndDeletesGiftsAndClasses()
        {
            Site a = Admin();
            string cls = Site.Unique("g");
            a.PostBack("/system/gift/class.aspx", Site.Fields("ClassName", cls, "Button1", "保存"));
            int classID = Site.ScalarInt("select ID from NT_GiftClass where CName=@p0", cls);
            string gift = Site.Unique("g");
            Site.Scalar("insert into NT_Gift (GName, Picture, point, Content, ClassID) values (@p0, 'g.gif', 5, 'x', @p1)", gift, classID);
            int giftID = Site.ScalarInt("select ID from NT_Gift where GName=@p0", gift);
            // Adding a gift without a picture is refused.
            Assert.Contains("请选择图片", a.PostBack("/system/gift/add.aspx", Site.Fields("gName", "new", "point", "1", "Content", "", "ClassID", classID.ToString(), "Button1", "保存")));
            // Editing an existing gift without a picture keeps its stored Picture and saves the
            // new name and point value.
            a.PostBack("/system/gift/add.aspx?ID=" + giftID, Site.Fields("gName", gift + "x", "point", "9", "Button1", "保存"));
            Assert.Equal(9, Site.ScalarInt("select point from NT_Gift where ID=@p0", giftID));
            Assert.Equal("g.gif", Site.Scalar("select Picture from NT_Gift where ID=@p0", giftID));
            Assert.Contains(gift + "x", a.Get("/system/gift/index.aspx?c=" + classID));
            // Lock with value 1, then delete the gift, then its class, each through query-string
            // actions.
            a.Get("/system/gift/index.aspx?Type=Lock&value=1&id=" + giftID);
            Assert.Equal(1, Site.ScalarInt("select isLock from NT_Gift where ID=@p0", giftID));
            a.Get("/system/gift/index.aspx?Type=del&id=" + giftID);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Gift where ID=@p0", giftID));
            a.Get("/system/gift/class.aspx?Type=del&id=" + classID);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_GiftClass where ID=@p0", classID));
        }

        [Fact]
        public void AdminRecommendsAndDeletesGroups()
        {
            int uid = Site.NewUser(Site.Unique("grp"), "pass123");
            string name = Site.Unique("G");
            // A group seeded with one member; a search lists it, isRec with st=1 recommends it,
            // and del reports success and removes the row.
            Site.Scalar("insert into NT_UserGroup (GroupName, UserID, Members, Portrait) values (@p0, @p1, 1, 'template/images/grouppic.jpg')", name, uid);
            int gid = Site.ScalarInt("select GroupID from NT_UserGroup where GroupName=@p0", name);
            Site a = Admin();
            Assert.Contains(name, a.PostBack("/system/group/index.aspx", Site.Fields("Key", name, "Button1", "搜索")));
            a.Get("/system/group/index.aspx?action=isRec&st=1&id=" + gid);
            Assert.Equal(1, Site.ScalarInt("select isRec from NT_UserGroup where GroupID=@p0", gid));
            Assert.Contains("删除群组成功", a.Get("/system/group/index.aspx?action=del&id=" + gid));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_UserGroup where GroupID=@p0", gid));
        }

        [Fact]
        public void AdminSearchesAndDeletesHelp()
        {
            string title = Site.Unique("h");
            // A help entry seeded directly is found by title search and removed through the del
            // action.
            Site.Scalar("insert into NT_Help (SN, Title, Content) values ('1', @p0, 'x')", title);
            int id = Site.ScalarInt("select ID from NT_Help where Title=@p0", title);
            Site a = Admin();
            Assert.Contains(title, a.PostBack("/system/help/index.aspx", Site.Fields("Key", title, "Button1", "搜索")));
            a.Get("/system/help/index.aspx?Type=del&id=" + id);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Help where ID=@p0", id));
        }

        [Fact]
        public void AdminWritesAndEditsHelp()
        {
            string title = Site.Unique("帮助"), title2 = Site.Unique("帮助");
            Site a = Admin(), u = new Site();
            Assert.Contains("add.aspx", a.Get("/system/help/index.aspx"));
            // Content is stored as HTML and served unchanged on the public help page, where a
            // title search links to the entry.
            a.PostBack("/system/help/add.aspx", Site.Fields("TxtSN", "hl1", "TxtTitle", title, "TxtContent", "<p>正文一</p>", "Button1", "保存"));
            int id = Site.ScalarInt("select ID from NT_Help where Title=@p0", title);
            Assert.Contains("index.aspx?r=" + id, u.Get("/help/index.aspx?key=" + Uri.EscapeDataString(title)));
            Assert.Contains("<p>正文一</p>", u.Get("/help/index.aspx?r=" + id));

            // The admin search links to the edit page, which prefills the title; saving by id
            // changes title and content, and both show on the public pages.
            Assert.Contains("add.aspx?id=" + id, a.PostBack("/system/help/index.aspx", Site.Fields("Key", title, "Button1", "搜索")));
            Assert.Contains("value=\"" + title + "\"", a.Get("/system/help/add.aspx?id=" + id));
            a.PostBack("/system/help/add.aspx?id=" + id, Site.Fields("TxtSN", "hl1", "TxtTitle", title2, "TxtContent", "<p>正文二</p>", "Button1", "保存"));
            Assert.Contains("<p>正文二</p>", u.Get("/help/index.aspx?r=" + id));
            Assert.Contains(title2, u.Get("/help/index.aspx?key=" + Uri.EscapeDataString(title2)));
        }

        [Fact]
        public void AdminSearchesAndRecommendsMoods()
        {
            int uid = Site.NewUser(Site.Unique("md"), "pass123");
            string text = Site.Unique("mood");
            Site.Scalar("insert into NT_Mood (UserID, Content) values (@p0, @p1)", uid, text);
            int id = Site.ScalarInt("select ID from NT_Mood where Content=@p0", text);
            Site a = Admin();
            // The search form with Condtion 2 and the mood text as Key lists the mood; isRec=1
            // then marks it recommended.
            Assert.Contains(text, a.PostBack("/system/mood/index.aspx", Site.Fields("Condtion", "2", "Key", text, "Order", "1", "BtnSearch", "搜索")));
            a.Get("/system/mood/index.aspx?isRec=1&id=" + id);
            Assert.Equal(1, Site.ScalarInt("select isRec from NT_Mood where ID=@p0", id));
        }

        [Fact]
        public void AdminAddsEditsNewsAndClasses()
        {
            Site a = Admin();
            string cls = Site.Unique("n");
            a.PostBack("/system/news/class.aspx", Site.Fields("ClassName", cls, "Button1", "保存"));
            int classID = Site.ScalarInt("select ID from NT_Newsclass where className=@p0", cls);
            string title = Site.Unique("t");
            // A news item is posted into the new class; the page must answer 200 and the item is
            // stored under that class.
            a.PostBack("/system/news/add.aspx", Site.Fields("TxtTitle", title, "TxtClassID", classID.ToString(), "TxtContent", "正文", "TxtCreatTime", DateTime.Now.ToString(), "TxtClick", "0", "Button1", "保存"));
            Assert.Equal(200, a.Status);
            int id = Site.ScalarInt("select ID from NT_News where Title=@p0", title);
            Assert.Equal(classID, Site.ScalarInt("select ClassID from NT_News where ID=@p0", id));
            Assert.Contains(title, a.Get("/system/news/add.aspx?r=" + id));
            // The edit post, sent without content, changes the title, and deleting the class
            // removes its row.
            a.PostBack("/system/news/add.aspx?r=" + id, Site.Fields("TxtTitle", title + "x", "TxtClassID", classID.ToString(), "Button1", "保存"));
            Assert.Equal(title + "x", Site.Scalar("select Title from NT_News where ID=@p0", id));
            a.Get("/system/news/class.aspx?Type=del&id=" + classID);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Newsclass where ID=@p0", classID));
        }

        [Fact]
        public void AdminAddsLocksAndDeletesRegions()
        {
            Site a = Admin();
            string name = Site.Unique("r");
            // A region added under ParentID 1 through the query string; a second add with the same
            // name is refused without creating a duplicate.
            a.Get("/system/sys/areaadd.aspx?Type=Add&ParentID=1&name=" + name);
            int id = Site.ScalarInt("select ID from NT_Dict_Area where Name=@p0", name);
            Assert.Equal(1, Site.ScalarInt("select ParentID from NT_Dict_Area where ID=@p0", id));
            Assert.Contains("地区名称已经存在", a.Get("/system/sys/areaadd.aspx?Type=Add&ParentID=1&name=" + name));
            Assert.Equal(1, Site.ScalarInt("select count(*) from NT_Dict_Area where Name=@p0", name));
            // After the Lock action the row reads IsLock true.
            a.Get("/system/sys/Area.aspx?Type=Lock&value=0&id=" + id);
            Assert.Equal(true, Site.Scalar("select IsLock from NT_Dict_Area where ID=@p0", id));
            // Deleting region 1 is refused with a message; the new region is deleted and the
            // browser ends up back on Area.aspx.
            Assert.Contains("不能删除", a.Get("/system/sys/Area.aspx?Type=del&id=1"));
            a.Get("/system/sys/Area.aspx?Type=del&id=" + id);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Dict_Area where ID=@p0", id));
            Assert.Contains("/Area.aspx", a.Url);

            // the next page of a search lists the rest of what it found
            string key = Site.Unique("rs");
            // Twenty-one names share the key, so the search has a second page; following its
            // Page=2 link must list exactly one of them (21 found, 20 on the first page). The rows
            // are removed before asserting.
            for (int i = 0; i < 21; i++) Site.Scalar("insert into NT_Dict_Area (ParentID, Name) values (1, @p0)", key + i);
            string found = a.PostBack("/system/sys/Area.aspx", Site.Fields("Key", key, "Button1", "搜索"));
            string next = a.Get("/system/sys/" + WebUtility.HtmlDecode(Regex.Match(found, "href=\"([^\"]*Page=2)\"").Groups[1].Value));
            Site.Scalar("delete from NT_Dict_Area where Name like @p0", key + "%");
            Assert.Single(Regex.Matches(next, ">" + key + "\\d+<"));
        }

        [Fact]
        public void AdminAddsEditsLocksAndDeletesVocations()
        {
            Site a = Admin();
            string name = Site.Unique("v");
            // Flag=0 adds a vocation and refuses a duplicate name; Flag=1 with ID and Name renames
            // it; Lock with value 1 sets IsLock, then del removes it.
            a.PostBack("/system/sys/VoAdd.aspx?Flag=0", Site.Fields("txtVocationName", name, "Button1", "保存"));
            int id = Site.ScalarInt("select ID from NT_Dict_Vocation where Name=@p0", name);
            Assert.Contains("已经存在", a.PostBack("/system/sys/VoAdd.aspx?Flag=0", Site.Fields("txtVocationName", name, "Button1", "保存")));
            a.PostBack("/system/sys/VoAdd.aspx?Flag=1&ID=" + id + "&Name=" + name, Site.Fields("txtVocationName", name + "x", "Button1", "保存"));
            Assert.Equal(name + "x", Site.Scalar("select Name from NT_Dict_Vocation where ID=@p0", id));
            a.Get("/system/sys/vo.aspx?Type=Lock&value=1&id=" + id);
            Assert.Equal(true, Site.Scalar("select IsLock from NT_Dict_Vocation where ID=@p0", id));
            a.Get("/system/sys/vo.aspx?Type=del&id=" + id);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_Dict_Vocation where ID=@p0", id));
        }

        [Fact]
        public void AdminRepliesToAMembersMessage()
        {
            int uid = Site.NewUser(Site.Unique("gb"), "pass123");
            string text = Site.Unique("msg");
            // A message from the member with RecID -1; the admin's reply is stored as a row with
            // SendID -1 whose RecID is the member, and the edit page without an id gets the
            // parameter error.
            Site.Scalar("insert into NT_Gbook (SendID, RecID, ParentID, Content) values (@p0, -1, 0, @p1)", uid, text);
            int id = Site.ScalarInt("select ID from NT_Gbook where Content=@p0", text);
            Site a = Admin();
            Assert.Contains("gbookedit.aspx?id=" + id, a.Get("/system/sys/gbook.aspx"));
            Assert.Contains(text, a.Get("/system/sys/gbookedit.aspx?id=" + id));
            a.PostBack("/system/sys/gbookedit.aspx?id=" + id, Site.Fields("ReplyContent", "回复" + text, "Button1", "回复"));
            Assert.Equal(uid, Site.ScalarInt("select RecID from NT_Gbook where SendID=-1 and Content=@p0", "回复" + text));
            Assert.Contains("参数传递错误", a.Get("/system/sys/gbookedit.aspx"));
        }

        [Fact]
        public void AdminAddsLocksAndDeletesSpaceTemplates()
        {
            Site a = Admin();
            string name = Site.Unique("tp");
            // A template is added, its TPath edited to blue, then locked and deleted through r
            // actions on the index page.
            a.PostBack("/system/sys/spaceedit.aspx", Site.Fields("TName", name, "TPath", "default", "IPoint", "0", "GPoint", "0", "UserNumber", "0", "Button1", "保存"));
            int id = Site.ScalarInt("select ID from NT_SpaceTemplate where TName=@p0", name);
            a.PostBack("/system/sys/spaceedit.aspx?r=edit&id=" + id, Site.Fields("TName", name, "TPath", "blue", "Button1", "保存"));
            Assert.Equal("blue", Site.Scalar("select TPath from NT_SpaceTemplate where ID=@p0", id));
            a.Get("/system/sys/index.aspx?r=islock&id=" + id);
            Assert.Equal(1, Site.ScalarInt("select IsLock from NT_SpaceTemplate where ID=@p0", id));
            a.Get("/system/sys/index.aspx?r=del&id=" + id);
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_SpaceTemplate where ID=@p0", id));

            // more than twenty templates: the list pages through them
            for (int i = 0; i < 21; i++) Site.Scalar("insert into NT_SpaceTemplate (TName,TPath) values (@p0,'default')", name + "_" + i);
            try
            {
                Assert.Contains("index.aspx?Page=2", a.Get("/system/sys/index.aspx"));
                Assert.Contains(name + "_0", a.Get("/system/sys/index.aspx?Page=2"));
            }
            finally { Site.Scalar("delete from NT_SpaceTemplate where TName like @p0", name + "%"); }
        }
    }
}
