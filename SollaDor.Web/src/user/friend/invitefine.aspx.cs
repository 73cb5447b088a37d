/*
 * Sends friend invitations for the addresses posted in TxtEmails and shows the result for each
 * address. The optional note in TxtExtraNote is screened through Public.CheckKey, and any keyword
 * it returns is replaced with ***. Friend.InviteFriends then takes the whole address string and
 * returns a status code per address. The loop turns those codes into HTML lists collected in rest,
 * which the page shows after DataBind.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Data.SqlClient;

using SollaDor.Model;
using SollaDor.Common;
using SollaDor.UI.Control;
using SollaDor.Config;
using SollaDor.UI.Page;
using SollaDor.Manage;
using SollaDor.Home;

namespace SollaDor.Web.user.friend
{
    public partial class invitefine : UserPage
    {

        protected string rest = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {

            string email = Request.Form["TxtEmails"];
            // A missing or blank address field stops early with a message, still calling DataBind
            // so that rest is shown.
            if (email == null || email.Trim() == string.Empty)
            {
                rest = "<div class=\"content bold reshow\">Email不能为空</div>";
                this.DataBind();
                return;
            }




            string pmcontent = Request.Form["TxtExtraNote"];
            string keywords = Public.CheckKey(pmcontent, true);
            if (!string.IsNullOrEmpty(keywords))
            {
                // Only the one string returned by CheckKey is masked, but every occurrence of it
                // is replaced.
                pmcontent = pmcontent.Replace(keywords, "***");
            }

            Friend fs = new Friend();
            bool fa = false;
            // Only a ReVite value of "1" sets the last InviteFriends flag; any other value leaves
            // it false.
            if (Request.Form["ReVite"] == "1") fa = true;

            Dictionary<string, int> result = fs.InviteFriends(UserID, UserName, email, pmcontent, fa);
            string results = string.Empty;
            foreach (KeyValuePair<string, int> k in result)
            {

                // Codes mean: 0 sent, 1 already registered on the site, 2 already invited, 3 send
                // failed, 4 mail delivery failed.
                switch (k.Value)
                {

                    case 0:
                        results = ("<span class=\"green pstr\">成功发送邀请！</span>");
                        break;

                    case 1:
                        results = ("<span class=\"reshow pstr\">已在本站注册！</span> ");
                        break;
                    case 2:
                        results = ("<span class=\"reshow pstr\">已被邀请！</span> ");
                        break;
                    case 3:
                        results = ("<span class=\"reshow pstr\">发送邀请失败！</span>");
                        break;
                    case 4:
                        results = "<span class=\"reshow pstr\">发送邀请失败：邮件发送失败！</span>";
                        break;

                }
                // Each address gets its own list holding one item: the address followed by its
                // status in parentheses.
                rest += "<ul><li>";
                rest += k.Key + " (" + results + ")</li>\r\n";
                rest += "</ul>\r\n";

            }
            this.DataBind();
        }
    }
}
