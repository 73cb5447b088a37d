/*
 * Ajax handler for a movie page: after checking that someone is signed in, Operate reads Action
 * from the query string and writes a fragment for it. Save and Edit handle the user's review,
 * Think and NoThink toggle the want and not-want marks, Open and Close expand or shorten the plot
 * text, and SaveScore stores a rating. The mark and score actions re-read the movie at the end and
 * render the same rating summary.
 */
using System;
using SollaDor.UI.Page;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.Common;
namespace SollaDor.Web.Inc
{
    public class MovieAjax : BasePage
    {


        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The fragments change after every action, so the response is marked no-cache to keep
            // the browser from reusing an old one.
            Response.CacheControl = "no-cache";
            // A user id of 0 means nobody is signed in, and no action runs in that case.
            if (GetUserID() == 0)
            {
                Response.Write("请登录后操作！");
                Response.End();
            }
            else
            {
                Operate();
            }
        }

        protected void Operate()
        {
            string action = Request.QueryString["Action"];
            string content = Request.QueryString["Content"];
            string id = Request.QueryString["movieid"];
            string score = Request.QueryString["Score"];
            string str = "";
            string returnvalue = "False";
            Movie ct = new Movie();
            MovieInfo info = new MovieInfo();
            // A missing movieid converts to 0; a non-numeric one throws.
            int mid = Convert.ToInt32(id);
            int starscore = 0;
            // An Action not listed here leaves str empty, so an empty body is written.
            switch (action)
            {
                case "Save":
                    ct.SaveComment(GetUserID(), mid, content);
                    // The saved text is HTML-encoded for display and followed by a link that asks
                    // for the Edit form again.
                    str = "<div id=\"movie-review\"><div class=\"content\" runat=\"server\" id=\"div_review\">" + Input.HtmlEncode(content) + "</div>" +
                        "<br />(<a href=\"javascript:void(0);\" onclick=\"EditComm(document.form1.HidMovieID.value);\" class=\"edit\">修改评论</a>)<span id=\"span_err\"></span></div>";
                    break;
                case "Edit":
                    string comment = ct.getComment(GetUserID(), mid);
                    str = "<p><textarea id=\"review\" rows=\"3\" maxlength=\"500\" style=\"width: 250px\">" + Input.HtmlEncode(comment) + "</textarea></p>" +
                        "<p class=\"pstr\"><input type=\"button\" class=\"f-button\" value=\"发表评论\" onclick=\"javascript:SaveComm(document.form1.review.value,document.form1.HidMovieID.value);\" />" +
                        "<span id=\"span_err\"></span></p>";
                    break;
                case "Think":
                    // The toggle state for each movie lives only in the session, under ThinkMovie
                    // plus the id, such as ThinkMovie12. A missing key, or any value other than
                    // True, adds the mark. True removes the mark and resets the key to empty, so
                    // clicks alternate add, remove, add.
                    if (Session["ThinkMovie" + mid] != null)
                    {
                        bool isExist = Session["ThinkMovie" + mid].ToString() == "True" ? false : true;
                        if (!isExist)
                        {

                            ct.UpdateWanna(mid, GetUserID(), false);
                            Session["ThinkMovie" + mid] = "";
                        }
                        else
                        {
                            ct.UpdateWanna(mid, GetUserID(), true);
                            Session["ThinkMovie" + mid] = "True";
                            returnvalue = "True";

                        }
                    }
                    else
                    {


                        ct.UpdateWanna(mid, GetUserID(), true);
                        Session["ThinkMovie" + mid] = "True";
                        returnvalue = "True";

                    }
                    info = ct.GetMovieInfo(mid);
                    // The integer form of Score picks the star class, and Score doubled is shown
                    // out of ten. A Score of 4 renders rate-star4 and 8/10.
                    starscore = Convert.ToInt32(info.Score);
                    str = "<span class=\"rate-star rate-star" + starscore + "\">" + starscore + "</span> " + (info.Score * 2) + "/10 (<span class=\"reshow\">" + info.Seen + "</span> 人) &nbsp; <span class=\"reshow\">" + info.Wanna + "</span> 人想看，<span class=\"reshow\">" + info.Wonna + "</span> 人不想看";
                    break;
                case "NoThink":
                    // Same session toggle as Think, but under a separate NoThinkMovie key and
                    // through UpdateWonna.
                    if (Session["NoThinkMovie" + mid] != null)
                    {
                        bool isExist = Session["NoThinkMovie" + mid].ToString() == "True" ? false : true;
                        if (!isExist)
                        {

                            ct.UpdateWonna(mid, GetUserID(), false);
                            Session["NoThinkMovie" + mid] = "";
                        }
                        else
                        {
                            ct.UpdateWonna(mid, GetUserID(), true);
                            Session["NoThinkMovie" + mid] = "True";
                            returnvalue = "True";

                        }
                    }
                    else
                    {


                        ct.UpdateWonna(mid, GetUserID(), true);
                        Session["NoThinkMovie" + mid] = "True";
                        returnvalue = "True";

                    }
                    info = ct.GetMovieInfo(mid);
                    starscore = Convert.ToInt32(info.Score);
                    str = "<span class=\"rate-star rate-star" + starscore + "\">" + starscore + "</span> " + (info.Score * 2) + "/10 (<span class=\"reshow\">" + info.Seen + "</span> 人) &nbsp; <span class=\"reshow\">" + info.Wanna + "</span> 人想看，<span class=\"reshow\">" + info.Wonna + "</span> 人不想看";
                    break;
                case "Open":
                    info = ct.GetMovieInfo(mid);
                    // Shows the full plot with a link that requests Close, which swaps back to the
                    // short form.
                    str = info.Gut + "<a href=\"javascript:void(0);\" onclick=\"javascript:MoreGut(" + mid + ",'Close');\">收起...</a>";
                    break;
                case "Close":
                    info = ct.GetMovieInfo(mid);
                    // Plots over 200 characters are cut by GetSubString and given a link that
                    // requests Open; shorter ones are shown whole with no link.
                    if (info.Gut.Length > 200)
                    {
                        str = Input.GetSubString(info.Gut, 200) + "... <a href=\"javascript:void(0);\" onclick=\"javascript:MoreGut(" + mid + ",'Open');\">更多...</a>";
                    }
                    else
                    {
                        str = info.Gut;
                    }
                    break;
                case "SaveScore":
                    int score1 = Convert.ToInt32(score);
                    // The rating is stored for the signed-in user, then the summary is rebuilt
                    // from freshly read movie info.
                    ct.SaveScore(GetUserID(), mid, score1);
                    info = ct.GetMovieInfo(mid);
                    starscore = Convert.ToInt32(info.Score);
                    str = "<span class=\"rate-star rate-star" + starscore + "\">" + starscore + "</span> " + (info.Score * 2) + "/10 (<span class=\"reshow\">" + info.Seen + "</span> 人) &nbsp; <span class=\"reshow\">" + info.Wanna + "</span> 人想看，<span class=\"reshow\">" + info.Wonna + "</span> 人不想看";
                    break;
            }
            Response.Write(str);
            Response.End();
        }
    }
}
