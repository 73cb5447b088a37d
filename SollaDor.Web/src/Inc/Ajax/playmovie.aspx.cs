/*
 * Returns an HTML fragment for a movie player popup instead of rendering a normal page. Page_Load
 * reads the movie ID and the video address from the query string and loads the movie record
 * through the Movie instance. It then writes a title bar with a close link, followed by a content
 * box. The player markup inside that box depends on the record's source field: zt_dy1 when the
 * query parameter p is "1", and zt_dy otherwise. Seven site names share one iframe template, and
 * the values "bobo", "qvod", "real" and "media" each map to an embedded object. The fragment is
 * written straight to the response, and the response is then ended.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.UI.Page;

namespace SollaDor.Web.Inc.Ajax
{
    /// <summary>
    ///playmovie 的摘要说明。
    /// </summary>
    public class playmovie : UserPage
    {
        #region 变量
        /// <summary>
        /// Bound to the form in the page template. Nothing here uses it, because the response is
        /// ended before any template markup is rendered.
        /// </summary>
        protected HtmlForm form1;
        #endregion
        /// <summary>
        /// Data access object for movie records, created for each page instance. Page_Load uses it
        /// once, to fetch the record named by the ID parameter.
        /// </summary>
        private Movie MD = new Movie();//添加一个电影实例

        #region 构造函数
        public playmovie()
        {
        }
        #endregion
        #region Page_Load 电影播放
        /// <summary>
        /// Builds the whole response as one string: the header, then a content div holding at most
        /// one player, then the closing tags. If the chosen source field matches none of the known
        /// values, the content div stays empty. The header and close link are still sent, so the
        /// caller gets a complete box either way.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string str_ArrMovieurl = "youku=";
            str_ArrMovieurl += "&iask=";
            str_ArrMovieurl += "&tudou=";
            str_ArrMovieurl += "&56=";
            str_ArrMovieurl += "&ouou=";
            str_ArrMovieurl += "&tvix=";
            str_ArrMovieurl += "&6rooms=";



            // Accumulates the fragment. Every branch below appends to it, and nothing is written
            // until the end.
            string str = string.Empty;

            MovieInfo MI = new MovieInfo();
            // QURL is HTML-encoded once here, and the encoded value is reused in every player
            // template, either inside the iframe src or as an object parameter value. A double
            // quote in the address therefore becomes &quot; before it is placed inside a quoted
            // attribute.
            string str_VideoURl = HttpUtility.HtmlEncode(Request.QueryString["QURL"]);//取得URL地址
            // The ID parameter goes through Convert.ToInt32. A missing ID becomes 0, while a
            // non-numeric value throws FormatException before anything is written.
            MI = MD.GetMovieInfo(Convert.ToInt32(Request.QueryString["ID"]));	//取得电影信息
            // The close link calls closediv on the element $('movie_idwindow'), so both that
            // function and that id have to exist in the page that shows this fragment.
            str += "<div class=\"f_box1\"><div class=\"boxtitle chengse\" title=\"按住此处拖动\"><div class=\"nl bold\">正在播放：" + MI.Title + "</div><div class=\"nr\"><a href=\"javascript://\" onclick=\"javascript:closediv($('movie_idwindow'));\">关闭</a></div></div>";
            // Opens the content box. It is closed together with the outer box at the end, after
            // whichever player markup is added.
            str += "<div class=\"moviecontent\">";
            //如果查询的是正常线路

            if (Request.QueryString["p"] == "1")
            {
                // With p=1, the zt_dy1 field decides the player. A null or empty value skips all
                // player markup on this path.
                if (MI.zt_dy1 != null && MI.zt_dy1 != string.Empty)
                {
                    // These seven site names all use the same iframe wrapper page, and the matched
                    // name itself is appended to its query string after the address.
                    if (MI.zt_dy1 == "youku" || MI.zt_dy1 == "56" || MI.zt_dy1 == "tudou" || MI.zt_dy1 == "iask" || MI.zt_dy1 == "ouou" || MI.zt_dy1 == "tvix" || MI.zt_dy1 == "6rooms")
                    {
                        // Example: QURL=abc and zt_dy1="tudou" give src=rooDir +
                        // "/inc/ajax/movie/play.html?abc,tudou". The address and site name are
                        // joined by a single comma, with no key names.
                        str = str + "<iframe src=\"" + rooDir + "/inc/ajax/movie/play.html?" + str_VideoURl + "," + MI.zt_dy1 + "\" frameborder=0 align=\"center\"  scrolling=\"no\" width=588 height=468  />";
                    }
                    else if (MI.zt_dy1 == "bobo")
                    {
                        //这是BOBO代码
                        str = str + "<Object id=\"BoBo\" width=\"500\" height=\"430\" classid=\"clsid:EC0978ED-24E3-403C-AB7A-060E388553E6\" codebase=\"http://www.17bobo.com/Software/BoBo_ActiveX_V3.ocx\"><PARAM NAME=\"MaxLinkCount\"      VALUE=100><PARAM NAME=\"MaxCacheTimeS\"     VALUE=120><PARAM NAME=\"MinCacheTimeS\"     VALUE=60><PARAM NAME=\"MaxCacheSizeMB\"    VALUE=150><PARAM NAME=\"EnabledTcpTurbo\"   VALUE=1><PARAM NAME=\"MaintainAspect\"    VALUE=1><PARAM NAME=\"ActName\" 		VALUE=\"" + str_VideoURl + "\"></Object>";
                        // A text line with a link is added after the object for this source only;
                        // the other object branches emit nothing outside their object markup.
                        str += "<div>要观看此电影，请安装<a href=\"http://www.17bobo.com\" target=\"_blank\">BOBO P2P播放软件</a></div>";
                    }
                    else if (MI.zt_dy1 == "qvod")
                    {
                        // The encoded video address is passed as the URL parameter, and Autoplay
                        // is set to 1.
                        str = str + "<object classid=\"clsid:F3D0D36F-23F8-4682-A195-74C92B03D4AF\"  height=\"'500\" width=\"430\" id=\"QvodPlayer\" name=\"QvodPlayer\" onError=\"\"if(window.confirm('请您先安装QvodPlayer软件,然后刷新本页才可以正常播放.'))\"\"><PARAM NAME=\"URL\" VALUE=\"" + str_VideoURl + "\"><param name=\"Autoplay\" value=\"1\"></object>";
                    }
                    else if (MI.zt_dy1 == "real")
                    {
                        // The "real" value emits exactly the same object markup as "qvod",
                        // including the same classid and the QvodPlayer id and name.
                        str = str + "<object classid=\"clsid:F3D0D36F-23F8-4682-A195-74C92B03D4AF\"  height=\"'500\" width=\"430\" id=\"QvodPlayer\" name=\"QvodPlayer\" onError=\"\"if(window.confirm('请您先安装QvodPlayer软件,然后刷新本页才可以正常播放.'))\"\"><PARAM NAME=\"URL\" VALUE=\"" + str_VideoURl + "\"><param name=\"Autoplay\" value=\"1\"></object>";
                    }
                    else if (MI.zt_dy1 == "media")
                    {
                        // The "media" branch builds its object one parameter at a time. Only the
                        // filename parameter depends on the request; every other value is a fixed
                        // constant.
                        str += "<object id=MediaPlayer1 classid=clsid:22D6F312-B0F6-11D0-94AB-0080C74C7E95 width='500' height='430'>";
                        str = str + "<param name=\"filename\" value=\"" + str_VideoURl + "\">";
                        str = str + "<param name=\"AutoStart\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"Enabled\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"ShowControls\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"ShowGotoBar\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"ShowStatusBar\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"EnableFullScreenControls\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"EnablePositionControls\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"Volume\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"DisplaySize\" value=\"" + 4 + "\">";
                        str = str + "<param name=\"SendErrorEvents\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"enableContextMenu\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"EnableTracker\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"AudioStream\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"AutoSize\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"AnimationAtStart\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"AllowScan\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"AllowChangeDisplaySize\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"AutoRewind\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"Balance\" value=\"" + 0 + "\">";
                        // Parameters written as a bare value attribute carry no setting. These are
                        // BaseURL, CaptioningID, DefaultFrame and the three SAMI entries.
                        str += "<param name=\"BaseURL\" value>";
                        str = str + "<param name=\"BufferingTime\" value=\"" + 5 + "\">";
                        str += "<param name=\"CaptioningID\" value>";
                        str = str + "<param name=\"ClickToPlay\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"CursorType\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"CurrentPosition\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"CurrentMarker\" value=\"" + 0 + "\">";
                        str += "<param name=\"DefaultFrame\" value>";
                        str = str + "<param name=\"DisplayBackColor\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"DisplayForeColor\" value=\"" + 16777215 + "\">";
                        str = str + "<param name=\"DisplayMode\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"InvokeURLs\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"Language\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"Mute\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"PlayCount\" value=\"" + 1 + "\">";
                        str = str + "<param name=\"PreviewMode\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"Rate\" value=\"" + 1 + "\">";
                        str += "<param name=\"SAMILang\" value>";
                        str += "<param name=\"SAMIStyle\" value>";
                        str += "<param name=\"SAMIFileName\" value>";
                        str = str + "<param name=\"SelectionStart\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"SelectionEnd\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"SendOpenStateChangeEvents\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"SendWarningEvents\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"SendKeyboardEvents\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"SendMouseClickEvents\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"SendMouseMoveEvents\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"SendPlayStateChangeEvents\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"ShowCaptioning\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"ShowAudioControls\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"ShowDisplay\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"ShowPositionControls\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"ShowTracker\" value=\"" + "-1" + "\">";
                        str = str + "<param name=\"TransparentAtStart\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"VideoBorderWidth\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"VideoBorderColor\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"VideoBorder3D\" value=\"" + 0 + "\">";
                        str = str + "<param name=\"WindowlessVideo\" value=\"" + 0 + "\">";
                        // Closes only the object. The content div is closed later, after the
                        // if/else, so a branch must not add its own closing div tags.
                        str += "</object>";
                    }
                }
            }
            else
            {
                //支持的播放模式有media,real,qvod,bobo
                if (MI.zt_dy == "youku" || MI.zt_dy == "56" || MI.zt_dy == "tudou" || MI.zt_dy == "iask" || MI.zt_dy == "ouou" || MI.zt_dy == "tvix" || MI.zt_dy == "6rooms")
                {
                    // Any p other than "1", including a missing p, uses zt_dy. This path has no
                    // null or empty check: a null zt_dy matches none of the comparisons, so no
                    // player is added and the content box stays empty. Otherwise the templates are
                    // the same as on the p=1 path, except for the field they read.
                    str = str + "<iframe src=\"" + rooDir + "/inc/ajax/movie/play.html?" + str_VideoURl + "," + MI.zt_dy + "\" frameborder=0 align=\"center\"  scrolling=\"no\" width=588 height=468  />";
                }
                else if (MI.zt_dy == "bobo")
                {
                    //这是BOBO代码
                    str = str + "<Object id=\"BoBo\" width=\"500\" height=\"430\" classid=\"clsid:EC0978ED-24E3-403C-AB7A-060E388553E6\" codebase=\"http://www.17bobo.com/Software/BoBo_ActiveX_V3.ocx\"><PARAM NAME=\"MaxLinkCount\"      VALUE=100><PARAM NAME=\"MaxCacheTimeS\"     VALUE=120><PARAM NAME=\"MinCacheTimeS\"     VALUE=60><PARAM NAME=\"MaxCacheSizeMB\"    VALUE=150><PARAM NAME=\"EnabledTcpTurbo\"   VALUE=1><PARAM NAME=\"MaintainAspect\"    VALUE=1><PARAM NAME=\"ActName\" 		VALUE=\"" + str_VideoURl + "\"></Object>";
                    // Same helper text as on the p=1 path. Keep the two copies in step when
                    // changing either one.
                    str += "<div>要观看此电影，请安装<a href=\"http://www.17bobo.com\" target=\"_blank\">BOBO P2P播放软件</a></div>";
                }
                else if (MI.zt_dy == "qvod")
                {
                    // Same markup as the p=1 "qvod" branch, with the address from QURL.
                    str = str + "<object classid=\"clsid:F3D0D36F-23F8-4682-A195-74C92B03D4AF\"  height=\"'500\" width=\"430\" id=\"QvodPlayer\" name=\"QvodPlayer\" onError=\"\"if(window.confirm('请您先安装QvodPlayer软件,然后刷新本页才可以正常播放.'))\"\"><PARAM NAME=\"URL\" VALUE=\"" + str_VideoURl + "\"><param name=\"Autoplay\" value=\"1\"></object>";
                }
                else if (MI.zt_dy == "real")
                {
                    // Here too, "real" produces the same object as "qvod".
                    str = str + "<object classid=\"clsid:F3D0D36F-23F8-4682-A195-74C92B03D4AF\"  height=\"'500\" width=\"430\" id=\"QvodPlayer\" name=\"QvodPlayer\" onError=\"\"if(window.confirm('请您先安装QvodPlayer软件,然后刷新本页才可以正常播放.'))\"\"><PARAM NAME=\"URL\" VALUE=\"" + str_VideoURl + "\"><param name=\"Autoplay\" value=\"1\"></object>";
                }
                else if (MI.zt_dy == "media")
                {
                    // Duplicate of the p=1 "media" object, parameter for parameter. A change to
                    // one list has to be repeated in the other to keep both paths playing the same
                    // way.
                    str += "<object id=MediaPlayer1 classid=clsid:22D6F312-B0F6-11D0-94AB-0080C74C7E95 width='500' height='430'>";
                    // filename is the only parameter in this list that depends on the request.
                    str = str + "<param name=\"filename\" value=\"" + str_VideoURl + "\">";
                    str = str + "<param name=\"AutoStart\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"Enabled\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"ShowControls\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"ShowGotoBar\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"ShowStatusBar\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"EnableFullScreenControls\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"EnablePositionControls\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"Volume\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"DisplaySize\" value=\"" + 4 + "\">";
                    str = str + "<param name=\"SendErrorEvents\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"enableContextMenu\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"EnableTracker\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"AudioStream\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"AutoSize\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"AnimationAtStart\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"AllowScan\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"AllowChangeDisplaySize\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"AutoRewind\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"Balance\" value=\"" + 0 + "\">";
                    str += "<param name=\"BaseURL\" value>";
                    str = str + "<param name=\"BufferingTime\" value=\"" + 5 + "\">";
                    str += "<param name=\"CaptioningID\" value>";
                    str = str + "<param name=\"ClickToPlay\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"CursorType\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"CurrentPosition\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"CurrentMarker\" value=\"" + 0 + "\">";
                    str += "<param name=\"DefaultFrame\" value>";
                    str = str + "<param name=\"DisplayBackColor\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"DisplayForeColor\" value=\"" + 16777215 + "\">";
                    str = str + "<param name=\"DisplayMode\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"InvokeURLs\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"Language\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"Mute\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"PlayCount\" value=\"" + 1 + "\">";
                    str = str + "<param name=\"PreviewMode\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"Rate\" value=\"" + 1 + "\">";
                    str += "<param name=\"SAMILang\" value>";
                    str += "<param name=\"SAMIStyle\" value>";
                    str += "<param name=\"SAMIFileName\" value>";
                    str = str + "<param name=\"SelectionStart\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"SelectionEnd\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"SendOpenStateChangeEvents\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"SendWarningEvents\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"SendKeyboardEvents\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"SendMouseClickEvents\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"SendMouseMoveEvents\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"SendPlayStateChangeEvents\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"ShowCaptioning\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"ShowAudioControls\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"ShowDisplay\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"ShowPositionControls\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"ShowTracker\" value=\"" + "-1" + "\">";
                    str = str + "<param name=\"TransparentAtStart\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"VideoBorderWidth\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"VideoBorderColor\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"VideoBorder3D\" value=\"" + 0 + "\">";
                    str = str + "<param name=\"WindowlessVideo\" value=\"" + 0 + "\">";
                    str += "</object>";
                }
            }

            // Closes the content div and the outer box opened before the branch, so the fragment
            // is balanced whichever branch ran.
            str += "</div></div>";
            // The fragment is sent as raw text. The caller receives only these tags, not a full
            // HTML document.
            Response.Write(str);
            // Response.End stops page processing here, so the .aspx template is never rendered
            // after the fragment. It does this by raising ThreadAbortException, so code placed
            // after this line would not run.
            Response.End();
        }
        #endregion

    }

}
