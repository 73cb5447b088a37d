/*
 * Exercises the album and photo pages of the web site end to end. Each test creates its own users,
 * albums and photos through the Member, Album and Photo helpers, drives the pages over HTTP with
 * Site, and then checks both the returned HTML and the database rows through Site.Scalar. Upload
 * and SavePicture build raw multipart and SOAP requests where a plain form post is not enough.
 * Tests that upload also look for the stored files under the Web folder, so the site must write
 * into that source tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using SollaDor.Model;
using Xunit;

namespace SollaDor.Tests
{
    public class AlbumTests
    {
        /// <summary>
        /// Climbs four levels up from the test binaries' directory to the web project's src folder.
        /// File checks append "uploads/", a size folder and the photo's FilePath to it.
        /// </summary>
        static readonly string Web = AppDomain.CurrentDomain.BaseDirectory + "/../../../../SollaDor.Web/src/";

        [Fact]
        public void MemberCreatesAlbumAndLandsOnUpload()
        {
            Site s = Member(out int uid);
            string title = Site.Unique("album");
            // The "attr" field is stored as the album's Privacy, which is checked below. An empty
            // groupid gives a personal album. After the post, s.Url holds the page the site
            // redirected to.
            string page = s.Post("/user/Album/AlbumAdd.aspx", new Dictionary<string, string> { { "title", title }, { "desc", "trip" }, { "attr", "3" }, { "groupid", "" } });
            // A new album sends the member on to the upload page. The URL is lowered so that the
            // check does not depend on the page name's casing.
            Assert.Contains("/album/photoadd.aspx", s.Url.ToLower());
            Assert.Contains(title, page);
            Assert.Equal(3, Site.Scalar("select Privacy from NT_Album where UserID=@p0 and Title=@p1", uid, title));

            // The empty title is rejected. The error shows up on the next GET of the form, and the
            // count stays at 1 because Member adds only a head picture (album 0), never an album.
            s.Post("/user/Album/AlbumAdd.aspx", new Dictionary<string, string> { { "title", "" }, { "desc", "x" }, { "attr", "0" }, { "groupid", "" } });
            Assert.Contains("相册的名称不能为空", s.Get("/user/Album/AlbumAdd.aspx"));
            Assert.Equal(1, Site.Scalar("select count(*) from NT_Album where UserID=@p0", uid));
            // The group album form carries the groupid from the query into a form field.
            Assert.Contains("name=\"groupid\" value=\"7\"", s.Get("/home/album/groupalbumnew.aspx?groupid=7"));
        }

        [Fact]
        public void OwnerEditsAlbumOthersCannot()
        {
            Site s = Member(out int uid);
            int album = Album(uid, 0);
            // The edit page takes the album id in r. "attr" 2 becomes Privacy 2.
            string page = s.PostBack("/home/album/AlbumEdit.aspx?r=" + album, new Dictionary<string, string> { { "title", "renamed" }, { "desc", "new desc" }, { "attr", "2" } });
            Assert.Contains("修改相册成功", page);
            Assert.Equal("renamed", Site.Scalar("select Title from NT_Album where AlbumID=@p0", album));
            Assert.Equal(2, Site.Scalar("select Privacy from NT_Album where AlbumID=@p0", album));

            // On the edit page the empty-title error comes back in the same response rather than
            // on a later GET.
            Assert.Contains("相册的名称不能为空", s.PostBack("/home/album/AlbumEdit.aspx?r=" + album, new Dictionary<string, string> { { "title", "" }, { "desc", "" }, { "attr", "0" } }));
            Site other = Member(out int oid);
            // A second member who opens someone else's album gets the not-yours message instead of
            // the form.
            Assert.Contains("不是你的相册", other.Get("/home/album/AlbumEdit.aspx?r=" + album));
        }

        [Fact]
        public void OwnerDeletesAlbumWithPhotosOthersCannot()
        {
            Site s = Member(out int uid);
            int album = Album(uid, 0);
            int photo = Photo(uid, album, 1);
            Site other = Member(out int oid);
            // A delete by a non-owner returns the failure text, and the album row is still present
            // afterwards.
            Assert.Contains("删除失败", other.Get("/Inc/Ajax/AlbumOperator.aspx?action=del&r=" + album));
            Assert.Equal(1, Site.Scalar("select count(*) from NT_Album where AlbumID=@p0", album));

            // The owner's delete answers with a script redirect and removes the album together
            // with its photo rows.
            Assert.Contains("location.href", s.Get("/Inc/Ajax/AlbumOperator.aspx?action=del&r=" + album));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_Album where AlbumID=@p0", album));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_Photo where PhotoID=@p0", photo));
        }

        [Fact]
        public void MemberUploadsPicturesWithAllSizes()
        {
            Site s = Member(out int uid);
            int album = Album(uid, 0);
            // Sends two 700x500 pictures, a JPEG and a PNG, and gets back the absolute redirect
            // target, which should be the caption editor for this album.
            string to = Upload(s, "/home/album/PhotoAdd.aspx?r=" + album, "a.jpg", "b.png");
            Assert.Contains("photoedit.aspx?r=" + album, to);
            Assert.Contains("caption[", s.Get(to));
            // ImagesCount counts both uploads.
            Assert.Equal(2, Site.Scalar("select ImagesCount from NT_Album where AlbumID=@p0", album));
            // Width 700 and Height 500 match the pictures made by Picture. The stored FilePath
            // names the same file in every size folder.
            string file = (string)Site.Scalar("select FilePath from NT_Photo where AlbumID=@p0 and Width=700 and Height=500", album);
            foreach (string dir in new[] { "photo/org", "photo/0", "photo/1", "photo/2", "photo/6", "head/1", "head/2", "head/3", "head/4" })
                Assert.True(File.Exists(Web + "uploads/" + dir + "/" + file), dir);
            // Size folder 2 holds the copy scaled to 200 pixels wide.
            using (Image small = Image.FromFile(Web + "uploads/photo/2/" + file))
                Assert.Equal(200, small.Width);

            // A .txt file is sent as plain text, so the page the upload redirects to shows the
            // failure message, and the album still holds only the two earlier photos.
            Assert.Contains("上传图片不成功", s.Get(Upload(s, "/home/album/PhotoAdd.aspx?r=" + album, "c.txt")));
            Assert.Equal(2, Site.Scalar("select count(*) from NT_Photo where AlbumID=@p0", album));
        }

        [Fact]
        public void GroupMembersUploadToGroupAlbumOthersCannot()
        {
            Member(out int owner);
            // The group is inserted directly. "select @@IDENTITY" returns the new GroupID, which
            // Album then attaches to the album.
            int group = Convert.ToInt32(Site.Scalar("insert into NT_UserGroup(GroupName,UserID) values(@p0,@p1);select @@IDENTITY", Site.Unique("g"), owner));
            int album = Album(owner, group);
            Site member = Member(out int mid);
            // A GroupMember row with Grade 2 lets this member upload to the group's album. Their
            // upload then redirects to the album view with the album in r[1].
            Site.Scalar("insert into NT_GroupMember(GroupID,UserID,Grade) values(@p0,@p1,2)", group, mid);
            Assert.Contains("albumview.aspx?r[1]=" + album, Upload(member, "/home/album/PhotoAdd.aspx?r=" + album, "a.jpg").ToLower());
            Assert.Equal(1, Site.Scalar("select count(*) from NT_Photo where AlbumID=@p0 and UploadUser=@p1", album, mid));

            Site other = Member(out int oid);
            // Someone outside the group is turned away on the upload page itself.
            Assert.Contains("没有权限增加照片", other.Get("/home/album/PhotoAdd.aspx?r=" + album));
        }

        [Fact]
        public void OwnerBatchEditsPhotosOthersCannot()
        {
            Site s = Member(out int uid);
            int album = Album(uid, 0);
            int p1 = Photo(uid, album, 1), p2 = Photo(uid, album, 1);
            // The fields are keyed by photo id: formphotoids lists the ids the form covers, and
            // the caption, cover and delete fields name individual photos. This single post
            // captions p2, makes p2 the cover and deletes p1.
            string page = s.PostBack("/home/album/PhotoEdit.aspx?r=" + album, new Dictionary<string, string> {
                { "formphotoids", p1 + "," + p2 }, { "caption[" + p2 + "]", "sunset" }, { "coverid", p2.ToString() }, { "delete[" + p1 + "]", p1.ToString() } });
            Assert.Contains("图片操作成功", page);
            Assert.Equal("sunset", Site.Scalar("select Description from NT_Photo where PhotoID=@p0", p2));
            Assert.Equal(true, Site.Scalar("select IsCover from NT_Photo where PhotoID=@p0", p2));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_Photo where PhotoID=@p0", p1));

            Site other = Member(out int oid);
            // The other member posts to their own album's edit page but names p2 from s's album.
            // The rejection and the unchanged caption show that the page checks ownership of the
            // photos themselves, not only of the album in r.
            page = other.PostBack("/home/album/PhotoEdit.aspx?r=" + Album(oid, 0), new Dictionary<string, string> { { "formphotoids", p2.ToString() }, { "caption[" + p2 + "]", "mine" } });
            Assert.Contains("不是你的相册", page);
            Assert.Equal("sunset", Site.Scalar("select Description from NT_Photo where PhotoID=@p0", p2));
        }

        [Fact]
        public void OwnerEditsOnePhotoAndSetsHeadPicture()
        {
            Site s = Member(out int uid);
            int album = Album(uid, 0), album2 = Album(uid, 0);
            int photo = Photo(uid, album, 1);
            // sPhotoEdit edits a single photo. The ab field moves it into album2, and the page
            // echoes the new caption back.
            string page = s.Post("/home/album/sPhotoEdit.aspx?r=" + photo, new Dictionary<string, string> {
                { "caption[" + photo + "]", "beach" }, { "ab[" + photo + "]", album2.ToString() }, { "coverid", photo.ToString() } });
            Assert.Contains("编辑成功", page);
            Assert.Contains("beach", page);
            Assert.Equal(album2, Site.Scalar("select AlbumID from NT_Photo where PhotoID=@p0", photo));

            // Adds a second head picture. The smallest type 0 PhotoID for the user is then the one
            // Member added, and sethead stores that id as the user's Portrait.
            Photo(uid, 0, 0);
            int first = Convert.ToInt32(Site.Scalar("select min(PhotoID) from NT_Photo where UploadUser=@p0 and PhotoType=0", uid));
            Assert.Contains("设置头像成功", s.Get("/home/album/sPhotoEdit.aspx?action=sethead&r=" + first));
            Assert.Equal(first, Site.Scalar("select Portrait from NT_User where UserID=@p0", uid));
        }

        [Fact]
        public void AlbumViewShowsPhotosAndTagsWithinPrivacy()
        {
            Site s = Member(out int uid);
            int album = Album(uid, 0);
            int photo = Photo(uid, album, 1);
            string friend = Site.Unique("f"), second = Site.Unique("f");
            Lasso(photo, uid, Site.NewUser(friend, "pass123"));
            Lasso(photo, uid, Site.NewUser(second, "pass123"));
            string file = (string)Site.Scalar("select FilePath from NT_Photo where PhotoID=@p0", photo);
            // A Site that has not logged in sees the album at its default privacy, including the
            // size 2 image and both lassoed user names.
            string page = new Site().Get("/home/album/AlbumView.aspx?r[1]=" + album);
            Assert.Contains("/uploads/photo/2/" + file, page);
            Assert.Contains("相册中有", page);
            Assert.Contains(friend, page);
            Assert.Contains(second, page);

            // a member of the same network sees a network album, a friend a friends-only one
            Site other = Member(out int oid);
            // Privacy 1 lets a member from outside the album see it.
            Site.Scalar("update NT_Album set Privacy=1 where AlbumID=@p0", album);
            Assert.Contains("/uploads/photo/2/" + file, other.Get("/home/album/AlbumView.aspx?r[1]=" + album));
            Site.Scalar("update NT_Album set Privacy=2 where AlbumID=@p0", album);
            // With Privacy 2 a non-friend sees the friends-only message. Inserting NT_Friend rows
            // in both directions makes that member a friend, and the photo then shows.
            Assert.Contains("设置为好友才可见", other.Get("/home/album/AlbumView.aspx?r[1]=" + album));
            Site.Scalar("insert into NT_Friend(UserID,FriendID) values(@p0,@p1)", uid, oid);
            Site.Scalar("insert into NT_Friend(UserID,FriendID) values(@p0,@p1)", oid, uid);
            Assert.Contains("/uploads/photo/2/" + file, other.Get("/home/album/AlbumView.aspx?r[1]=" + album));
            Site.Scalar("update NT_Album set Privacy=3 where AlbumID=@p0", album);
            // Privacy 3 shuts out even a friend, but the owner still sees the photo.
            Assert.Contains("相册主人设置了照片仅为自己查看", other.Get("/home/album/AlbumView.aspx?r[1]=" + album));
            Assert.Contains("/uploads/photo/2/" + file, s.Get("/home/album/AlbumView.aspx?r[1]=" + album));
        }

        [Fact]
        public void HeadAlbumListsHeadPictures()
        {
            Site s = Member(out int uid);
            // Member has already added one head picture, so this is the second. PhotoView with
            // only r[0] numbers the photo among the head pictures, giving 2 of 2.
            int second = Photo(uid, 0, 0);
            Assert.Contains("第2张，共2张", s.Get("/home/album/PhotoView.aspx?r[0]=" + second));
            string page = s.Get("/home/album/HeadAlbum.aspx");
            Assert.Contains("2张照片", page);
            // The head album links to the head/2 size, and another member can open it for this
            // user by passing the user id in r[0].
            Assert.Contains("/uploads/head/2/", page);
            string name = (string)Site.Scalar("select UserName from NT_User where UserID=@p0", uid);
            Assert.Contains(name + "的头像相册", Member(out int oid).Get("/home/album/headalbum.aspx?r[0]=" + uid));
        }

        [Fact]
        public void PhotoViewShowsNeighboursTagsAndCountsViews()
        {
            Site s = Member(out int uid);
            int album = Album(uid, 0);
            // The three photos are added in order, so viewing p2 must link to p1 and p3 as its
            // neighbours.
            int p1 = Photo(uid, album, 1), p2 = Photo(uid, album, 1), p3 = Photo(uid, album, 1);
            string friend = Site.Unique("f");
            Lasso(p2, uid, Site.NewUser(friend, "pass123"));
            string page = s.Get("/home/album/PhotoView.aspx?r[0]=" + p2 + "&r[1]=" + album);
            Assert.Contains("PhotoView.aspx?r[0]=" + p1 + "&", page);
            Assert.Contains("PhotoView.aspx?r[0]=" + p3 + "&", page);
            Assert.Contains("照片中有", page);
            Assert.Contains(friend, page);
            // One view of p2 raises its Views to 1.
            Assert.Equal(1, Site.Scalar("select Views from NT_Photo where PhotoID=@p0", p2));

            Site.Scalar("update NT_Album set Privacy=2 where AlbumID=@p0", album);
            // Privacy 2 hides the single photo page from a non-friend.
            Assert.Contains("为好友后可查看", Member(out int oid).Get("/home/album/PhotoView.aspx?r[0]=" + p2 + "&r[1]=" + album));
        }

        [Fact]
        public void MembersWithoutHeadPictureEachSeeTenPhotos()
        {
            // Here the viewers come from LoginNewMember rather than Member, so no head picture is
            // added for them. Eleven photos let one viewer exceed a limit of ten.
            Member(out int uid);
            int album = Album(uid, 0);
            List<int> photos = new List<int>();
            for (int i = 0; i < 11; i++) photos.Add(Photo(uid, album, 1));
            Site a = new Site(), b = new Site();
            a.LoginNewMember(Site.Unique("pv"));
            b.LoginNewMember(Site.Unique("pv"));
            // Viewer a opens photos 0 to 9 with no limit text. Viewer b's first view is also free,
            // which shows that the limit is counted per viewer. Viewer a's eleventh view then gets
            // the ten-photo message.
            for (int i = 0; i < 10; i++) Assert.DoesNotContain("只能查看", a.Get("/home/album/PhotoView.aspx?r[0]=" + photos[i] + "&r[1]=" + album));
            Assert.DoesNotContain("只能查看", b.Get("/home/album/PhotoView.aspx?r[0]=" + photos[10] + "&r[1]=" + album));
            Assert.Contains("只能查看10张相片", a.Get("/home/album/PhotoView.aspx?r[0]=" + photos[10] + "&r[1]=" + album));
        }

        [Fact]
        public void MemberCommentsOnPhotoWithinPrivacy()
        {
            Member(out int uid);
            int album = Album(uid, 0);
            int photo = Photo(uid, album, 1);
            Site other = Member(out int oid);
            // The comment shows on the returned page and raises the photo's Comments counter to 1.
            string page = other.Post("/home/album/PhotoCommentAdd.aspx?r=" + photo, new Dictionary<string, string> { { "body", "lovely colours" } });
            Assert.Contains("lovely colours", page);
            Assert.Equal(1, Site.Scalar("select count(*) from NT_PhotoComment where PhotoID=@p0 and UserID=@p1", photo, oid));
            Assert.Equal(1, Site.Scalar("select Comments from NT_Photo where PhotoID=@p0", photo));

            Site.Scalar("update NT_Album set Privacy=3 where AlbumID=@p0", album);
            // Once the album is private (Privacy 3), the second comment is not stored and the
            // count stays at 1.
            other.Post("/home/album/PhotoCommentAdd.aspx?r=" + photo, new Dictionary<string, string> { { "body", "again" } });
            Assert.Equal(1, Site.Scalar("select count(*) from NT_PhotoComment where PhotoID=@p0", photo));
        }

        [Fact]
        public void TagPagesListTaggedPhotos()
        {
            Site s = Member(out int uid);
            Site friend = Member(out int fid);
            // Both friendship rows are inserted in one Scalar call: the two statements share @p0
            // and @p1 in swapped order.
            Site.Scalar("insert into NT_Friend(UserID,FriendID) values(@p0,@p1);insert into NT_Friend(UserID,FriendID) values(@p1,@p0)", uid, fid);
            int photo = Photo(uid, Album(uid, 0), 1);
            Lasso(photo, uid, fid);
            // quan.aspx with r lists the photos the given user is lassoed in, and a=all gives the
            // owner's list. The two checks differ in the case of "Photoview" because Contains is
            // case-sensitive.
            Assert.Contains("Photoview.aspx?r[0]=" + photo + "\"", friend.Get("/home/album/quan.aspx?r=" + fid));
            string page = s.Get("/home/album/quan.aspx?a=all");
            Assert.Contains("photoview.aspx?r[0]=" + photo + "\"", page);
            Assert.Contains("被圈的照片", page);
        }

        [Fact]
        public void MemberTagsFriendOnPhotoAndDeletesTheTag()
        {
            Site s = Member(out int uid);
            Site friend = Member(out int fid);
            Site.Scalar("insert into NT_Friend(UserID,FriendID) values(@p0,@p1);insert into NT_Friend(UserID,FriendID) values(@p1,@p0)", uid, fid);
            int photo = Photo(uid, Album(uid, 0), 1);
            string view = s.Get("/home/album/PhotoView.aspx?r[0]=" + photo);
            // The lasso form on the photo page offers the friend as an option. Its action URL is
            // taken from the page rather than built by hand.
            Assert.Contains("<option value=\"" + fid + "\">", view);
            string action = System.Text.RegularExpressions.Regex.Match(view, "action=\"([^\"]*PhotoOperator.aspx[^\"]*)\"").Groups[1].Value;
            string page = s.Post(action, new Dictionary<string, string> { { "FriendID", fid.ToString() } });
            Assert.Contains("照片中有", page);
            Assert.Contains("Photoview.aspx?r[0]=" + photo + "\"", friend.Get("/home/album/quan.aspx?r=" + fid));

            // The delete link sits in a rel attribute after a "../.." prefix. Capturing what
            // follows the prefix leaves a site-rooted path that Get can request.
            string del = System.Text.RegularExpressions.Regex.Match(page, "rev=\"plsodelete\" rel=\"\\.\\./\\.\\.([^\"]*)\"").Groups[1].Value;
            // Another member requesting the delete link leaves the tag in place. Only the owner's
            // request removes the NT_PhotoLasso row.
            Assert.Contains("照片中有", Member(out int oid).Get(del));
            Assert.DoesNotContain("照片中有", s.Get(del));
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_PhotoLasso where PhotoID=@p0", photo));
        }

        [Fact]
        public void MemberWithoutFriendsTagsNoOne()
        {
            Site s = Member(out int uid);
            int photo = Photo(uid, Album(uid, 0), 1);
            string action = System.Text.RegularExpressions.Regex.Match(s.Get("/home/album/PhotoView.aspx?r[0]=" + photo), "action=\"([^\"]*PhotoOperator.aspx[^\"]*)\"").Groups[1].Value;
            // A post with no FriendID field adds no lasso row.
            s.Post(action, new Dictionary<string, string>());
            Assert.Equal(0, Site.ScalarInt("select count(*) from NT_PhotoLasso where PhotoID=@p0", photo));
        }

        [Fact]
        public void WebcamPictureBecomesHeadPicture()
        {
            Site s = Member(out int uid);
            // A Site that has not logged in sends no cookies, so the service refuses to save. The
            // pixel count 60 * 50 = 3000 matches the stated size.
            Assert.Equal("请登录后进行操作", SavePicture(60, 50, 60 * 50, uid, new Site()));
            Assert.Equal("保存成功", SavePicture(60, 50, 60 * 50, uid, s));
            // The saved picture becomes a type 0 photo and is stored as the user's Portrait. It is
            // written to the original folder and to the four head sizes.
            int photo = Convert.ToInt32(Site.Scalar("select Portrait from NT_User where UserID=@p0", uid));
            Assert.Equal(0, Site.Scalar("select PhotoType from NT_Photo where PhotoID=@p0", photo));
            string file = (string)Site.Scalar("select FilePath from NT_Photo where PhotoID=@p0", photo);
            foreach (string dir in new[] { "photo/org", "head/1", "head/2", "head/3", "head/4" })
                Assert.True(File.Exists(Web + "uploads/" + dir + "/" + file), dir);
            // head/1 is the 48x48 size, cut from the 60x50 source.
            using (Image small = Image.FromFile(Web + "uploads/head/1/" + file))
                Assert.Equal(new Size(48, 48), small.Size);

            // Ten values for a 60x50 picture are rejected with the size-mismatch text, and
            // Portrait still points at the earlier photo.
            Assert.Equal("Picture size does not match the pixel data.", SavePicture(60, 50, 10, uid, s));
            Assert.Equal(photo, Site.Scalar("select Portrait from NT_User where UserID=@p0", uid));
        }

        [Fact]
        public void AdminPhotoListShowsWebcamPicture()
        {
            Site m = Member(out int uid);
            SavePicture(60, 50, 60 * 50, uid, m);
            // The file name of the webcam picture is found through the user's Portrait.
            string file = (string)Site.Scalar("select FilePath from NT_Photo p join NT_User u on u.Portrait=p.PhotoID where u.UserID=@p0", uid);
            string page = AdminTests.Admin().Get("/system/album/photo.aspx?key=" + Site.Scalar("select UserName from NT_User where UserID=@p0", uid));
            Site s = new Site();
            // The img src is taken from the admin list and fetched as an anonymous visitor. The
            // final Url ending in the file and a 200 status show the image is served directly,
            // without being sent anywhere else.
            s.Get(System.Text.RegularExpressions.Regex.Match(page, "<img src=\"([^\"]*" + file + ")\"").Groups[1].Value);
            Assert.EndsWith(file, s.Url);
            Assert.Equal(200, s.Status);
        }

        // Calls UploadPhoto.asmx as a SOAP client in the browser's page does, with its cookies and a blue picture given as that many ARGB values.
        static string SavePicture(int width, int height, int pixels, int uid, Site browser)
        {
            // Builds one decimal string per pixel, all of them the same value, and joins them with
            // commas to form bitmap_data.
            string[] data = new string[pixels];
            for (int i = 0; i < pixels; i++) data[i] = 0xFF336699u.ToString();
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<SavePicture xmlns=\"http://webservices.example/webservices/\"><pic_width>" + width + "</pic_width><pic_height>" + height + "</pic_height>"
                + "<bitmap_data>" + string.Join(",", data) + "</bitmap_data><userid>" + uid + "</userid></SavePicture></soap:Body></soap:Envelope>";
            using (WebClient c = new WebClient())
            {
                c.Headers["Content-Type"] = "text/xml; charset=utf-8";
                c.Headers["SOAPAction"] = "\"http://webservices.example/webservices/SavePicture\"";
                // Copies the browser's cookies for Site.Root so that the service sees the same
                // login as the page. An empty browser sends none.
                c.Headers[HttpRequestHeader.Cookie] = browser.Cookies.GetCookieHeader(new Uri(Site.Root));
                string answer = Encoding.UTF8.GetString(c.UploadData(Site.Root + "/UploadPhoto.asmx", Encoding.UTF8.GetBytes(envelope)));
                // Returns the text inside SavePictureResult. If the element is missing, the failed
                // match makes the result an empty string.
                return System.Text.RegularExpressions.Regex.Match(answer, "<SavePictureResult>(.*)</SavePictureResult>").Groups[1].Value;
            }
        }

        static void Lasso(int photo, int uid, int friend)
        {
            // Site.Context() is called before each direct model call in these helpers (Lasso,
            // Album, Photo).
            Site.Context();
            // Adds the lasso row through the model, skipping the page, so that the tests that view
            // tags do not depend on the lasso form.
            new SollaDor.Home.PhotoLasso().Add(new PhotoLassoInfo { PhotoID = photo, UserID = uid, FriendID = friend });
        }

        // Posts the form of the page at path as multipart/form-data with its hidden fields and the
        // named files (.jpg and .png pictures made here, anything else text); gives the redirect target.
        static string Upload(Site s, string path, params string[] files)
        {
            // Uses a boundary taken from Site.Unique, which is unlikely to occur inside the
            // picture bytes.
            string boundary = "----" + Site.Unique("b");
            MemoryStream body = new MemoryStream();
            Action<string> write = t => { byte[] b = Encoding.UTF8.GetBytes(t); body.Write(b, 0, b.Length); };
            // GETs the page first and posts back every hidden field it contains, so the server
            // receives its own form state with the files.
            foreach (KeyValuePair<string, string> f in Site.Hidden(s.Get(path)))
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            for (int i = 0; i < files.Length; i++)
            {
                // File parts are named file0, file1 and so on in the order given. Each is sent as
                // application/octet-stream, so the server cannot rely on the declared type.
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file" + i + "\"; filename=\"" + files[i] + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                // Any extension other than .jpg or .png sends the text "not a picture" as the file
                // content.
                byte[] data = Encoding.UTF8.GetBytes("not a picture");
                if (files[i].EndsWith(".jpg")) data = Picture(ImageFormat.Jpeg);
                if (files[i].EndsWith(".png")) data = Picture(ImageFormat.Png);
                body.Write(data, 0, data.Length);
                write("\r\n");
            }
            write("--" + boundary + "--\r\n");
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Site.Root + path);
            req.Method = "POST";
            req.CookieContainer = s.Cookies;
            // Turning off redirects keeps the Location header readable. It is resolved against the
            // page URL, so a relative location becomes absolute.
            req.AllowAutoRedirect = false;
            req.ContentType = "multipart/form-data; boundary=" + boundary;
            using (Stream st = req.GetRequestStream()) body.WriteTo(st);
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                return new Uri(new Uri(Site.Root + path), res.Headers["Location"]).ToString();
        }

        static byte[] Picture(ImageFormat format)
        {
            // Every picture is 700x500 in a single colour. The upload test finds its photo row by
            // these dimensions.
            using (Bitmap bmp = new Bitmap(700, 500))
            using (Graphics g = Graphics.FromImage(bmp))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.SteelBlue);
                bmp.Save(ms, format);
                return ms.ToArray();
            }
        }

        // A member with a head picture (PhotoView limits members without one) who is logged in.
        static Site Member(out int uid)
        {
            // The head picture is added before logging in. PhotoView limits members who have none,
            // so without it a member's views would be counted against the ten-photo limit.
            string name = Site.Unique("al");
            uid = Site.NewUser(name, "pass123");
            Photo(uid, 0, 0);
            Site s = new Site();
            s.Login(name, "pass123");
            return s;
        }

        static int Album(int uid, int groupId)
        {
            Site.Context();
            // GroupID 0 gives a personal album. Privacy is not set, so the album keeps the model's
            // default, which the anonymous view in AlbumViewShowsPhotosAndTagsWithinPrivacy relies
            // on.
            return new SollaDor.Home.Album().Add(new AlbumInfo { UserID = uid, Title = Site.Unique("a"), Description = "", CreateTime = DateTime.Now, GroupID = groupId });
        }

        // Adds a photo row (type 1 album photo, 0 head picture) and gives its id.
        static int Photo(int uid, int album, int type)
        {
            Site.Context();
            // The FilePath comes from Site.Unique, and the new PhotoID is read back by that
            // FilePath. No file is written to disk, so tests that read from the size folders use
            // Upload or SavePicture instead.
            string file = Site.Unique("p") + ".jpg";
            new SollaDor.Home.Photo().Add(new PhotoInfo { AlbumID = album, UploadUser = uid, FilePath = file, PhotoType = type, Description = "", PostTime = DateTime.Now, PostIP = "127.0.0.1" });
            return Convert.ToInt32(Site.Scalar("select PhotoID from NT_Photo where FilePath=@p0", file));
        }
    }
}
