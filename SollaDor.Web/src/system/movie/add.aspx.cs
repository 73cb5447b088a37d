/*
 * Creates a movie record from the admin form. On the first load, getInfo fills the year list and
 * binds the sort list from the shared Movie instance. Button1_Click builds a MovieInfo with zeroed
 * counters and an optional uploaded poster, then calls AddMovie. It treats a positive return as
 * the new movie id and adds one sort link for each selected sort before redirecting to index.aspx.
 */
using System;
using System.Data;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.UI.Page;
using System.Web;

namespace SollaDor.Web.system.movie
{
    public class add : ManagePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivErr;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox Title;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequireTitle;
        protected System.Web.UI.WebControls.TextBox Director;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredDirector;
        protected System.Web.UI.WebControls.TextBox Billing;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredBilling;
        protected System.Web.UI.WebControls.DropDownList YearOnShow;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredYearOnShow;
        protected System.Web.UI.WebControls.DropDownList MovieSort;
        protected System.Web.UI.HtmlControls.HtmlSelect zt_dy;
        protected System.Web.UI.WebControls.TextBox zt_url;
        protected System.Web.UI.HtmlControls.HtmlSelect zt_dy1;
        protected System.Web.UI.WebControls.TextBox zt_url1;
        protected System.Web.UI.HtmlControls.HtmlTextArea Gut;
        protected System.Web.UI.WebControls.FileUpload supfile;
        protected System.Web.UI.WebControls.Button Button1;
        protected string sort = "movie";
        /// <summary>
        /// The same Movie instance serves getInfo and Button1_Click within one request.
        /// </summary>
        private Movie movie = new Movie();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
                getInfo();
        }
        protected void getInfo()
        {
            // The years are listed newest first, down to 1950 inclusive; if the current year were
            // N, N-1949 items would be added.
            int cur_year = DateTime.Now.Year;
            for (; !(cur_year < 1950); cur_year--)
            {
                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem();
                item.Value = cur_year.ToString();
                item.Text = cur_year.ToString();
                YearOnShow.Items.Add(item);
            }

            DataTable dtSort = this.movie.getDictMovieSortList();

            // The sort list is bound only when rows come back, with SortName as the text and ID as
            // the value; the first item is preselected.
            if (dtSort != null && dtSort.Rows.Count > 0)
            {
                MovieSort.DataSource = dtSort;
                MovieSort.DataTextField = "SortName";
                MovieSort.DataValueField = "ID";
                MovieSort.DataBind();
                MovieSort.SelectedIndex = 0;
            }
            dtSort.Clear();
            dtSort.Dispose();
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
              MovieInfo movieinfo = new MovieInfo();
              // When several options are posted under the same name, Request.Form returns them
              // joined by commas. A post of "3" and "7" gives "3,7", which splits into two sort
              // ids for AddSortForMovie.
              string formValues = Request.Form["MovieSort"];
              if (string.IsNullOrEmpty(formValues)) { base.PageError("请选择电影类型!", "add.aspx"); }
              string[] strLst = formValues.Split(','); 
               string dirPath = "uploads/Movie";
                string newImgName = string.Empty,originalName=string.Empty;
                if (supfile.HasFile)
                {
                    // UploadFile returns the stored file name through its out parameter, and that
                    // name becomes the poster file under uploads/Movie; without an upload,
                    // default.jpg in the same folder is used.
                    Input.UploadFile(supfile.PostedFile, dirPath,out originalName);
                    newImgName = originalName;
                }
                // MovieID and UserID start at 0, and the comment, seen, want, score and hit
                // counters all start at 0.
                movieinfo.MovieID = 0;
                movieinfo.Title = Title.Text;
                movieinfo.Director = Director.Text;
                movieinfo.Billing = Billing.Text;
                movieinfo.YearOnShow = Convert.ToInt32(Request.Form["YearOnShow"]);
                movieinfo.Gut = Gut.Value;
                movieinfo.Comments = 0;
                movieinfo.Seen = 0;
                movieinfo.Wanna = 0;
                movieinfo.Wonna = 0;
                movieinfo.Score = 0;
                if (!string.IsNullOrEmpty(newImgName))
                    movieinfo.PosterFile = dirPath + "/" + newImgName;
                else
                    movieinfo.PosterFile = dirPath + "/default.jpg";

                movieinfo.zt_dy = zt_dy.Value;
                movieinfo.zt_dy1 = zt_dy1.Value;
                movieinfo.zt_url = zt_url.Text;
                movieinfo.zt_url1 = zt_url1.Text;
                // The movie's own SortID comes from the control's SelectedValue, while the link
                // rows below use every value in the raw form string.
                movieinfo.SortID = Convert.ToInt32(MovieSort.SelectedValue);
                movieinfo.UserID = 0;
                movieinfo.hits = 0;
                movieinfo.CreatTime = DateTime.Now;
                int num = this.movie.AddMovie(movieinfo);
                // AddMovie's positive return is used as the MovieID of each MovieSortInfo, stamped
                // with the current time and the client IP.
                if (num > 0)
                {
                    foreach (string sortID in strLst)
                        this.movie.AddSortForMovie(new MovieSortInfo { MovieID = num, SortID = Convert.ToInt32(sortID), PostTime = DateTime.Now, PostIP = Public.GetClientIP() });
                    Response.Redirect("index.aspx");
                }
                else
                {
                    base.PageError("添加电影失败", "add.aspx");
                }
        }
    }
}
