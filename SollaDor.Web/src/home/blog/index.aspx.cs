/*
 * A post submitted through the form is saved first and the browser is sent to its page; otherwise
 * the query string picks the list. With a member id, that member's page of posts is fetched,
 * stripped of posts the viewer may not see, and paged from the member's total count. Without one,
 * a stored paged query over the viewer's friends fills the repeater and the page count.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Control;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.blog
{
    /// <summary>
    /// Blog lists: the friends' posts, or a member's (?r=uid, ?r=my) with the form that writes a post (Blog.Deliver).
    /// </summary>
    public class index : UserPage
    {
        protected Repeater RptBlog;
        protected HtmlGenericControl DivPage;
        protected int uid;

        protected void Page_Load(object sender, EventArgs e)
        {
            Blog blog = new Blog();
            if (Request.Form["TxtContent"] != null)
            {
                BlogInfo info = new BlogInfo { UserID = UserID, Title = Request.Form["TxtTitle"], Content = Input.ToHtml(Request.Form["TxtContent"]), Privacy = (EnumPrivacy)Convert.ToInt32(Request.Form["Privacy"]) };
                // Redirect ends the response here, so the listing code below does not run after a
                // post.
                Response.Redirect(rooDir + "/blog/b" + blog.Deliver(info, false) + ".aspx");
            }
            string r = Request.QueryString["r"];
            int page = Convert.ToInt32(Request.QueryString["Page"]);
            int rc, pc;
            // TryParse leaves uid at 0 for a missing or non-numeric r, which selects the friends
            // list.
            if (r == "my") uid = UserID; else int.TryParse(r, out uid);
            if (uid > 0)
            {
                List<BlogInfo> list = blog.getAllByUserID(uid, page);
                list.RemoveAll(b => !PrivacyAvailable(b.Privacy, UserID, b.UserID));
                RptBlog.DataSource = list;
                // This is ceiling division at ten per page: 25 posts give 34 / 10 = 3 pages.
                pc = (blog.UserBlogCount(uid, -1) + 9) / 10;
            }
            else
            {
                RptBlog.DataSource = UtilPage.GetPage("BlogList_Friend_aspx", page, 10, out rc, out pc, new SqlConditionInfo("@UserID", UserID, TypeCode.Int32));
            }
            RptBlog.DataBind();
            if (pc > 1) DivPage.InnerHtml = PageNavigator.Pagination(page, pc, "index.aspx?r=" + r);
        }
    }
}
