/*
 * Saves a comment on the photo given by r when the page receives a posted form, then redirects to
 * that photo's view page. The comment is stored unlocked, with the current user, the client IP and
 * the current time. Its body is passed through Input.Filter.
 */
namespace SollaDor.Web.user.Album
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Page;
    using System;

    public class PhotoCommentAdd : UserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A request with no form fields does nothing here and renders the page.
            if (base.Request.Form.Count > 0)
            {
                this.saveComment();
            }
        }

        protected void saveComment()
        {
            PhotoCommentInfo info = new PhotoCommentInfo();
            info.IsLock = EnumIsLock.No;
            // r is filtered before conversion, and a non-numeric value makes Convert.ToInt32
            // throw.
            info.PhotoID = Convert.ToInt32(Input.Filter(base.Request.QueryString["r"]));
            info.PostIP = Public.GetClientIP();
            info.PostTime = DateTime.Now;
            info.UserID = base.UserID;
            info.Content = Input.Filter(base.Request.Form["body"]);
            PhotoComment comment = new PhotoComment();
            comment.Add(info, base.UserID);
            base.Response.Redirect("Photoview.aspx?r[0]=" + info.PhotoID);
        }
    }
}
