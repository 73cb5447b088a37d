/*
 * Drives the member sign-up, mail activation, invitation and password recovery pages end to end
 * through Site sessions, then checks both the returned pages and the NT_User and related rows.
 * Mailed links come from the newest mail file the SMTP sink wrote for an address, from which the
 * first href is taken, so a test must read the link only after the action that sends that mail.
 * Tests that need a different sign-up switch edit the web project's site config under a lock and
 * write the original text back afterwards. Each test derives its mail address from a Site.Unique
 * name, so lookups by Email find that test's own user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace SollaDor.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Four directories up from the test assembly's base directory; the mail sink folder and
        /// the web project's config are both located relative to this.
        /// </summary>
        static readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../");
        /// <summary>
        /// Held by WithSetting for the whole edit, run and restore, so two callers in this class
        /// can't interleave edits of the config file.
        /// </summary>
        static readonly object settingsLock = new object();

        /// <summary>
        /// A complete sign-up form for Register.aspx with fixed gender, province and city choices
        /// and the password pass123 that later logins use; tests blank single entries of it to
        /// reach the validation messages.
        /// </summary>
        static Dictionary<string, string> RegFields(string email, string name)
        {
            return Site.Fields("Register", "Submit", "TxtEmail", email, "TxtName", name, "TxtPassword", "pass123", "Slctgender", "1", "SlctProvince", "1", "SlctCity", "7");
        }

        // Body of the newest mail the SMTP sink holds for the address (the sink keeps each mail as a file).
        static string Mail(string email)
        {
            // Files are visited newest first by write time, so after a resend the newer mail is
            // found before the older one; null when no file is addressed to the address.
            foreach (FileInfo f in new DirectoryInfo(Path.Combine(Root, ".data/mail/new")).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
            {
                string text = File.ReadAllText(f.FullName);
                // The whole "To: " prefix and the trailing LF are matched, so an address that
                // merely ends with this one (such as the "no"-prefixed address in the resend test)
                // is not taken for it.
                if (!text.Contains("To: " + email + "\n")) continue;
                // The body is everything after the first pair of LF characters, the empty line
                // that ends the headers.
                string body = text.Substring(text.IndexOf("\n\n") + 2);
                // Base64 bodies are decoded as UTF-8 so the Chinese text and the href can be
                // matched; any other body is returned as stored.
                return text.Contains("Content-Transfer-Encoding: base64") ? Encoding.UTF8.GetString(Convert.FromBase64String(body)) : body;
            }
            return null;
        }

        static string Link(string email)
        {
            // HTML-decoding turns &amp; in the query back into &, giving a URL Site.Get can
            // request. With no mail or no href the result is an empty string, so the StartsWith
            // checks fail rather than throw.
            return System.Net.WebUtility.HtmlDecode(Regex.Match(Mail(email) ?? "", "href=\"([^\"]*)\"").Groups[1].Value);
        }

        static object User(string column, string email)
        {
            // The column name is pasted into the SQL text while the address goes in as parameter
            // @p0; the refusal tests assert null from this to show that no row was created.
            return Site.Scalar("select " + column + " from NT_User where Email=@p0", email);
        }

        // A member past the first-login profile step, logged in.
        static Site Inviter(string name, out int id)
        {
            Site s = new Site();
            // The returned id is what the invitation tests later expect in the invitee's InviterID
            // and friendship rows.
            id = s.LoginNewMember(name);
            return s;
        }

        /// <summary>
        /// Rewrites one key="…" value="…" pair of the site config to the given value, runs the
        /// action, then writes back the exact original text even if the action throws; for example
        /// WithSetting("OpenReg", "0", …) replaces whatever value OpenReg held with 0 for the
        /// duration of the action.
        /// </summary>
        static void WithSetting(string key, string value, Action action)
        {
            string file = Path.Combine(Root, "SollaDor.Web/src/config/sys/juSite.config");
            lock (settingsLock)
            {
                string xml = File.ReadAllText(file);
                // The key goes into the pattern unescaped, so it has to be a plain word; if no
                // entry has that key the file is written back unchanged.
                File.WriteAllText(file, Regex.Replace(xml, "key=\"" + key + "\" value=\"[^\"]*\"", "key=\"" + key + "\" value=\"" + value + "\""));
                try { action(); }
                finally { File.WriteAllText(file, xml); }
            }
        }

        [Fact]
        public void RegisterMailsALinkThatConfirmsAndLogsIn()
        {
            string name = Site.Unique("reg"), email = name + "@example.com";
            Site s = new Site();
            Assert.Contains("SlctProvince", s.Get("/Register.aspx"));
            Assert.Contains("注册成功", s.Post("/Register.aspx", RegFields(email, name)));
            // Sign-up succeeds but leaves State 0, and the login page refuses the account until
            // the mailed link is followed.
            Assert.Equal(0, User("State", email));
            Assert.Contains("未通过", s.Login(name, "pass123"));

            string link = Link(email);
            Assert.StartsWith(Site.Root + "/RegVerify.aspx?r=", link);
            // Following the link activates the account: the session lands on the first-login
            // profile edit page, State becomes 5, 100 points are credited, and the same session
            // can open the member home.
            s.Get(link);
            Assert.Contains("/home/space/edit.aspx?f=1", s.Url);
            Assert.Equal(5, User("State", email));
            Assert.Equal(100, User("integral", email));
            Assert.DoesNotContain("需要登录", s.Get("/home/"));

            // A second use of the spent link, an unknown code and a bare RegVerify request each
            // get their own message.
            Assert.Contains("该用户已通过验证", new Site().Get(link));
            Assert.Contains("验证码或者电子邮件不正确", new Site().Get("/RegVerify.aspx?r=nosuchcode&e=" + Uri.EscapeDataString(email)));
            Assert.Contains("错误的参数", new Site().Get("/RegVerify.aspx"));
        }

        [Fact]
        public void RegisterRefusesEmptyFieldsTakenEmailAndClosedSignUp()
        {
            string name = Site.Unique("regx"), email = name + "@example.com";
            Dictionary<string, string> f = RegFields(email, name);
            // A blank province makes the form incomplete, and no row may be created for the
            // address.
            f["SlctProvince"] = "";
            Assert.Contains("所有项目必须填写", new Site().Post("/Register.aspx", f));
            Assert.Null(User("UserID", email));

            // With a user already on the address, a second sign-up is refused and the row count
            // for it stays at 1.
            Site.NewUser(name, "pass123");
            Assert.Contains("已注册过帐户", new Site().Post("/Register.aspx", RegFields(email, name)));
            Assert.Equal(1, Site.Scalar("select count(*) from NT_User where Email=@p0", email));

            string other = Site.Unique("regc") + "@example.com";
            // OpenReg 0 refuses the post itself, while OpenReg 2 shows the invitation-only notice
            // already on the page; the address used here must never get a row.
            WithSetting("OpenReg", "0", () => Assert.Contains("管理员禁止注册", new Site().Post("/Register.aspx", RegFields(other, "closed"))));
            WithSetting("OpenReg", "2", () => Assert.Contains("必须要朋友邀请才能注册", new Site().Get("/Register.aspx")));
            Assert.Null(User("UserID", other));
        }

        [Fact]
        public void MailedInvitationRegistersFriendAndLogsIn()
        {
            string inviter = Site.Unique("inv"), name = Site.Unique("invitee"), email = name + "@example.com";
            int inviterId;
            Site i = Inviter(inviter, out inviterId);
            // The invitation form mails the address; the code is the r parameter of the mailed
            // link and is reused below to post the sign-up directly.
            i.Post("/user/friend/invitefine.aspx", Site.Fields("TxtEmails", email, "TxtExtraNote", "来吧", "ReVite", "0"));
            string link = Link(email), code = Regex.Match(link, "r=(\\w+)").Groups[1].Value;
            Assert.StartsWith(Site.Root + "/InviteReg.aspx?r=", link);
            Site s = new Site();
            string page = s.Get(link);
            // The invitation page shows the inviter's name, the note and the invited address
            // prefilled in the form.
            Assert.Contains(inviter, page);
            Assert.Contains("来吧", page);
            Assert.Contains("value=\"" + email + "\"", page);

            Site e = new Site();
            // A separate session posting a blank gender is redirected with the error in its URL,
            // hence the unescaping of Url before the check.
            e.PostBack("/InviteReg.aspx?r=" + code, Site.Fields("TxtName", name, "TxtPassword", "pass123", "Slctgender", "", "SlctProvince", "1", "SlctCity", "7"));
            Assert.Contains("所有项目必须填写", Uri.UnescapeDataString(e.Url));
            Assert.Null(User("UserID", email));
            // The complete post registers the friend and logs this session in on the profile edit
            // page.
            s.PostBack("/InviteReg.aspx?r=" + code, Site.Fields("TxtName", name, "TxtPassword", "pass123", "Slctgender", "0", "SlctProvince", "1", "SlctCity", "7"));
            Assert.Contains("/home/space/edit.aspx?f=1", s.Url);
            int id = Convert.ToInt32(User("UserID", email));
            Assert.Equal(inviterId, User("InviterID", email));
            // State 2 without any activation step, and the newest mail to the address is still the
            // invitation, so no activation mail was sent.
            Assert.Equal(2, User("State", email));
            Assert.Equal(link, Link(email));
            // Two rows, one in each direction, make inviter and invitee friends, and the
            // invitation is marked as replied.
            Assert.Equal(2, Site.Scalar("select count(*) from NT_Friend where (UserID=@p0 and FriendID=@p1) or (UserID=@p1 and FriendID=@p0)", id, inviterId));
            Assert.Equal(1, Site.Scalar("select Reply from NT_FriendInvite where Code=@p0", code));
            Assert.DoesNotContain("需要登录", s.Get("/home/"));

            // Reusing the code once the account exists, an unknown code and no code at all each
            // get a distinct message.
            Assert.Contains("已注册过帐户", Uri.UnescapeDataString(new Site().PostBack("/InviteReg.aspx?r=" + code, Site.Fields("TxtName", name, "TxtPassword", "x", "Slctgender", "0", "SlctProvince", "1"))));
            Assert.Contains("邀请码无效", new Site().Get("/InviteReg.aspx?r=nosuchcode"));
            Assert.Contains("参数不完整", new Site().Get("/InviteReg.aspx"));
        }

        [Fact]
        public void InviteLinkRegistersAndAsksToCheckMail()
        {
            string inviter = Site.Unique("invl"), name = Site.Unique("linked"), email = name + "@example.com";
            int inviterId;
            Site i = Inviter(inviter, out inviterId);
            // The invite page puts the shareable URL in the value of the inviteurl input; it is
            // HTML-decoded before being requested.
            string url = System.Net.WebUtility.HtmlDecode(Regex.Match(i.Get("/user/friend/invite.aspx"), "id=\"inviteurl\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
            Site s = new Site();
            string page = s.Get(url);
            Assert.Contains(inviter, page);
            Assert.Contains("邀请你也来加入", page);

            // Starts from the page's hidden inputs as returned by Site.Hidden and lays the sign-up
            // fields over them, since this page is posted as a whole form.
            Dictionary<string, string> f = Site.Hidden(page);
            foreach (var kv in Site.Fields("TxtEmail", email, "TxtName", name, "TxtPassword", "pass123", "Slctgender", "1", "SlctProvince", "1", "SlctCity", "7")) f[kv.Key] = kv.Value;
            page = s.Post("/InviteReg.aspx", f);
            // Unlike the mailed invitation, sign-up through the open link still needs activation:
            // State 0, a RegVerify link mailed, and the inviter recorded all the same.
            Assert.Contains("/EURegisterResult.aspx?email=", s.Url);
            Assert.Contains("验证你的 Email 地址", page);
            Assert.Contains(email, page);
            Assert.Equal(inviterId, User("InviterID", email));
            Assert.Equal(0, User("State", email));
            Assert.StartsWith(Site.Root + "/RegVerify.aspx?r=", Link(email));

            // A malformed r with a=url must give the invalid-parameter message and must not put a
            // thread-abort error into the page.
            page = new Site().Get("/InviteReg.aspx?a=url&r=0011223344556677");
            Assert.Contains("参数无效", page);
            Assert.DoesNotContain("Thread was being aborted", page);
        }

        [Fact]
        public void ResendActivationMailsANewLink()
        {
            string name = Site.Unique("act"), email = name + "@example.com";
            new Site().Post("/Register.aspx", RegFields(email, name));
            string first = Link(email);
            Site s = new Site();
            // EmailActive opened with r set to the user id prefills the address.
            Assert.Contains("value=\"" + email + "\"", s.Get("/EmailActive.aspx?r=" + User("UserID", email)));
            Assert.Contains("一封邮件已经发送到您的电子邮件", s.PostBack("/EmailActive.aspx?email=" + Uri.EscapeDataString(email), Site.Fields("Button1", "发送激活电子邮件")));
            string second = Link(email);
            // A resend replaces the code: the first link is then rejected and the second one
            // activates the account to State 5.
            Assert.NotEqual(first, second);
            Assert.Contains("验证码或者电子邮件不正确", new Site().Get(first));
            new Site().Get(second);
            Assert.Equal(5, User("State", email));

            // After activation the resend form reports the active account, an unknown address and
            // an empty address, each with its own message.
            Assert.Contains("此帐号为激活状态", s.PostBack("/EmailActive.aspx", Site.Fields("Email", email, "Button1", "x")));
            Assert.Contains("电子邮件不存在", s.PostBack("/EmailActive.aspx", Site.Fields("Email", "no" + email, "Button1", "x")));
            Assert.Contains("电子邮件不能为空", s.PostBack("/EmailActive.aspx", Site.Fields("Email", "", "Button1", "x")));
        }

        [Fact]
        public void RecoveryNeedsThePictureCodeAndTheMailedLinkSetsANewPassword()
        {
            string name = Site.Unique("pwd"), email = name + "@example.com";
            Site.NewUser(name, "pass123");
            Site s = new Site();
            Assert.Contains("TxtVerify", s.Get("/getPassword.aspx"));
            Dictionary<string, string> f = Site.Fields("HidAction", "Submit", "TxtEmail", email, "TxtVerify", "0000");
            // The code check fails both before any picture was served and with a wrong code after
            // Image.aspx has been requested, and no recovery row is stored for the address.
            Assert.Contains("验证码不正确", s.Post("/getPassword.aspx", f));
            s.Get("/Image.aspx");
            f["TxtVerify"] = "x";
            Assert.Contains("验证码不正确", s.Post("/getPassword.aspx", f));
            Assert.Equal(0, Site.Scalar("select count(*) from NT_RetrievePwd where Email=@p0", email));

            // A test can't read the picture code: the page's business call is made here (the test has no mail
            // server, so the mailed link is built from the stored code).
            Assert.Equal(-2, new SollaDor.Home.User().Retrieve("no" + email));
            new SollaDor.Home.User().Retrieve(email);
            // The reset link is rebuilt from the code stored in NT_RetrievePwd together with the
            // escaped address.
            string link = "/ResetPassword.aspx?r=" + Site.Scalar("select Code from NT_RetrievePwd where Email=@p0", email) + "&e=" + Uri.EscapeDataString(email);
            Assert.Contains(email, s.Get(link));
            // Posting a new password logs this session in; afterwards only the new password works
            // and the link reports itself invalid.
            s.Post(link, Site.Fields("HidAction", "Submit", "TxtPassword", "newpass1"));
            Assert.DoesNotContain("需要登录", s.Get("/home/"));
            Assert.DoesNotContain("密码错误", new Site().Login(name, "newpass1"));
            Assert.Contains("密码错误", new Site().Login(name, "pass123"));
            Assert.Contains("链接无效", new Site().Get(link));
        }
    }
}
