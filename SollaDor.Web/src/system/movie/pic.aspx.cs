/*
 * Manages the poster images of one movie, identified by the query value movieid and carried in
 * HidMID. On every request, including postbacks, Page_Load runs Operate before LoadList. Operate
 * applies an optional action (set as poster, delete, or change review state) and redirects back to
 * this page when the call returns 1. LoadList then shows the movie title and its posters, 32 per
 * page. Button1 uploads a file under uploads/movie and adds a poster record. GetLock and
 * GetUserNames turn row values into display HTML.
 */
namespace SollaDor.Web.system.movie
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Control;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class pic : ManagePage
    {

        //    电影海报

        protected string sort = "movie";
        private Movie movie = new Movie();
        protected System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.HiddenField HidMID;
        protected System.Web.UI.WebControls.Literal Lit_MovieName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivErr;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        protected System.Web.UI.WebControls.DataList Rpt_MoviePicList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.WebControls.FileUpload supfile;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SortList;

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (base.Page.IsValid)
            {
                string sFileName = string.Empty;
                string sFileName2 = string.Empty;
                // This folder is part of the stored FileName, so records hold the relative path,
                // as in "uploads/movie/" plus the name returned by UploadFile.
                string sFilePath = "uploads/movie";
                if (this.supfile.HasFile)
                {
                    // UploadFile returns the saved name through sFileName2, and FileName is built
                    // from sFileName2 below.
                    Input.UploadFile(this.supfile.PostedFile, sFilePath, out sFileName2);
                    sFileName = sFileName2;
                }
                else
                {
                    base.PageError("请选择海报", "pic.aspx?movieid=" + this.HidMID.Value);
                }
                MoviePosterInfo model = new MoviePosterInfo();
                model.MovieID = Convert.ToInt32(this.HidMID.Value);
                model.PostIP = Public.GetClientIP();
                model.PostTime = DateTime.Now;
                // UserID 0 marks a poster added here; GetUserNames shows a 0 as the administrator
                // label instead of looking up a user.
                model.UserID = 0;
                model.FileName = sFilePath + "/" + sFileName2;
                // On a result of zero or less there is no redirect, so the page renders with the
                // list that Page_Load already bound.
                if (this.movie.AddMoviePoster(model) > 0)
                {
                    base.Response.Redirect("pic.aspx?movieid=" + this.HidMID.Value);
                }
            }
        }

        protected string GetLock(object islock, object id)
        {
            // islock "1" shows the unreviewed label with a link calling lock(id,0); every other
            // value shows the reviewed label with a link calling lock(id,1).
            if (islock.ToString() == "1")
            {
                return ("<a href=\"javascript:lock('" + id.ToString() + "',0)\" title=\"点击审核\"><span style=\"color:Red\">未审核</a></span></a>");
            }
            return ("<a href=\"javascript:lock('" + id.ToString() + "',1)\" title=\"点击改为审核状态\">已审核</a>");
        }

        protected string GetUserNames(object userid)
        {
            // A userid of 0 skips the user lookup; any other value must parse as an integer.
            if (userid.ToString() == "0")
            {
                return "管理员";
            }
            UserInfo user = new UserInfo();
            User ns = new User();
            user = ns.GetUserInfo(Convert.ToInt32(userid.ToString()));
            return user.Username;
        }

        protected void LoadList()
        {
            int RecordNum;
            int PageCount;
            int currentpage = 0;
            // A missing Page value converts to 0.
            currentpage = System.Convert.ToInt32(Request.QueryString["Page"]);
            MovieInfo info = this.movie.GetMovieInfo(Convert.ToInt32(this.HidMID.Value));
            this.Lit_MovieName.Text = info.Title;
            // The movie id from HidMID is the only filter for the paged "moviepiclist_aspx" query.
            SqlConditionInfo conditions = new SqlConditionInfo("@MovieID", Convert.ToInt32(this.HidMID.Value), TypeCode.Int32);
            DataTable dtNotice = UtilPage.GetPage("moviepiclist_aspx", currentpage, 32, out RecordNum, out PageCount, new SqlConditionInfo[] { conditions });
            if (dtNotice != null)
            {
                this.Rpt_MoviePicList.DataSource = dtNotice;
                this.Rpt_MoviePicList.DataBind();
            }
            // The pager is shown only for more than 32 posters, and a count of zero replaces the
            // pager area with the no-poster message; the two cases never overlap.
            if (RecordNum > 32)
            {
                this.DivPage.InnerHtml = PageNavigator.Pagination(currentpage, PageCount, "pic.aspx?movieid=" + this.HidMID.Value);
            }
            if (RecordNum == 0)
            {
                this.DivPage.InnerHtml = "暂无电影海报";
            }
        }

        protected void Operate()
        {
            string movieid = base.Request.QueryString["movieid"];
            // HidMID is filled from the query on every request, so LoadList and the redirects
            // after each action always use the movieid from the URL.
            if (string.IsNullOrEmpty(movieid))
                base.PageError("参数传递错误!", "index.aspx");
            this.HidMID.Value = movieid;
            string t = base.Request.QueryString["action"];
            // With no action, Operate only sets HidMID and the page simply lists.
            if (!string.IsNullOrEmpty(t))
            {
                int result = 0;
                string picid = base.Request.QueryString["id"];
                if (string.IsNullOrEmpty(picid))
                    base.PageError("参数传递错误!", "index.aspx");
                switch (t)
                {
                    case "setpic":
                        // Setting a poster copies the stored FileName of the chosen poster record
                        // onto the movie through SetPosterFile.
                        MoviePosterInfo info = this.movie.getMoviePosterInfo(Convert.ToInt32(picid));
                        result = this.movie.SetPosterFile(Convert.ToInt32(this.HidMID.Value), info.FileName);
                        if (result == 1)
                        {
                            base.Response.Redirect("pic.aspx?movieid=" + this.HidMID.Value);
                        }
                        else
                        {
                            base.PageError("设置电影海报失败!", "index.aspx");
                        }
                        break;
                    case "del":
                        result = this.movie.DelMoviePoster(Convert.ToInt32(picid));
                        if (result == 1)
                        {
                            base.Response.Redirect("pic.aspx?movieid=" + this.HidMID.Value);
                        }
                        else
                        {
                            base.PageError("删除电影海报失败!", "pic.aspx?movieid=" + this.HidMID.Value);
                        }
                        break;
                    case "lock":
                        // The new state comes from the query value "type"; a missing value
                        // converts to 0.
                        result = this.movie.LockMovie(Convert.ToInt32(picid), Convert.ToInt32(base.Request.QueryString["type"]));
                        if (result == 1)
                        {
                            base.Response.Redirect("pic.aspx?movieid=" + this.HidMID.Value);
                        }
                        else
                        {
                            base.PageError("审核电影海报失败!", "pic.aspx?movieid=" + this.HidMID.Value);
                        }
                        break;
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // no-cache makes the browser refetch the list after each redirect back to this page.
            base.Response.CacheControl = "no-cache";
            this.Operate();
            // ASP.NET runs Page_Load before the Button1 click handler, so on an upload postback
            // the list is bound first, and the handler then redirects to show the new poster.
            this.LoadList();
        }
    }
}
