/*
 * Loading the page records a test activity for the current user. It then writes three counts to
 * the response, separated by line breaks: the user's activities fetched with 5, the friends array
 * length and the user's notices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.AppClient;

namespace testapp
{
    public partial class _Default : SollaDor.AppClient.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            UserInfo user = SollaDor.AppClient.User.GetUserInfo();
            ActiveInfo info = new ActiveInfo();
            info.UserID = SollaDor.AppClient.User.UserID;
            info.Content = "testcontent";
            Activity.Add(info);
            List<ActiveInfo> list = Activity.GetList(this.UserID, 5);
            // Only the count is written, as raw text before any page markup.
            Response.Write(list.Count);
            Response.Write("<br />");
            Response.Write(Friend.Get().Length);
            Response.Write("<br />");
            Response.Write(Notification.GetNotice(this.UserID).Count);
            NoticeInfo notice = new NoticeInfo();
        }
    }
}
