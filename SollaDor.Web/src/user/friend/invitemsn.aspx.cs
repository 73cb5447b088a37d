/*
 * Reads an MSN login and password posted from a form, connects with MSNConnection, and builds an
 * HTML list of the account's contacts to invite. Each contact becomes a pre-checked TxtEmails
 * checkbox whose value is the contact's key. Both the key and the value are HTML-encoded and
 * appended to the public result string, and Cnt shows how many contacts there are. Error codes 1
 * and 401 send the user to the error page with a URL-encoded message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.UI;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Web.user.friend
{
    public partial class invitemsn : SollaDor.UI.Page.UserPage
    {
        public string result = "";
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!this.Page.IsPostBack)
            {
                FindData();
                this.DataBind();
            }
        }
        protected void ShowErr(string MSG)
        {
            // Response.Redirect with a single argument ends the request, so each call to ShowErr
            // stops processing at that point.
            Response.Redirect(rooDir + "/user/ErrorPage.aspx?r=" + Input.URLEncode(MSG));
        }
        protected void FindData()
        {
            string msnname = Request.Form["login"];
            string msnpass = Request.Form["password"];
            if (String.IsNullOrEmpty(msnname)) ShowErr("MSN帐号不能为空!");
            MSNConnection msn = new MSNConnection();
            // Any return code other than 0, 1 or 401 leaves result empty and Cnt unset.
            switch (msn.Connect(msnname, msnpass))
            {
                case 1: ShowErr("MSN帐号或密码错误！请重新再试"); break;
                case 401: ShowErr("未知错误!请重新再试"); break;
                case 0: //连接成功
                    Dictionary<string, string> dicLinkmans = msn.Linkmans;
                    foreach (KeyValuePair<string, string> kvp in dicLinkmans)
                    {
                        result += "<div class=\"content\">";
                        result += "<input type=\"checkbox\" name=\"TxtEmails\" value=\"" + HttpUtility.HtmlEncode(kvp.Key) + "\" checked=\"checked\" />" + HttpUtility.HtmlEncode(kvp.Value) + "";
                        result += " <span class=\"tshow\">(" + HttpUtility.HtmlEncode(kvp.Key) + ")</span></div>";
                    }
                    Cnt.Text = dicLinkmans.Count.ToString();
                    break;
            }
        }
    }
}
