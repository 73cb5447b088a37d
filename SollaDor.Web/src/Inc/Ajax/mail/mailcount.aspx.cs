/*
 * Answers an AJAX request with the current user's inbox count as a small HTML fragment, but only
 * when the query parameter a equals gc. Any other value writes nothing here and lets the page
 * render normally.
 */
namespace SollaDor.Web.Inc.Ajax.mail
{
    using SollaDor.Home;
    using SollaDor.UI.Page;
    using System;

    public class mailcount : UserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Caching is disabled so each poll gets a fresh count.
            base.Response.CacheControl = "no-cache";
            this.getCount();
        }

        protected void getCount()
        {
            string str = base.Request.QueryString["a"];
            if (str == "gc")
            {
                Mail mail = new Mail();
                int num = mail.InBoxCount(base.UserID);
                // A positive count is wrapped in a highlighted span, and zero is written as plain
                // (0).
                if (num > 0)
                {
                    base.Response.Write("(<span class=\"reshow bold\">" + num + "</span>)");
                }
                else
                {
                    base.Response.Write("(0)");
                }
                base.Response.End();
            }
        }
    }
}
