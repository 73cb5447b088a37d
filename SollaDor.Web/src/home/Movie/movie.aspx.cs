/*
 * Renders a movie detail page for the ID query value. GetInfo loads the movie and checks the
 * owner's privacy setting. It then fills the title, poster, director and cast links, synopsis, the
 * viewer's own review box and rating state, and the overall score. On first load only,
 * getFriendComm binds friends' comments and getMovieListURL builds the play-source lists. On every
 * request the three top-four lists and the user-submitted play links are rebuilt. HTML is built as
 * strings, with HtmlEncode for visible text and JsArg for values placed inside single-quoted
 * JavaScript arguments of onclick handlers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.UI.Page;
using SollaDor.Common;
using SollaDor.Manage;
using SollaDor.Model;
using SollaDor.Config;
using SollaDor.Home;
using System.Drawing;

namespace SollaDor.Web.home.Movie
{
    /// <summary>
    /// Page code-behind whose protected fields are the server controls of the movie page that the
    /// methods below fill with generated HTML.
    /// </summary>
    public class Movie : SollaDor.UI.Page.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl em_Name;
        protected System.Web.UI.HtmlControls.HtmlInputText moviename;
        protected System.Web.UI.HtmlControls.HtmlGenericControl span_Name;
        protected System.Web.UI.HtmlControls.HtmlImage Img_Movie;
        protected System.Web.UI.HtmlControls.HtmlAnchor A_Upload;
        protected System.Web.UI.HtmlControls.HtmlGenericControl p_result;
        protected System.Web.UI.HtmlControls.HtmlGenericControl span_star;
        protected System.Web.UI.HtmlControls.HtmlAnchor a_Think;
        protected System.Web.UI.HtmlControls.HtmlAnchor a_NoThink;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Common;
        /// <summary>
        /// Holds the parsed movie id written by GetInfo. getFriendComm reads it back on first load,
        /// and the review buttons read it on the client through document.form1.HidMovieID.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField HidMovieID;
        protected System.Web.UI.HtmlControls.HtmlGenericControl span_Gut;
        protected System.Web.UI.HtmlControls.HtmlGenericControl MovieListURL;
        protected System.Web.UI.HtmlControls.HtmlGenericControl GetUserUserList;
        protected System.Web.UI.HtmlControls.HtmlGenericControl span_Cnt;
        protected System.Web.UI.WebControls.Repeater Rpt_Comm;
        protected System.Web.UI.HtmlControls.HtmlGenericControl span_Director;
        protected System.Web.UI.HtmlControls.HtmlGenericControl span_Billing;
        protected System.Web.UI.HtmlControls.HtmlAnchor a_Year;
        protected System.Web.UI.HtmlControls.HtmlGenericControl sapn_Sort;
        protected System.Web.UI.HtmlControls.HtmlGenericControl TopLooked;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Tophits;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Topcomment;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Sends Cache-Control: no-cache so the browser revalidates this per-viewer page
            // instead of reusing a cached copy.
            Response.CacheControl = "no-cache";
            // GetInfo must run before getFriendComm because it sets HidMovieID, which
            // getFriendComm parses. It also runs on postbacks, so the header and rating state are
            // rebuilt on every request.
            GetInfo();
            if (!Page.IsPostBack)
            {
                getFriendComm();
                MovieListURL.InnerHtml = getMovieListURL();//显示影视地址
            }
            // Each call asks for four movies. The second argument goes straight to GetTopMovie and
            // chooses which ranking fills each panel.
            TopLooked.InnerHtml = GetTopList(4, 2);
            Tophits.InnerHtml = GetTopList(4, 0);
            Topcomment.InnerHtml = GetTopList(4, 1);
            GetUserUserList.InnerHtml = GetUserUrl();//显示用户播放地址
        }

        /// <summary>
        /// Builds a ul of poster links, one li per row from GetTopMovie(Num, flg), each linking
        /// back to this page with the row's MovieID. The title is HTML-encoded in both the title
        /// attribute and the caption. When there are no rows the result is just
        /// "&lt;ul&gt;&lt;/ul&gt;".
        /// </summary>
        protected string GetTopList(int Num, int flg)
        {
            SollaDor.Home.Movie mi = new SollaDor.Home.Movie();
            string li = string.Empty;

            DataTable dt = mi.GetTopMovie(Num, flg);
            if (dt!=null && dt.Rows.Count>0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // PosterFile is joined to rooDir as a relative path; for example rooDir "/app"
                    // and "posters/1.jpg" give "/app/posters/1.jpg". The image is forced to 80x96
                    // pixels.
                    li += "<li><a href=\"" + rooDir + "/home/movie/movie.aspx?id=" + dt.Rows[i]["MovieID"].ToString() + "\"><img  style=\"width:80px;height:96px;\" src=\"" + rooDir + "/" + dt.Rows[i]["PosterFile"].ToString() +"\"  title=\""+ System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["title"].ToString()) +"\"/><span>" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["title"].ToString()) + "</span></a></li>";
                }
            }
            dt.Clear();
            dt.Dispose();
            return "<ul>" + li + "</ul>";
        }
        /// <summary>
        /// 获取视频地址
        /// </summary>
        /// <returns></returns>
        protected string getMovieListURL()
        {
            // Builds one block per configured source: a header naming the player from zt_dy plus
            // the play links from zt_url, then the same from zt_dy1 and zt_url1 when zt_dy1 is
            // set.
            string html =string.Empty;
            SollaDor.Home.Movie home = new SollaDor.Home.Movie();
            MovieInfo info = new MovieInfo();

            // Reads ID from the query string again instead of from HidMovieID. Convert.ToInt32
            // returns 0 for a null string and throws FormatException for non-numeric text.
            info = home.GetMovieInfo(Convert.ToInt32(Request.QueryString["ID"]));
            String PalyServer = string.Empty;
            #region 第一个视频分类

            // Maps the stored source code to a display name. An unrecognised code leaves
            // PalyServer empty, so the header reads "服务器①()".
            switch (info.zt_dy)
            {
                case "youku": PalyServer = "优酷"; break;
                case "56": PalyServer = "我乐网"; break;
                case "tudou": PalyServer = "土豆网"; break;
                case "bobo": PalyServer = "BOBO P2P"; break;
                case "qvod": PalyServer = "QVOD P2P"; break;
                case "real": PalyServer = "RealOne"; break;
                case "media": PalyServer = "MediaPlayer"; break;
            }

            html += "<div class=\"serverName\">&nbsp;<a href=\"javascript:void(0);\">服务器①(" + PalyServer + ")</a></div>";

            string liList = string.Empty;
            string list = info.zt_url;
            // zt_url holds one entry per CRLF-separated line. Blank lines are dropped, and lines
            // separated only by a bare \n stay joined as one entry.
            string[] arrList = list.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);//一行行的记录
            for (int i = 0; i < arrList.Length; i++)
            {
                string txt = arrList[i];//清晰度文字

                string param = string.Empty;//传入参数  
                // An entry "label$value" splits into caption and argument; for example "HD$abc123"
                // gives caption "HD" and argument "abc123". Only the text between the first and
                // second $ is kept as the argument. An entry without $ is used whole as the
                // argument and captioned by position, so the third line becomes "播放3".
                if (arrList[i].IndexOf("$") > -1)
                {
                    txt = arrList[i].Split('$')[0];
                    param = arrList[i].Split('$')[1];
                }
                else
                {
                    txt = "播放" + (i + 1);
                    param = arrList[i];
                }

                // The empty second argument marks the first source; the second-source loop passes
                // '1' instead. JsArg escapes the ID and the argument because both sit inside
                // single-quoted JavaScript literals within an HTML attribute.
                liList += "<li  class=\"movieplay\"><a href=\"javascript:;\"  onclick=\"showDivMovie('" + JsArg(Request.QueryString["ID"]) + "','','" + JsArg(param) + "');\">" + System.Web.HttpUtility.HtmlEncode(txt) + "</a></li>";
            }
            html += "<div class=\"serverlist nl\"><ul>" + liList + "</ul></div>";
            #endregion

            #region 第二个视频分类
            // The second source is optional: it is emitted only when zt_dy1 is neither null nor
            // empty. Its entries are parsed exactly like the first source's.
            if (info.zt_dy1 != string.Empty && info.zt_dy1 != null)
            {
                string PalyServer1 = string.Empty;
                switch (info.zt_dy1)
                {
                    case "youku": PalyServer1 = "优酷"; break;
                    case "56": PalyServer1 = "我乐网"; break;
                    case "tudou": PalyServer1 = "土豆网"; break;
                    case "bobo": PalyServer1 = "BOBO P2P"; break;
                    case "qvod": PalyServer1 = "QVOD P2P"; break;
                    case "real": PalyServer1 = "RealOne"; break;
                    case "media": PalyServer1 = "MediaPlayer"; break;
                }

                html += "<div class=\"serverName\">&nbsp;<a href=\"javascript:void(0);\">服务器②(" + PalyServer1 + ")</a></div>";

                string listLi = string.Empty;
                string list1 = info.zt_url1;
                string[] arrList1 = list1.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);//一行行的记录
                for (int i = 0; i < arrList1.Length; i++)
                {
                    string txt1 = arrList1[i];//清晰度文字

                    string param1 = string.Empty;//传入参数  
                    if (arrList1[i].IndexOf("$") > -1)
                    {
                        txt1 = arrList1[i].Split('$')[0];
                        param1 = arrList1[i].Split('$')[1];
                    }
                    else
                    {
                        txt1 = "播放" + (i + 1);
                        param1 = arrList1[i];
                    }
                  

                    listLi += "<li class=\"movieplay\"><a href=\"javascript:void(0);\"  onclick=\"showDivMovie('" + JsArg(Request.QueryString["ID"]) + "','1','" + JsArg(param1) + "');\">" + System.Web.HttpUtility.HtmlEncode(txt1) + "</a></li>";
                }
                html += "<div class=\"serverlist nl\"><ul>" + listLi + "</ul></div>";
            }
            #endregion

            return html;
        }
        /// <summary>
        /// Lists user-submitted play links from GetMovieUserList. With no rows it returns an empty
        /// string, so the heading is left out as well. Request.QueryString keys are
        /// case-insensitive, so "Id" reads the same value as "ID". Each link passes the row's ID,
        /// UserID and MovieURL through JsArg to showUserlistPlay and shows the encoded MovieName.
        /// </summary>
        protected string GetUserUrl()
        {
            string txt = string.Empty;
            SollaDor.Home.Movie mon = new SollaDor.Home.Movie();
            DataTable dt = mon.GetMovieUserList(Convert.ToInt32(Request.QueryString["Id"]));
            if (dt != null && dt.Rows.Count > 0)
            {
                txt += "<div class=\"hdtitle s97 bold\">相关视频(点击播放，地址由用户提交)</div>";
                txt += "<div class=\"movieuserplay\"><ul>";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    txt += "<li><a href=\"javascript:void(0);\" onclick=\"showUserlistPlay('" + JsArg(dt.Rows[i]["ID"].ToString()) + "','" + JsArg(dt.Rows[i]["UserID"].ToString()) + "','" + JsArg(dt.Rows[i]["MovieURL"].ToString()) + "')\">" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["MovieName"].ToString()) + "</a></li>";
                }
                txt += "</ul></div>";
            }
            dt.Clear();
            dt.Dispose();
            return txt;
        }

        private static string JsArg(string value)
        {
            string s = value ?? string.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// 显示电影信息
        /// </summary>
        protected void GetInfo()
        {
            // Loads the movie named by ID, applies the owner's privacy rule, and writes every
            // header field, the review area, and the viewer's rating controls and session flags.
            int mid = 0;
            string id = Request.QueryString["ID"];
            // A missing or empty ID is sent to PageError with a return link to the movie index.
            if (String.IsNullOrEmpty(id))
                PageError("参数传递错误", rooDir + "/home/movie/index.aspx");
            mid = Convert.ToInt32(id);
            HidMovieID.Value = mid.ToString();
            SollaDor.Home.Movie hm = new SollaDor.Home.Movie();

            MovieInfo info = new MovieInfo();
            info = hm.GetMovieInfo(mid);
            // Only movies with a positive UserID are checked against the viewer's rights for
            // 要看的影片. Movies with UserID 0 or less skip the privacy check.
            if (info.UserID > 0)
            {
                #region 验证影视信息隐私
                if (!PrivacyAvailable(SollaDor.Model.EnumPrivacyType.要看的影片, base.GetUserID(), info.UserID))
                {
                    //没权利看此影片
                    PageError("用户的隐私设置。你无法查看此影片。", "javascript:history.back();", true);
                }
                #endregion
            }
            // InnerText encodes the raw title for ptitle. em_Name and span_Name use InnerHtml, so
            // they encode it explicitly.
            ptitle.InnerText = info.Title + "电影概况";//赋浏览器标题
            em_Name.InnerHtml = System.Web.HttpUtility.HtmlEncode(info.Title);
            span_Name.InnerHtml = System.Web.HttpUtility.HtmlEncode(info.Title) + "<span class=\"time normal\"> (此影片被浏览了" + info.hits + "次)</span>";
            Img_Movie.Src = rooDir + "/" +info.PosterFile;
            Img_Movie.Alt = info.Title;
            A_Upload.InnerHtml = "电影海报(" + info.MoviePic + ")";
            A_Upload.HRef = "pic.aspx?ID=" + mid;
            //显示导演
            string tempDir = "";
            // Director and later Billing hold names separated by |. Each name becomes an index
            // search link with Type=Director or Type=Billing and the URL-encoded name as Key;
            // "A|B" yields two links, each followed by <br />.
            string[] arrDir = info.Director.Split('|');
            for (int i = 0; i < arrDir.Length; i++)
            {
                tempDir += " <a href=\"" + rooDir + "/home/movie/index.aspx?r=all&Type=Director&Key=" + SollaDor.Common.Input.URLEncode(arrDir[i].ToString()) + "\">" + System.Web.HttpUtility.HtmlEncode(arrDir[i].ToString()) + "</a><br />";
            }
            span_Director.InnerHtml = tempDir.TrimEnd('/');
            //主演
            string tempBill = "";

            string[] arrBill = info.Billing.Split('|');
            for (int i = 0; i < arrBill.Length; i++)
            {
                tempBill += " <a href=\"" + rooDir + "/home/movie/index.aspx?r=all&Type=Billing&Key=" + SollaDor.Common.Input.URLEncode(arrBill[i].ToString()) + "\">" + System.Web.HttpUtility.HtmlEncode(arrBill[i].ToString()) + "</a><br />";
            }
            span_Billing.InnerHtml = tempBill.TrimEnd('/') ;
            //上映年份
            a_Year.InnerHtml = info.YearOnShow.ToString();
            a_Year.HRef = rooDir + "/home/movie/index.aspx?r=all&Type=YearOnShow&Key=" + info.YearOnShow;
            ////所属栏目
            int SortId = info.SortID;
            // A SortID of 0 leaves sapn_Sort untouched. Otherwise the category name comes from
            // GetMovieSortName and links to the listing filtered by s.
            if (SortId != 0)
                sapn_Sort.InnerHtml = "<a href=\"" + rooDir + "/home/movie?r=all&s=" + SortId + "\">" + hm.GetMovieSortName(SortId) + "</a>";
            ////剧情介绍
            if (info.Gut.Length > 200)
                span_Gut.InnerHtml = SollaDor.Common.Input.HtmlDecode(SollaDor.Common.Input.GetSubString(info.Gut, 200)) + "... <a href=\"javascript:void(0)\" onclick=\"MoreGut(" + mid + ",'Open');\">更多</a>";
            else
                span_Gut.InnerHtml = SollaDor.Common.Input.HtmlDecode(info.Gut);

            // getComment returns the viewer's existing review for this movie. If there is one, it
            // is shown encoded with an edit link; otherwise a 500-character textarea and a submit
            // button are rendered. Both paths call client functions with
            // document.form1.HidMovieID.value.
            string html = hm.getComment(GetUserID(), mid);
            if ((!string.IsNullOrEmpty(html)))
            {
                html = "<div id=\"movie-review\">" +
                            "<div class=\"content\" runat=\"server\" id=\"div_review\">" + SollaDor.Common.Input.HtmlEncode(html) + "</div><br />"+
                            "(<a href=\"javascript:void(0);\" class=\"edit\" onclick=\"javascript:EditComm(document.form1.HidMovieID.value);\">修改评论</a>)" +
                       "</div>";
            }
            else
            {
                html = "<p><textarea id=\"review\" rows=\"3\" maxlength=\"500\" style=\"width: 250px\" class=\"f-text\"></textarea></p>"+
                    "<p class=\"pstr\"><input type=\"button\" class=\"f-button\" value=\"发表评论\" onclick=\"javascript:SaveComm(document.form1.review.value,document.form1.HidMovieID.value);\" /><span id=\"span_err\"></span></p>";
            }
            Common.InnerHtml = html;

            //封面评分
            Response.Cookies["star"].Value = string.Empty;

            // getScore's result sets the viewer's state. 0 marks the want-to-see link and strips
            // its hover handlers, and -1 does the same for the not-interested link. -3 changes
            // nothing, and any other value is treated as a star rating, so 4 gives "rate-star
            // rate-star4". The first two cases set session keys per movie, for example
            // "ThinkMovie12" for movie 12; Star is a single shared key.
            int Point = hm.getScore(GetUserID(), mid);//1-5为用户评分 -1为不看 0为想看
            switch (Point)
            {
                case 0: a_Think.Attributes.Remove("onmouseout"); a_Think.Attributes.Remove("onmouseover"); a_Think.Attributes.Add("class", "movie-wannasee");
                    Session["ThinkMovie" + mid] = "True"; break;//想看
                case -1: a_NoThink.Attributes.Remove("onmouseout"); a_NoThink.Attributes.Remove("onmouseover"); a_NoThink.Attributes.Add("class", "movie-notinterested");
                    Session["NoThinkMovie" + mid] = "True"; break;//不看
                case -3: break;
                default: span_star.Attributes.Add("class", "rate-star rate-star" + Point);
                    Session["Star"] = "True"; break;

            }

            // The score is shown doubled out of ten beside a star class; Score 4 gives rate-star4
            // and "8/10". If Score is fractional, Convert.ToInt32 rounds to the nearest integer,
            // with halves going to the even number.
            int e = Convert.ToInt32(info.Score);
            p_result.InnerHtml = "<span class=\"rate-star rate-star" + e + "\">" + e + "</span> " + info.Score * 2 + "/10 (<span class=\"reshow\">" + info.Seen + "</span> 人) &nbsp; <span class=\"reshow\">" + info.Wanna + "</span> 人想看，<span class=\"reshow\">" + info.Wonna + "</span> 人不想看";
        }
        /// <summary>
        /// 显示好友评论
        /// </summary>
        protected void getFriendComm()
        {
            // Binds friends' comments on this movie, for the current viewer, to Rpt_Comm and shows
            // their count in span_Cnt. It parses HidMovieID, so GetInfo must already have run in
            // this request.
            SollaDor.Home.Movie home = new SollaDor.Home.Movie();

            DataTable dt = home.FriendMovieComm(GetUserID(), Convert.ToInt32(HidMovieID.Value));
            span_Cnt.InnerHtml = dt.Rows.Count.ToString();

            if (dt != null)
            {
                Rpt_Comm.DataSource = dt;
                Rpt_Comm.DataBind();
            }
            dt.Clear();
            dt.Dispose();
        }
        /// <summary>
        /// 根据状态获取CSS名字
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected string getCSS(object type)
        {
            // Maps a row's state by its string form: "-1" and "0" give the not-interested and
            // want-to-see classes, and "1" to "5" give star classes. Any other value yields an
            // empty class.
            string css = "";
            switch (type.ToString())
            {
                case "-1": css = "movie-notinterested"; break;
                case "0": css = "movie-wannasee"; break;
                case "1": css = "rate-star rate-star1"; break;
                case "2": css = "rate-star rate-star2"; break;
                case "3": css = "rate-star rate-star3"; break;
                case "4": css = "rate-star rate-star4"; break;
                case "5": css = "rate-star rate-star5"; break;
            }
            return css;
        }
        /// <summary>
        /// 读取评论信息
        /// </summary>
        /// <param name="Content"></param>
        /// <returns></returns>
        protected string getContent(object Content)
        {
            // A DBNull comment yields an empty string. Any other value is HTML-decoded with
            // Input.HtmlDecode before it is returned.
            string html = "";
            if (Content != DBNull.Value)
                html = SollaDor.Common.Input.HtmlDecode(Content.ToString());
            return html;
        }
    }
}
