/*
 * Manages the movie list: a category menu with counts, a delete action driven by the query string,
 * and a paged list of 20 movies. Page_Load runs Operate first, so a delete redirects before any
 * list is loaded, and then runs LoadList. LoadList filters by category c when it is an integer,
 * otherwise by the Key text box, and otherwise lists everything. Button1_Click reloads the list
 * when page validation passes.
 */
using SollaDor.UI.Control;

namespace SollaDor.Web.system.movie
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class index : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl DivErr;
        protected HtmlForm form1;
        protected HtmlGenericControl SortList;
        protected Repeater Rpt_MovieList;
        protected HtmlGenericControl DivPage;
        protected TextBox Key;
        protected Button Button1;
        protected string sort = "movie";

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (Page.IsValid) LoadList();
        }

        protected void LoadList()
        {
            int num;
            int num2;
            int num3 = 0;
            // Convert.ToInt32 turns a missing Page value into 0, which is passed to GetPage as is.
            num3 = Convert.ToInt32(Request.QueryString["Page"]);
            DataTable page = null;
            string str = Request.QueryString["c"];
            if (Input.IsInteger(str))
            {
                SqlConditionInfo info = new SqlConditionInfo("@C", Convert.ToInt32(str), TypeCode.Int32);
                page = UtilPage.GetPage("MovieList_C_aspx", num3, 20, out num, out num2, info);
            }
            else if (Key.Text.Trim() != string.Empty)
            {
                // Keyword search uses Blur 3 on the raw box text, while the emptiness test above
                // trims it.
                SqlConditionInfo info2 = new SqlConditionInfo("@Key", Key.Text, TypeCode.String)
                {
                    Blur = 3
                };
                page = UtilPage.GetPage("MovieList_Key_aspx", num3, 20, out num, out num2, info2);
            }
            else
            {
                page = UtilPage.GetPage("movieList_aspx", num3, 20, out num, out num2, null);
            }
            if (page != null)
            {
                Rpt_MovieList.DataSource = page;
                Rpt_MovieList.DataBind();
            }
            // The pager appears only above 20 matches; its base URL keeps a category filter but
            // not the keyword.
            if (num > 20)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(num3, num2, Input.IsInteger(str) ? ("index.aspx?c=" + str) : "index.aspx");
            }
        }

        protected void Operate()
        {
            string str = "<li><a href=\"index.aspx\">所有影片</a></li>";
            Movie movie = new Movie();
            DataTable dt = movie.getDictMovieSortList();
            if ((dt != null) && (dt.Rows.Count > 0))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each category links by its id and shows SortName with Scount in brackets,
                    // such as Action(5).
                    str = str + "<li><a href=\"index.aspx?c=" + dt.Rows[i]["id"].ToString() + "\">" + dt.Rows[i]["SortName"].ToString() + "(" + dt.Rows[i]["Scount"].ToString() + ")</a></li>";
                }
            }
            dt.Clear();
            dt.Dispose();
            SortList.InnerHtml = str;
            string str2 = Request.QueryString["action"];
            // action=del deletes the movie given by id, and DelMovie must return 1 for the
            // redirect back to the list. Any other result, or a missing id, goes through PageError
            // back to index.aspx.
            if (str2 == "del")
            {
                string str3 = Request.QueryString["id"];
                if ((str3 == null) || (str3 == ""))
                {
                    PageError("参数传递错误!", "index.aspx");
                }
                Movie movie2 = new Movie();
                if (movie2.DelMovie(Convert.ToInt32(str3)) == 1)
                {
                    Response.Redirect("index.aspx");
                }
                else
                {
                    PageError("删除电影失败!", "index.aspx");
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Operate();
            LoadList();
        }
    }
}
