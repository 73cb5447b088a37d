/*
 * Serves the invitation sign-up page: on the first request it checks the site's expiry and
 * registration settings, handles a submitted registration form, then loads the invitation named by
 * the "r" query value and builds the area drop-down data before binding the page. An "a=url"
 * request carries an encrypted link code that is unpacked into the plain code and switches the
 * page to URL-invite mode. DoRegister reads the posted form, calls InviterRegister and ends by
 * redirecting to the profile editor, the result page or the home page with an encoded error
 * message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.UI.Page;
using System.Collections;

namespace SollaDor.Web
{
    /// <summary>
    ///功能：通过邀请用户注册
    /// </summary> 
    public class InviteReg : BasePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlInputText TxtEmail;
        protected HtmlInputHidden TxtEmails;
        /// <summary>
        /// province holds option tags for top-level areas; cityarray holds comma-separated script
        /// array literals for child areas, both emitted by the markup.
        /// </summary>
        protected string province = string.Empty, cityarray = string.Empty;
        protected InviteInfo info;
        protected Dictionary<string, string> frnd;//已注册的用户的心情
        protected bool succeed = false;
        protected string error = string.Empty, email = string.Empty;
        /// <summary>
        /// Set to the integer value of the invite mode when a URL invite is decoded; DoRegister
        /// later reads a posted "mode" field and treats 2 as Url.
        /// </summary>
        protected int invitemode = 1;
        /// <summary>
        /// The invitation code passed to GetInviteInfo; for URL invites it is replaced by the first
        /// part of the decrypted value.
        /// </summary>
        protected string code;
        protected string isRegMobile = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // All the work runs only on the first GET, so a postback renders with the fields left
            // at their defaults.
            if (!IsPostBack)
            {
                if (!isTimeOut())//是否到期
                {
                    Response.Redirect(rooDir +"/home");
                }

                string OpenReg = Public.GetXMLValue("OpenReg");

                if (OpenReg == "0")
                {
                    PageError("管理员禁止注册！", Public.GetXMLValue("Url") + rooDir, true);
                }

                if (Public.GetXMLValue("isRegMobile") == "1") { isRegMobile = "或手机"; }

                // Every path through DoRegister that completes ends in Response.Redirect, so when
                // it is called the rest of this method is not reached.
                if (Request.Form["Register"] == "Submit")
                {
                    DoRegister();
                }
                if (!string.IsNullOrEmpty(Request["r"]))
                {
                    try
                    {
                        code = Request["r"].Trim();
                        var mode = EnumFriendInviteMode.Email;

                        User bll = new User();

                        // URL invites arrive URL-encoded and DES-encrypted; the decrypted text
                        // must split into exactly two parts on the separator, for example "abc" +
                        // separator + "xyz" gives code "abc", otherwise the page reports an
                        // invalid-length error.
                        if (Request.QueryString["a"] == "url")
                        {
                            //解码
                            var decode = DES.Decrypt(Input.URLDecode(code), SecretConfig.InviteKey, SecretConfig.InviteIV);
                            //验证随机字符串分割符
                            var arry = decode.Split(SecretConfig.InviteSeparator);
                            if (arry.Length == 2)
                            {
                                code = arry[0];
                                mode = EnumFriendInviteMode.Url;
                                invitemode = (int)mode;
                            }
                            else
                            {
                                PageError("参数无效(length)，请与系统管理员联系！", "InviteReg.aspx");
                            }
                        }
                        // frnd is filled as an out value alongside the invitation details.
                        info = bll.GetInviteInfo(code, mode, out frnd);
                        // When the invitation already names an invitee, the email box is locked so
                        // the address cannot be changed.
                        if (!string.IsNullOrEmpty(info.Invitee))
                        {
                            TxtEmail.Disabled = true;
                        }
                        if (mode == EnumFriendInviteMode.Url)
                        {
                            // URL invites have no personal message, so the postscript is taken
                            // from the configured "inviteReg" template with {siteName}
                            // substituted.
                            info.Postscript = Public.GetXMLValue("inviteReg").Replace("{siteName}", UiConfig.SiteName);
                        }
                    }
                    catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
                    {
                        PageError(ex.Message, "");
                    }
                }
                else
                {
                    PageError("参数不完整", "InviteReg.aspx");
                }

                if (!succeed)
                {
                    SollaDor.Home.Dict dict = new Dict();
                    IList<DictAreaInfo> list = dict.GetArea();

                    foreach (DictAreaInfo area in list)
                    {
                        // Areas with ParentID 0 become options; every other area is appended as
                        // "new Array('parent','id','name')", e.g. two children of area 1 give "new
                        // Array('1','10','A'),new Array('1','11','B')".
                        if (area.ParentID.Equals(0))
                            //拼接国家
                            province += "<option value=\"" + area.ID + "\">" + area.Name + "</option>";
                        else
                        {
                            if (!cityarray.Equals(string.Empty))
                                cityarray += ",";
                            //拼接省份
                            cityarray += "new Array('" + area.ParentID + "','" + area.ID + "','" + area.Name + "')";
                        }
                    }
                }
                // Binds the protected fields above into the page's data-binding expressions.
                this.DataBind();
            }
        }

        protected void DoRegister()
        {
            UserInfo info = new UserInfo();
            info.Username = Request["TxtName"];
            info.Password = Request["TxtPassword"];
            // Convert.ToInt32 returns 0 for a missing value but throws on non-numeric text.
            info.Province = Convert.ToInt32(Request["SlctProvince"]);
            info.City = Convert.ToInt32(Request["SlctCity"]);

            EnumFriendInviteMode mode = EnumFriendInviteMode.Email;
            // In URL mode the typed TxtEmail is used and also kept in the email field; otherwise
            // the hidden TxtEmails is read, since the visible box may have been disabled and
            // disabled inputs are not posted.
            if (Convert.ToInt32(Request["mode"]) == 2)
            {
                mode = EnumFriendInviteMode.Url;
                info.Email = email = Request["TxtEmail"];
            }
            else
            {
                info.Email = Request["TxtEmails"];
            }

            User user = new User();
            int id;

            UserBasicInfo baseinfo = new UserBasicInfo();
            bool isIncomplete = false;
            if (string.IsNullOrEmpty(Request["Slctgender"])) { isIncomplete = true; }

            // Only the gender field is checked here; an empty value sends the user back to the
            // home page with the message in "r".
            if (isIncomplete)
            {
                error = "所有项目必须填写！";
                Response.Redirect(rooDir + "/?r=" + Input.URLEncode(error));
            }
            baseinfo.Sex = Convert.ToInt32(Request["Slctgender"]);
            EnumRegister ev = user.InviterRegister(info, baseinfo, mode, Request["r"], out id);

            // EmailEnable is handled like success for the email-invite path and for URL invites
            // when RegVer is "0", logging the user in directly; with RegVer set to another value
            // it shows a resend link instead.
            if (ev == EnumRegister.Succeed || ev == EnumRegister.EmailEnable)
            {
                if (mode == EnumFriendInviteMode.Email)
                {
                    // The cookie stores the MD5 of the password rather than the password itself.
                    UserPage.SetCookie(id, info.Username, Input.MD5(info.Password, false), "", false);
                    Response.Redirect(rooDir + "/home/space/edit.aspx?f=1");
                }
                else
                {
                    string RegVer = Public.GetXMLValue("RegVer");
                    if (RegVer == "0")
                    {
                        UserPage.SetCookie(id, info.Username, Input.MD5(info.Password, false), "", false);
                        Response.Redirect(rooDir + "/home/space/edit.aspx?f=1");
                    }
                    else
                    {
                        if (ev == EnumRegister.EmailEnable)
                        {
                            // The address is HTML-encoded for display and URL-encoded then
                            // HTML-encoded inside the link's query string.
                            error = "Email(" + Input.HtmlEncode(info.Email) + ")未发送成功。请重新<a href=\"EmailActive.aspx?email=" + Input.HtmlEncode(Input.URLEncode(info.Email)) + "\">发送邮件</a>。";
                        }
                        else
                        {
                            DisSucc(info.Email);
                        }

                    }
                }
            }
            else if (ev == EnumRegister.Occupation)
            {
                error = "该Email(" + Input.HtmlEncode(info.Email) + ")地址已注册过帐户";
            }
            else if (ev == EnumRegister.InvitationInvalid)
            {
                error = "该邀请验证码无效";
            }
            else if (ev == EnumRegister.InvitationRegister)
            {
                error = "该邀请邮箱(" + Input.HtmlEncode(info.Email) + ")已经注册";
            }
            else
            {
                error = "系统错误,请稍后再试";
            }
            // Every outcome not redirected earlier, including the EmailEnable message, goes to the
            // home page with the error URL-encoded.
            Response.Redirect(rooDir + "/?r=" + Input.URLEncode(error));
        }
        /// <summary>
        /// 去成功页
        /// </summary>
        /// <param name="email"></param>
        private void DisSucc(string email)
        {
            Response.Redirect(rooDir + "/EURegisterResult.aspx?email=" + Input.URLEncode(email));
        }
    }
}
