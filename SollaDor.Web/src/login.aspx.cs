/*
 * Processes sign-out and the login form posted to this page. On a non-postback request, r=out
 * empties the SNSUserPassPort cookie and returns to the site root. Any other request optionally
 * verifies and consumes the session check code, then checks the posted email and password through
 * User.Login. The login state then decides between setting the login cookie and redirecting, or
 * showing an error through PageError. The check-code step is on only when the loginCode setting
 * equals "1".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.UI.Page;

namespace SollaDor.Web
{
    public partial class login : BasePage
    {
        /// <summary>
        /// Holds the trimmed posted address. It is set before the login attempt and is available to
        /// the data-binding expressions evaluated by DataBind at the end.
        /// </summary>
        protected string email = string.Empty;
        protected int flag = -1;
        /// <summary>
        /// Set from the loginCode setting at the start of every request; it switches the check-code
        /// verification on.
        /// </summary>
        protected bool isCode = false;

        protected void Page_Load(object sender, EventArgs e)
        {

            if (Public.GetXMLValue("loginCode") == "1") {
                isCode = true;
            }

            // Nothing is done on a postback of this page; sign-out and login are both handled on
            // non-postback requests.
            if (!IsPostBack)
            {
                string k = Request.QueryString["r"];
                if (k == "out")
                {
                    //退出
                    HttpCookie cookie = Context.Request.Cookies["SNSUserPassPort"];
                    if (cookie != null)
                    {
                        // Sign-out does not delete the cookie. It empties the cookie's values and
                        // sends it back with the configured domain and an expiry 20 days ahead, so
                        // the browser keeps an empty cookie.
                        cookie.Values.Clear();
                        cookie.Domain = UiConfig.CookieDomain;
                        cookie.Expires = DateTime.Now.AddDays(20);
                        Response.SetCookie(cookie);
                    }
                    Response.Redirect(rooDir + "/");
                }
                else
                {
                    //登陆验证
                    if (isCode)
                    {
                       if(Session["CheckCode"]==null){
                            PageError("验证码过期，请重新登陆！", rooDir + "/");
                        }
                       if (string.IsNullOrEmpty(Session["CheckCode"].ToString()))
                       {
                            PageError("验证码过期，请重新登陆！", rooDir + "/");
                       }
                       else
                        {
                            string checkCode = Session["CheckCode"].ToString();
                            // The code is removed as soon as it is read, so each issued code
                            // serves a single login attempt; a retry needs a new one.
                            Session.Remove("CheckCode");
                            // This is an exact, case-sensitive comparison with the posted
                            // TxtLogCode value.
                            if (Request.Form["TxtLogCode"] != checkCode)
                            {
                                PageError("验证码错误，请重新登陆！", rooDir + "/");
                            }
                        }                         
                    }
                    // A missing or whitespace-only email or password ends here. With a=relog the
                    // message says the login has expired instead of asking for both fields.
                    if (Request.Form["TxtLogEmail"] == null || Request.Form["TxtLogPassword"] == null || Request.Form["TxtLogEmail"].Trim() == string.Empty || Request.Form["TxtLogPassword"].Trim() == string.Empty)
                    {
                        if (Request.QueryString["a"] == "relog")
                        {
                            PageError("登录已经过期！", rooDir + "/");
                        }
                        else
                        {
                            PageError("请填写用户名和密码！", rooDir + "/");
                        }
                    }
                    else
                    {
                        email = Request.Form["TxtLogEmail"].Trim();
                        string password = Request.Form["TxtLogPassword"].Trim();
                        string act = Request.Form["ChbLogAuto"];
                        string returnUrls = Request.Form["Retrunurls"];
                        User us = new User();

                        int usID;
                        string userName;
                        string strGIDList;
                        int integral;
                        // Login returns the state and, through out parameters, the user id, the
                        // name, a group-id list and the points. These out values are used only in
                        // the success case.
                        switch (us.Login(email, password, out usID, out userName, out strGIDList,out integral))
                        {
                            case Model.EnumLoginState.成功:
                                //设置cookie
                                bool remerbPass=false;
                                if (act == "on")
                                    remerbPass =true;
                                // The cookie stores an MD5 of the password rather than the
                                // password itself. ChbLogAuto arrives as "on", the default value a
                                // checked checkbox posts, when the remember option is ticked.
                                UserPage.SetCookie(usID, userName, Input.MD5(password, false), strGIDList, remerbPass);
                                // Calls updateinte for the user with an amount of 1 and a login
                                // description; the gift page uses the same method to charge
                                // points.
                                us.updateinte(usID, 1, 0, 0, "登录");

                                // A return URL is followed only when it is present and contains
                                // none of inc/, /login.aspx or /home/ram/net.aspx. This keeps the
                                // user from being sent to an Ajax fragment or back to this page.
                                if (!string.IsNullOrEmpty(returnUrls)&&returnUrls.IndexOf("inc/")==-1 && returnUrls.IndexOf("/login.aspx")==-1 && returnUrls.IndexOf("/home/ram/net.aspx")==-1)
                                {

                                    // An empty group list together with 0 points sends the user to
                                    // the profile edit page with f=1, in this branch and in the
                                    // else branch alike. Example: strGIDList "" with integral 0
                                    // goes to edit.aspx?f=1, while the same list with 1 point goes
                                    // on to the return URL.
                                    if (string.IsNullOrEmpty(strGIDList) && integral == 0)
                                    {
                                        Response.Redirect(rooDir + "/home/space/edit.aspx?f=1");
                                        return;
                                    }
                                    else
                                    {
                                        // Return URLs carry "&" written as "-----", so
                                        // a.aspx?x=1-----y=2 becomes a.aspx?x=1&y=2.
                                        Response.Redirect(returnUrls.Replace("-----", "&"));
                                        return;
                                    }
                                }
                                else
                                {

                                    if (string.IsNullOrEmpty(strGIDList) && integral == 0)
                                    {
                                        Response.Redirect(rooDir + "/home/space/edit.aspx?f=1");
                                        return;
                                    }
                                    else
                                    {
                                        Response.Redirect(rooDir + "/home");
                                        return;
                                    }
                                }
                            // The other states show a message that names the email; the
                            // not-activated message links to EmailActive.aspx.
                            case Model.EnumLoginState.未激活:
                                //警告
                                PageError("帐号(" + email + ")未通过<a href=\"EmailActive.aspx\">电子邮件激活</a>", email);
                                break;
                            case Model.EnumLoginState.错误:
                                //错误
                                PageError("用户名(" + email + ")和密码错误！", email);
                                break;
                            case Model.EnumLoginState.锁定:
                                //锁定
                                PageError("用户(" + email + ")已经被锁定！", email);
                                break;

                        }
                    }
                    // Runs after every login path that is not ended by a redirect, binding the
                    // page's data expressions to the fields set above.
                    DataBind();
                }

            }
        }


    }

         
}
