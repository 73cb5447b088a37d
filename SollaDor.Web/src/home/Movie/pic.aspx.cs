/*
 * Shows the posters of one movie, chosen by the ID query value, and accepts uploads of new posters
 * for it. Page_Load checks the ID, copies it into HidMID and then calls LoadList, which fills the
 * DataList with pages of 32 posters. Button1_Click later reads the movie from HidMID, not from the
 * query string. After a poster is saved, the handler redirects with succ=1, and Page_Load turns
 * that flag into the visible success block.
 */
using System;

using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using System.Data;
using SollaDor.UI.Control;

namespace SollaDor.Web.home.movie
{
    public class pic : SollaDor.UI.Page.UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl succDiv;
        protected System.Web.UI.WebControls.Literal Lit_MovieName;
        protected System.Web.UI.WebControls.DataList Rpt_MoviePicList;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        protected System.Web.UI.WebControls.HiddenField HidMID;
        protected System.Web.UI.WebControls.FileUpload supfile;
        protected System.Web.UI.WebControls.Button Button1;

        /// <summary>
        /// Shared by LoadList, which reads the movie title, and Button1_Click, which stores the new
        /// poster record.
        /// </summary>
        SollaDor.Home.Movie movie = new SollaDor.Home.Movie();
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.CacheControl = "no-cache";

            string id = Request.QueryString["ID"];
            if (!Input.IsInteger(id))
            {
                PageError("参数传递错误!", "index.aspx");
            }

            // The hidden field carries the movie id across the postback, where Button1_Click
            // builds its redirect URLs and the poster's MovieID from it.
            HidMID.Value = id;

            // succ=1 is added only by the redirect in Button1_Click after AddMoviePoster reports
            // success.
            if (Request.QueryString["succ"] == "1")
            {
                succDiv.Visible = true;
            }

            LoadList();
        }

        protected void LoadList()
        {
            int rcount, pc;
            int PageIndex = 0;
            // Convert.ToInt32 on a missing Page value gives 0, so the first request starts at page
            // index 0.
            PageIndex = Convert.ToInt32(Request.QueryString["Page"]);
            SollaDor.Model.MovieInfo mInfo = this.movie.GetMovieInfo(Convert.ToInt32(Request.QueryString["ID"]));
            Lit_MovieName.Text = mInfo.Title + "的海报";

            SqlConditionInfo con = new SqlConditionInfo("@MovieID",Convert.ToInt32(HidMID.Value),System.TypeCode.Int32);
            // Fetches one page of at most 32 rows of the named query, filtered by @MovieID. It
            // returns the total row count in rcount and the page count in pc.
            DataTable dt = UtilPage.GetPage("moviepiclist_u_aspx", PageIndex, 32, out rcount, out pc, con);
            if (dt != null)
            {
                Rpt_MoviePicList.DataSource = dt;
                Rpt_MoviePicList.DataBind();
            }
            // The pager appears only when the posters need more than one page. For example, 33
            // posters show a pager and 32 do not.
            if (rcount > 32)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(PageIndex, pc, "pic.aspx?ID=" + HidMID.Value);
            }

            // With no posters at all, the pager area is replaced by a "no posters yet" message.
            if (rcount == 0)
                DivPage.InnerHtml = "暂无电影海报";
        }

        /// <summary>
        /// A user id of "0" maps to a fixed administrator label without a lookup. Any other value
        /// is parsed as an int and resolved to that user's Username.
        /// </summary>
        protected string GetUserNames(object userid)
        {
            if (userid.ToString() == "0")
            {
                return "管理员";
            }
            else
            {
                SollaDor.Model.UserInfo ui = new UserInfo();
                SollaDor.Home.User usx = new SollaDor.Home.User();
                ui = usx.GetUserInfo(Convert.ToInt32(userid.ToString()));
                return ui.Username;
            }
        }


        protected void Button1_Click(object sender, EventArgs e)
        {
            GetIsNotEmail();
            if (Page.IsValid)
            {
                string fileNames = string.Empty;
                string bs = string.Empty;

                string phyPath = "uploads/movie";

                if (supfile.HasFile)
                {

                    // The upload goes into the uploads/movie folder, and the stored file name
                    // comes back in bs. FileName then joins the two, e.g. "uploads/movie/x.jpg".
                    Input.UploadFile(supfile.PostedFile, phyPath, out bs);
                    fileNames = bs;
                }
                else
                {
                    PageError("请选择海报", "pic.aspx?id=" + HidMID.Value + "");
                }

                SollaDor.Model.MoviePosterInfo mp = new MoviePosterInfo();
                mp.MovieID = Convert.ToInt32(HidMID.Value);
                mp.PostIP = SollaDor.Common.Public.GetClientIP();
                mp.PostTime = System.DateTime.Now;
                mp.UserID = UserID;
                mp.IsLock = 1;
                mp.FileName = phyPath + "/" + bs;

                // A result above zero counts as success and triggers the redirect. Otherwise no
                // redirect happens, and the page renders again as a normal postback.
                if (movie.AddMoviePoster(mp) > 0)
                {
                    Response.Redirect("pic.aspx?succ=1&id=" + HidMID.Value);
                }
            }
        }

    }
}
