/*
 * Builds the movie home page: a category dropdown, the paged movie list, and three small poster
 * lists. LoadList chooses one of several named paged queries from "r" (my, all, a numeric user id,
 * or anything else), "s" (category id), "key" and "Type", at ten rows per page. It also sets the
 * tab classes and sort visibility to match. The same query-string values are carried into the
 * pager links so that paging keeps the current view. The sort and top-list builders share the
 * single Movie instance md.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.UI.Control;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Home;
using SollaDor.Model;

namespace SollaDor.Web.home.Movie
{
    public partial class index : UI.Page.BasePage
    {
        #region 全局定义
        /// <summary>
        /// One Movie instance per page object, used by both GetMovieSort and GetTopList.
        /// </summary>
        SollaDor.Home.Movie md = new SollaDor.Home.Movie();

        #endregion

        #region 页面装载
        protected void Page_Load(object sender, EventArgs e)
        {
            GetMovieSort();
            // DataBind runs before LoadList, which binds Rpt_MovieList again with its own data.
            DataBind();
            LoadList();
            // The arguments are count, then flag, passed to Movie.GetTopMovie: 4 items with flag
            // 2, 6 with flag 0, and 6 with flag 1.
            TopLooked.InnerHtml = GetTopList(4,2);
            Tophits.InnerHtml = GetTopList(6, 0);
            Topcomment.InnerHtml = GetTopList(6, 1);
           
        }

        protected void LoadList()
        {
            string s = Request.QueryString["s"];
            string r = Request.QueryString["r"];
            DivPage.Visible = true;
            // Both pager visibilities are set again at the end from the row count.
            DivPage1.Visible = false;
            int n = 0;
            int numpages = 0;
            int pageNo = 0;
            // A missing Page converts to 0.
            pageNo = Convert.ToInt32(Request.QueryString["Page"]);
            DataTable info = null;
            switch (r)
            {

                case "my":
                    myli.Attributes.Add("class", "current");
                    allli.Attributes.Add("class", "");
                    fli.Attributes.Add("class", "");
                    showSort.Visible = false;
                    // "my" lists movies by the logged-in user's id from GetUserID().
                    info = UtilPage.GetPage("MovieList_my_aspx", pageNo, 10, out n, out numpages, new SqlConditionInfo("@UserID", GetUserID(), TypeCode.Int32));
                    break;
                case "all":
                    myli.Attributes.Add("class", "");
                    allli.Attributes.Add("class", "current");
                    fli.Attributes.Add("class", "");
                    showSort.Visible = true;
                    // With a key, Type selects the field to search. A Type outside the three cases
                    // leaves info null and n at 0, so nothing is bound and the count shows 0.
                    string key = Request.QueryString["key"];
                    if (!string.IsNullOrEmpty(key))
                    {
                        string t = Request.QueryString["Type"];
                       // The key is HTML-encoded before it goes into the heading markup.
                       KeyDiv.InnerHtml= "找到 <span class=\"reshow\">"+HttpUtility.HtmlEncode(key)+"</span> 的关键字";
                        if (!string.IsNullOrEmpty(t))
                        {
                            switch (t)
                            {
                                case "Director":
                                    info = UtilPage.GetPage("MovieList_Director_aspx", pageNo, 10, out n, out numpages, new SqlConditionInfo("@Key", key, TypeCode.String) { Blur = 3 });
                                    break;
                                case "Billing":
                                    info = UtilPage.GetPage("MovieList_Billing_aspx", pageNo, 10, out n, out numpages, new SqlConditionInfo("@Key", key, TypeCode.String) { Blur = 3 });
                                    break;
                                case "YearOnShow":
                                    info = UtilPage.GetPage("MovieList_YearOnShow_aspx", pageNo, 10, out n, out numpages, new SqlConditionInfo("@Key", key, TypeCode.String) { Blur = 3 });
                                    break;
                            }
                        }
                        else
                        {
                            KeyDiv.InnerHtml = "找到 <span class=\"reshow\">" + HttpUtility.HtmlEncode(key) + "</span> 的关键字";
                            info = UtilPage.GetPage("MovieList_Key1_aspx", pageNo, 10, out n, out numpages, new SqlConditionInfo("@Key", key, TypeCode.String) { Blur = 3 });
                        }

                    }
                    else
                    {
                        // s is converted only after Input.IsInteger accepts it; otherwise the
                        // unfiltered all-movies query runs.
                        if (Input.IsInteger(s))
                        {
                            info = UtilPage.GetPage("MovieList_all1_aspx", pageNo, 10, out n, out numpages, new SqlConditionInfo("@s", Convert.ToInt32(s), TypeCode.Int32));

                        }
                        else
                        {
                            info = UtilPage.GetPage("MovieList_all_aspx", pageNo, 10, out n, out numpages, null);

                        }
                    }
                    break;
                default:
                    // A numeric r is treated as another user's id: that user's name labels the
                    // third tab, and that user's movies are listed.
                    if (Input.IsInteger(r))
                    {
                        myli.Attributes.Add("class", "");
                        allli.Attributes.Add("class", "");
                        fli.Attributes.Add("class", "current");
                        showSort.Visible = false;
                        User user = new User();
                        UserInfo userInfo = new UserInfo();
                        userInfo = user.GetUserInfo(Convert.ToInt32(r));
                        // r has passed Input.IsInteger here, so it goes into the link without
                        // encoding.
                        fli.InnerHtml = "<a href=\"../movie?r=" + r + "\">" + HttpUtility.HtmlEncode(userInfo.Username) + "的电影/视频</a>";

                        info = UtilPage.GetPage("MovieList_my_aspx", pageNo, 10, out n, out numpages, new SqlConditionInfo("@UserID", Convert.ToInt32(r), TypeCode.Int32));
                    }
                    else
                    {
                        // Any other r, including a missing one, lands here and lists by the
                        // current user's id, through MovieList_1_aspx or, with a numeric s,
                        // MovieList_2_aspx.
                        myli.Attributes.Add("class", "");
                        allli.Attributes.Add("class", "");
                        fli.Attributes.Add("class", "current");
                        showSort.Visible = false;
                        if (Input.IsInteger(s))
                        {
                            info = UtilPage.GetPage("MovieList_2_aspx", pageNo, 10, out n, out numpages, new SqlConditionInfo("@s", Convert.ToInt32(s), TypeCode.Int32), new SqlConditionInfo("@UserID", GetUserID(), TypeCode.Int32));
                        }
                        else
                        {
                            info = UtilPage.GetPage("MovieList_1_aspx", pageNo, 10, out n, out numpages, new SqlConditionInfo("@UserID", GetUserID(), TypeCode.Int32));
                        }
                    }

                    break;
            }

            if (info != null)
            {
                Rpt_MovieList.DataSource = info;
                Rpt_MovieList.DataBind();
                // An empty result still binds the empty repeater, then replaces DivResult with the
                // no-movies item.
                if (info.Rows.Count == 0)
                {
                    DivResult.InnerHtml = "<li>暂时还没有电影。</li>";
                    DivResult.Attributes.Add("class", "nc");
                }
            }

            // The pager appears only above 10 rows; for example, 25 rows put the same pager HTML
            // at both top and bottom.
            if (n > 10)
            {
                // Each part is URL-encoded, and missing values become empty, so a plain "all" view
                // links to "../movie?r=all&s=&key=&Type=" plus the page number.
                string page = PageNavigator.Pagination(pageNo, numpages, "../movie?r=" + HttpUtility.UrlEncode(r) + "&s=" + HttpUtility.UrlEncode(s) + "&key=" + HttpUtility.UrlEncode(Request.QueryString["key"]) + "&Type=" + HttpUtility.UrlEncode(Request.QueryString["Type"]));
                DivPage1.Visible = true;
                DivPage1.InnerHtml = page;
                DivPage.InnerHtml = page;

            }
            else
            {
                DivPage1.Visible = false;
                DivPage.Visible = false;
            }
            // This shows the total from GetPage, not the number of rows on this page.
            MovieCount.InnerHtml = n.ToString();

        }

        protected void GetMovieSort()
        {
            string s = Request.QueryString["s"];

            // The dropdown is built as an HTML string whose onchange calls the page script
            // getMovieURL.
            string sk = "<select ID=\"MovieSort\" onchange=\"getMovieURL(this);\">";
            sk += "<option value=\"\">所有电影...</option>";
            DataTable dt = md.getDictMovieSortList();
            if (dt != null && dt.Rows.Count > 0)
            {
                String Count;
                String Sid;
                String Alt;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Count = dt.Rows[i]["Scount"].ToString();
                    Sid = dt.Rows[i]["ID"].ToString();
                    Alt = dt.Rows[i]["SortName"].ToString();


                    // s is compared with each ID as text, so s "3" marks the row with ID 3 as
                    // selected.
                    if (s == Sid)
                    {
                        sk += "<option value=\"" + Sid + "\" selected>- " + Alt + "(" + Count + ")</option>\r\n";
                    }
                    else
                    {
                        sk += "<option value=\"" + Sid + "\">- " + Alt + "(" + Count + ")</option>\r\n";
                    }
                }

            }
            dt.Clear();
            dt.Dispose();

            sk += "</select>";
            mSort.InnerHtml = sk;
        }

        /// <summary>
        /// Builds the footer for each row: owner links when a real owner id is present, then the
        /// hits and comment-count links.
        /// </summary>
        protected string GetInfo(object mid, object userid, object hits, object comment)
        {
            string info = string.Empty;
            // A "0" or non-integer owner id skips the user lookup and the links, leaving only hits
            // and comments.
            if (userid.ToString() != "0" && Input.IsInteger(userid.ToString()))
            {
                User user = new User();
                UserInfo userInfo = new UserInfo();
                userInfo = user.GetUserInfo(Convert.ToInt32(userid.ToString()));

                info = info + "<a href=\"../movie/?r=" + userid.ToString() + "\" title=\""+HttpUtility.HtmlEncode(userInfo.Username)+"的所有电影\"><img src=\"../../template/"+ UiConfig.SkinStyle+ "/images/movie-a.gif\" align=\"absmiddle\" /></a><a href=\"../../user/" + Public.URLWrite("","r",userid.ToString()) + "\" title=\"访问"+HttpUtility.HtmlEncode(userInfo.Username)+"的空间\">"+HttpUtility.HtmlEncode(userInfo.Username)+"</a> &nbsp; ";
            }
            info = info + "<a href=\"top.aspx\">点击(" + hits.ToString() + ")</a> &nbsp; <a href=\"../movie/movie.aspx?id=" + mid.ToString() + "#comment\">评论(" + comment.ToString() + ")</a>";
 
            return info;
        }

        /// <summary>
        /// Returns a ul of poster items; when there are no rows the result is
        /// "&lt;ul&gt;&lt;/ul&gt;".
        /// </summary>
        protected string GetTopList(int Num, int flg)
        {
            string resHTML = string.Empty;
            DataTable dt = md.GetTopMovie(Num,flg);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Titles are HTML-encoded, and the poster path is prefixed with "../../",
                    // relative to this page.
                    resHTML = resHTML + "<li><a href=\"../movie/movie.aspx?id=" + dt.Rows[i]["MovieID"].ToString() + "\"><img  style=\"width:80px;height:96px;\" src=\"../../" + dt.Rows[i]["PosterFile"].ToString() + "\"  title=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["title"].ToString()) + "\"/><span>" + HttpUtility.HtmlEncode(dt.Rows[i]["title"].ToString()) + "</span></a></li>";
                

                }
            }
            dt.Clear();
            dt.Dispose();
            return "<ul>" + resHTML + "</ul>";
        }


        #endregion
    }
}
