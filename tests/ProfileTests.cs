/*
 * Checks the member profile and settings pages: basic profile, education, work, interests, contact
 * ids, email notices, network, privacy, avatar, space template, feed and points. Most posts go to
 * a page handler with a Type field. Each is checked by the leading digit or text of the answer,
 * then by the saved row and the page shown afterwards. Upload builds a multipart post by hand on
 * the member's cookie container, because the avatar page needs a file field along with its hidden
 * form values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using Xunit;

namespace SollaDor.Tests
{
    public class ProfileTests
    {
        // A logged-in member past the first-login redirect; gives its id.
        static int Member(out Site s, out string name)
        {
            name = Site.Unique("p");
            s = new Site();
            return s.LoginNewMember(name);
        }

        // Posts a picture (or nothing) on the avatar upload page as its form does; gives the page it lands on.
        static string Upload(Site s, bool withPicture)
        {
            // The page's hidden fields are posted back with the upload button, as the form does.
            Dictionary<string, string> form = Site.Hidden(s.Get("/home/space/userheadphoto.aspx"));
            form["upload"] = "上传";
            string boundary = "----b" + Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            Action<string> w = t => { byte[] b = Encoding.UTF8.GetBytes(t); body.Write(b, 0, b.Length); };
            foreach (KeyValuePair<string, string> f in form)
                w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            // The file part is always sent. Without a picture its filename is empty and it has no
            // bytes, which the page answers with its upload-failed message.
            w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"headFile\"; filename=\"" + (withPicture ? "me.jpg" : "") + "\"\r\nContent-Type: image/jpeg\r\n\r\n");
            if (withPicture)
            {
                // Writes a 300×200 all-red JPEG straight into the body.
                using (Bitmap bmp = new Bitmap(300, 200))
                {
                    using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.Red);
                    bmp.Save(body, ImageFormat.Jpeg);
                }
            }
            w("\r\n--" + boundary + "--\r\n");
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Site.Root + "/home/space/userheadphoto.aspx");
            req.Method = "POST";
            // Sharing the Site's cookie container sends the member's login with this request.
            req.CookieContainer = s.Cookies;
            req.ContentType = "multipart/form-data; boundary=" + boundary;
            byte[] data = body.ToArray();
            using (Stream rs = req.GetRequestStream()) rs.Write(data, 0, data.Length);
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
            using (StreamReader r = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
            {
                // ResponseUri is the address after any redirect, so s.Url tells where the upload
                // landed.
                s.Url = res.ResponseUri.ToString();
                return r.ReadToEnd();
            }
        }

        [Fact]
        public void FirstLoginLandsOnBasicProfileWhichSavesAndChecksTheBirthday()
        {
            string name = Site.Unique("p1");
            int uid = Site.NewUser(name, "pass123");
            Site s = new Site();
            // A first login lands on the basic profile page with f=1.
            Assert.Contains("第一次登陆", s.Login(name, "pass123"));
            Assert.EndsWith("/home/space/edit.aspx?f=1", s.Url);
            // Type City with id 2 answers that province's city list, which starts with city 11.
            Assert.StartsWith("11,", s.Post("/home/space/edit.aspx", Site.Fields("Type", "City", "id", "2")));
            Dictionary<string, string> form = Site.Fields("Type", "Edit", "sex", "0", "birth", "1990-05-06", "birthPrivacy", "1", "zodiac", "3", "homeprovince", "2", "SelCity", "12", "vocation", "5", "Marriage", "1");
            // The answer codes are 2 for saved, 3 for a birthday that does not parse and 4 for one
            // 5 years ago. On both refusals HomeCity stays 12, even though SelCity was changed to
            // 11.
            Assert.StartsWith("2", s.Post("/home/space/edit.aspx", form));
            Assert.Equal(12, Site.Scalar("select HomeCity from NT_UserInfo where UserID=@p0", uid));
            Assert.Equal(0, Site.Scalar("select Sex from NT_UserInfo where UserID=@p0", uid));
            string page = s.Get("/home/space/edit.aspx");
            // The saved city is preselected when the page is opened again.
            Assert.Contains("<option selected=\"selected\" value=\"12\">徐汇区</option>", page);
            Assert.Contains("/home/space/userheadphoto.aspx", page);

            form["birth"] = "not a date"; form["SelCity"] = "11";
            Assert.StartsWith("3", s.Post("/home/space/edit.aspx", form));
            form["birth"] = DateTime.Now.AddYears(-5).ToString("yyyy-MM-dd");
            Assert.StartsWith("4", s.Post("/home/space/edit.aspx", form));
            Assert.Equal(12, Site.Scalar("select HomeCity from NT_UserInfo where UserID=@p0", uid));
        }

        [Fact]
        public void EducationRowsAreSavedAndOnlyOwnRowsDeleted()
        {
            Site s, other; string name, oname;
            int uid = Member(out s, out name);
            int oid = Member(out other, out oname);
            Assert.StartsWith("1,", s.Post("/home/space/edit_edu.aspx", Site.Fields("Type", "Shool", "ShoolID", "1")));
            // Rows are sent as pipe-ended lists, one value per row in each field, with count
            // giving the row count. ID 0 makes a new row, and DelID lists rows to drop.
            other.Post("/home/space/edit_edu.aspx", Site.Fields("Type", "Edit", "DegreeID", "3|", "SchoolID", "2|", "AcademyID", "0|", "MatriculationYear", "2001|", "ID", "0|", "DelID", "", "count", "1"));
            object otherRow = Site.Scalar("select ID from NT_UserEducation where UserID=@p0", oid);

            // The member lists the other member's row in DelID. Their own two rows are saved, but
            // that other row remains.
            s.Post("/home/space/edit_edu.aspx", Site.Fields("Type", "Edit", "DegreeID", "3|2|", "SchoolID", "1|8|", "AcademyID", "1|0|", "MatriculationYear", "2000|1996|", "ID", "0|0|", "DelID", otherRow + "|", "count", "2"));
            Assert.Equal(2, Site.Scalar("select count(*) from NT_UserEducation where UserID=@p0", uid));
            Assert.Equal(1, Site.Scalar("select count(*) from NT_UserEducation where ID=@p0", otherRow));
            string page = s.Get("/home/space/edit_edu.aspx");
            Assert.Contains("value=\"北京大学\"", page);
            // The year list runs up to the current year.
            Assert.Contains(">" + DateTime.Now.Year + "</option>", page);
        }

        [Fact]
        public void WorkHistoryIsSavedAndShown()
        {
            Site s; string name;
            int uid = Member(out s, out name);
            // CheckValue 1 shows as the row's ticked checkbox, and the company appears on the
            // public space page.
            s.Post("/home/space/edit_work.aspx", Site.Fields("Type", "Edit", "DelID", "", "count", "1", "companyName", "Acme|", "companyDesc", "dev|", "CheckValue", "1|", "FromYear", "2010|", "FromMonth", "3|", "ToYear", "2026|", "ToMonth", "1|", "ID", "0|"));
            Assert.Equal("Acme", Site.Scalar("select Company from NT_UserCareer where UserID=@p0", uid));
            string page = s.Get("/home/space/edit_work.aspx");
            Assert.Contains("value=\"Acme\"", page);
            Assert.Contains("id=\"Check_0\" type=\"checkbox\" checked=\"checked\"", page);
            Assert.Contains(">Acme</a>", s.Get("/user/index.aspx?r=" + uid));
        }

        [Fact]
        public void InterestsAreSaved()
        {
            Site s; string name;
            int uid = Member(out s, out name);
            // This page reads its fields from the query string, so the form body is empty.
            s.Post("/home/space/edit_like.aspx?Type=Edit&Favourite=chess&FavMusics=jazz&FavMovies=&FavCartoons=&FavGames=&FavSports=&FavBooks=&FavAdages=&AppreciateMen=&Presetation=hi", Site.Fields());
            Assert.Equal("chess", Site.Scalar("select Favourite from NT_UserInfo where UserID=@p0", uid));
            Assert.Contains(">jazz</textarea>", s.Get("/home/space/edit_like.aspx"));
            Assert.Contains("chess", new Site().Get("/user/index.aspx?r=" + uid));
        }

        [Fact]
        public void ContactIdsAreSavedAndMustBeUnique()
        {
            Site s, other; string name, oname;
            int uid = Member(out s, out name);
            int oid = Member(out other, out oname);
            string msn = name + "@msn.example";
            // 1 means saved and 2 means another member already has the value, so the MSN stays on
            // one row only.
            Assert.StartsWith("1", s.Post("/home/ibase/msn.aspx", Site.Fields("Type", "MSN", "Value", msn)));
            Assert.Contains("value=\"" + msn + "\"", s.Get("/home/ibase/msn.aspx"));
            Assert.StartsWith("2", other.Post("/home/ibase/msn.aspx", Site.Fields("Type", "MSN", "Value", msn)));
            Assert.Equal(1, Site.Scalar("select count(*) from NT_UserInfo where MSN=@p0", msn));
            // Makes a mobile number unique to the member from the id padded to 8 digits: uid 42
            // gives 13900000042.
            string mobile = "139" + uid.ToString().PadLeft(8, '0');
            Assert.StartsWith("1", s.Post("/Inc/Ajax/ibase/seting.ashx?Type=Mobile&Value=" + mobile, Site.Fields()));
            Assert.StartsWith("2", other.Post("/Inc/Ajax/ibase/seting.ashx?Type=Mobile&Value=" + mobile, Site.Fields()));
            Assert.Equal(mobile, Site.Scalar("select Mobile from NT_UserInfo where UserID=@p0", uid));
        }

        [Fact]
        public void EmailNoticeChoicesAreSavedAndShown()
        {
            Site s; string name;
            int uid = Member(out s, out name);
            // ItemId and Announce pair up by position: item 1 on and item 2 off. These show as the
            // yes radio for item0 and the no radio for item1.
            s.Post("/home/ibase/email.aspx", Site.Fields("Type", "Save", "ItemId", "1|2|", "Announce", "1|0|"));
            Assert.Equal(2, Site.Scalar("select count(*) from NT_EmailNotify where UserID=@p0", uid));
            string page = s.Get("/home/ibase/email.aspx");
            Assert.Contains("id=\"radYes0\" type=\"radio\" name=\"item0\" checked=\"checked\"", page);
            Assert.Contains("id=\"radNo1\" type=\"radio\" name=\"item1\" checked=\"checked\"", page);
        }

        [Fact]
        public void NetworkIsSaved()
        {
            Site s; string name;
            int uid = Member(out s, out name);
            s.Post("/home/ibase/network.aspx", Site.Fields("Type", "Edit", "homeprovince", "2", "SelCity", "12"));
            // The network choice is saved as City on NT_User.
            Assert.Equal(12, Site.Scalar("select City from NT_User where UserID=@p0", uid));
            Assert.Contains("<option selected=\"selected\" value=\"12\">", s.Get("/home/ibase/network.aspx"));
        }

        [Fact]
        public void PrivacyForProfileAndFeedIsSaved()
        {
            Site s; string name;
            Member(out s, out name);
            Assert.Contains("设置成功", s.Post("/home/privacy/index.aspx?a=profile", Site.Fields("PrivacySpace", "2", "PrivacyFavourite", "0", "PrivacyEducate", "0", "PrivacyLasso", "0", "PrivacyFriends", "3", "PrivacyLeaveWord", "0", "PrivacyMiniBlog", "0", "PrivacyShare", "0", "PrivacyMovies", "0", "PrivacyGroup", "0")));
            // The feed choices post to the same address with a=minifeed in the form.
            s.Post("/home/privacy/index.aspx?a=profile", Site.Fields("a", "minifeed", "minifeedProfile_space", "0", "minifeedFriend", "1", "minifeedWall", "1", "minifeedPhotoComment", "1", "minifeedGroup_leave", "1", "minifeedGroupPost", "1", "minifeedBlogComment", "1", "minifeedMovie", "1", "minifeedPhotoTag", "1", "minifeedShareComment", "1"));
            string page = s.Get("/home/privacy/index.aspx");
            // Looks only at the 300 characters from PrivacySpace, so the selected option 2 is the
            // one in that select.
            Assert.Contains("<option value=\"2\" selected>仅好友</option>", page.Substring(page.IndexOf("PrivacySpace"), 300));
            Assert.Contains("name=\"minifeedProfile_space\" value=\"0\" checked", page);
            // The album privacy tab renders without an exception.
            Assert.DoesNotContain("Exception", s.Get("/home/privacy/index.aspx?a=album"));
        }

        [Fact]
        public void AvatarIsUploadedThenCut()
        {
            Site s; string name;
            int uid = Member(out s, out name);
            // Posting with no picture fails. With a picture the member lands on the crop page,
            // which shows the stored file from the head/4 folder.
            Assert.Contains("上传图片不成功", Upload(s, false));
            string crop = Upload(s, true);
            Assert.EndsWith("/home/space/UserHeadPhoto1.aspx", s.Url);
            string file = Convert.ToString(Site.Scalar("select p.FilePath from NT_User u inner join NT_Photo p on u.Portrait=p.PhotoID where u.UserID=@p0", uid));
            Assert.Contains("/uploads/head/4/" + file, crop);
            Dictionary<string, string> form = Site.Hidden(crop);
            // The crop box goes in the query as x, y and w. Afterwards the member is back on the
            // upload page, which shows the same file from head/3.
            Assert.Contains("成功上传头像", s.Post("/home/space/UserHeadPhoto1.aspx?x=10&y=10&w=100", form));
            // The query string is cut off before the landing path is compared.
            Assert.EndsWith("/home/space/userheadphoto.aspx", s.Url.Substring(0, s.Url.IndexOf('?')));
            Assert.Contains("/uploads/head/3/" + file, s.Get("/home/space/userheadphoto.aspx"));
        }

        [Fact]
        public void SpaceTemplateCostsPoints()
        {
            Site s; string name;
            int uid = Member(out s, out name);
            // Uses the first unlocked template that costs points.
            object id = Site.Scalar("select top 1 ID from NT_SpaceTemplate where IPoint>0 and IsLock=0 order by ID");
            int cost = Convert.ToInt32(Site.Scalar("select IPoint from NT_SpaceTemplate where ID=@p0", id));
            Site.Scalar("update NT_User set integral=@p0 where UserID=@p1", cost - 1, uid);
            // One point short is refused and nothing is taken. With cost + 5 the template is set
            // and 5 points remain.
            Assert.Contains("积分点数不够", s.Get("/home/space/template.aspx?r=get&id=" + id));
            Assert.Equal(cost - 1, Site.Scalar("select integral from NT_User where UserID=@p0", uid));
            Site.Scalar("update NT_User set integral=@p0 where UserID=@p1", cost + 5, uid);
            Assert.Contains("设置个人空间模板成功", s.Get("/home/space/template.aspx?r=get&id=" + id));
            Assert.Equal(5, Site.Scalar("select integral from NT_User where UserID=@p0", uid));
            // The member's xml config then names a style, and the template page marks one template
            // as in use.
            Assert.Contains("<stylename>", s.Get("/user/config/xml/" + uid + ".xml"));
            Assert.Contains("使用中", s.Get("/home/space/template.aspx"));
        }

        [Fact]
        public void SpaceIsShownOrLimitedByItsPrivacy()
        {
            Site owner, visitor; string name, vname;
            int uid = Member(out owner, out name);
            Member(out visitor, out vname);
            Upload(visitor, true);
            // The owner saves a profile with birthPrivacy 0 and zodiac 3. The visitor's view then
            // shows a zodiac sign and the default template style.
            owner.Post("/home/space/edit.aspx", Site.Fields("Type", "Edit", "sex", "0", "birth", "1990-05-06", "birthPrivacy", "0", "zodiac", "3", "homeprovince", "2", "SelCity", "12", "vocation", "5", "Marriage", "1"));
            string space = visitor.Get("/user/?r=" + uid);
            Assert.Contains(name + "的空间", space);
            Assert.Contains("双子座", space);
            Assert.Contains("/template/space/default/style.css", space);

            // Space privacy 2, which the privacy page labels friends-only, sends the non-friend
            // visitor to search.aspx with the limited-view message. The owner opening search.aspx
            // is sent back to the space.
            owner.Post("/home/privacy/index.aspx?a=profile", Site.Fields("PrivacySpace", "2", "PrivacyFavourite", "0", "PrivacyEducate", "0", "PrivacyLasso", "0", "PrivacyFriends", "0", "PrivacyLeaveWord", "0", "PrivacyMiniBlog", "0", "PrivacyShare", "0", "PrivacyMovies", "0", "PrivacyGroup", "0"));
            string limited = visitor.Get("/user/?r=" + uid);
            Assert.Contains("/user/search.aspx", visitor.Url);
            Assert.Contains("无法完全查看", limited);
            owner.Get("/user/search.aspx?r=" + uid);
            Assert.Contains("/user/?r=" + uid, owner.Url);
        }

        [Fact]
        public void FeedShowsOwnActivityByTypeAndHidesChosenUsers()
        {
            Site s; string name;
            int uid = Member(out s, out name);
            Upload(s, true);
            // Changing the avatar leaves an entry in the member's own feed, which the logs filter
            // leaves out.
            Assert.Contains("更换了头像", s.Get("/home/space/dyn.aspx?r=" + uid));
            Assert.DoesNotContain("更换了头像", s.Get("/home/space/dyn.aspx?r=" + uid + "&a=logs"));
            // Other members' ids, one the tail of another (as 7 of 17), never the member's own.
            string n = (uid + 1).ToString(), m = (uid + 2).ToString();
            // a=clear only asks for confirmation, while a=save adds the id to the hidden list.
            Assert.Contains("确定要屏蔽此用户的动态", s.Get("/Inc/Ajax/index/dynSet.aspx?a=clear&uid=" + n));
            // Saving 1n before n checks that n is still added when it is the tail of an id already
            // listed. The list keeps ids in save order, each followed by a comma.
            s.Get("/Inc/Ajax/index/dynSet.aspx?a=save&uid=1" + n);
            s.Get("/Inc/Ajax/index/dynSet.aspx?a=save&uid=" + n);
            s.Get("/Inc/Ajax/index/dynSet.aspx?a=save&uid=" + m);
            Assert.Contains("<cleardyn>1" + n + "," + n + "," + m + ",</cleardyn>", s.Get("/user/config/xml/" + uid + ".xml"));
            // The member's own activity still shows, since none of the hidden ids is theirs.
            Assert.Contains("更换了头像", s.Get("/home/space/dyn.aspx?r=" + uid));
        }

        [Fact]
        public void HomeShowsFriendsActivityExceptHiddenOnes()
        {
            Site a, b, c; string an, bn, cn;
            int aid = Member(out a, out an), bid = Member(out b, out bn), cid = Member(out c, out cn);
            // a has one-way friend rows to b and c, and both then change avatars to make feed
            // entries.
            Site.Scalar("insert into NT_Friend (UserID,FriendID) values (@p0,@p1); insert into NT_Friend (UserID,FriendID) values (@p0,@p2)", aid, bid, cid);
            Upload(b, true);
            Upload(c, true);
            Assert.Contains(cn, a.Get("/home/"));
            // After a hides c, a's home page shows b's activity but not c's name.
            a.Get("/Inc/Ajax/index/dynSet.aspx?a=save&uid=" + cid);
            string home = a.Get("/home/");
            Assert.Contains(bn, home);
            Assert.DoesNotContain(cn, home);
        }

        [Fact]
        public void PointsBalanceAndHistoryAreShown()
        {
            Site s; string name;
            int uid = Member(out s, out name);
            Site.Scalar("update NT_User set integral=42 where UserID=@p0", uid);
            // The points panel shows the balance set in the database, and its history list shows
            // login entries.
            Assert.Contains("积分：<span>42</span>", s.Get("/Inc/Ajax/showPoint.aspx"));
            Assert.Contains("【登录】", s.Get("/Inc/Ajax/showPoint.aspx?type=s&page=1&sTime=&eTime="));
        }
    }
}
