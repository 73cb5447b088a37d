/*
 * Shows a ranking of movies among the current user's friends, with a bar per row, plus a line of
 * links to movie sort categories. LoadList stores the first row's cnt in MaxCnt before binding the
 * repeater. getWidth, called during repeater binding, then scales every row against that reference
 * value. getSort builds the category links from the sort dictionary table.
 */
namespace SollaDor.Web.home.Movie
{
    using SollaDor.Home;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class top : UserPage
    {
        /// <summary>
        /// MaxCnt holds the reference count for bar widths; it stays 0 when no rows were loaded.
        /// </summary>
        private double MaxCnt;
        protected HtmlForm form_Search;
        protected HtmlGenericControl ptitle;
        protected HtmlInputText moviename;
        protected Literal Lit_SortName;
        protected Repeater Rpt_TopFriend;

        /// <summary>
        /// Returns the class attribute current when the row's uid is the signed-in user, and an
        /// empty string otherwise.
        /// </summary>
        protected string getCss(object uid)
        {
            string str = "";
            if (Convert.ToInt32(uid) == base.UserID)
            {
                str = "class=\"current\"";
            }
            return str;
        }

        protected void getSort()
        {
            string str = "";
            SollaDor.Home.Movie movie = new SollaDor.Home.Movie();
            DataTable dictMovieSortList = movie.getDictMovieSortList();
            for (int i = 0; i < dictMovieSortList.Rows.Count; i++)
            {
                string str2 = str;
                str = str2 + " <a href=\"../movie/?s=" + dictMovieSortList.Rows[i]["ID"].ToString() + "&r=all\">" + dictMovieSortList.Rows[i]["SortName"].ToString() + "</a> |";
            }
            // TrimEnd removes the trailing separator, so "A |  B |" ends as "A |  B " with no
            // final bar.
            this.Lit_SortName.Text = str.TrimEnd(new char[] { '|' });
        }

        /// <summary>
        /// Scales Cnt to a width out of 250. For example, MaxCnt 40 and Cnt 10 give 62.5. While
        /// MaxCnt is 0 the width is 0, which avoids a division by zero.
        /// </summary>
        protected string getWidth(object Cnt)
        {
            double num2 = 0.0;
            if (this.MaxCnt != 0.0)
            {
                num2 = (Convert.ToDouble(Cnt) / this.MaxCnt) * 250.0;
            }
            return num2.ToString();
        }

        protected void LoadList()
        {
            SollaDor.Home.Movie movie = new SollaDor.Home.Movie();
            DataTable topFriendMovie = movie.getTopFriendMovie(base.UserID);
            if ((topFriendMovie != null) && (topFriendMovie.Rows.Count > 0))
            {
                // The first row's cnt becomes the reference, so the rows must arrive with the
                // largest count first for widths to stay within 250.
                this.MaxCnt = Convert.ToDouble(topFriendMovie.Rows[0]["cnt"].ToString());
                this.Rpt_TopFriend.DataSource = topFriendMovie;
                this.Rpt_TopFriend.DataBind();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            base.DataBind();
            this.LoadList();
            this.getSort();
        }
    }
}
