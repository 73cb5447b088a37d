/*
 * Builds the public network hub page by loading an HTML template, replacing its tokens with
 * generated fragments and writing the result as the whole response. loadPro runs first and fills
 * the province and cityarray fields, which are substituted later. Every section method except
 * DynList requests page 1 of a named paged query with a fixed size and concatenates one <li> per
 * row. DynList instead asks HomeIndex for recent activity logs, renders each with ParseUserLog and
 * strips leftover tokens.
 */
using System;
using System.Collections.Generic;

using SollaDor.Manage;
using System.Data;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Web.home.ram
{
    public class net : SollaDor.UI.Page.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// province collects &lt;option&gt; tags for top-level areas. cityarray collects
        /// comma-separated JavaScript "new Array(parent,id,name)" expressions. loadPro fills both
        /// before GetReplaceContent inserts them.
        /// </summary>
        protected string province = string.Empty;
        protected string cityarray = string.Empty;
        protected string Pr = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            // loadPro must run before GetReplaceContent, or {province} and {cityarray} would be
            // replaced with empty strings.
            loadPro();
            string url = "~/template/site/net.html";

            // The template is read from ~/template/site/net.html. The page's own markup is never
            // rendered, because the response ends right after the template is written.
            string sContent = Public.GetTempleContent(url, false);

            sContent = GetReplaceContent(sContent);

            Response.Write(sContent);

            Response.End();
        }

        protected string GetReplaceContent(string sContent)
        {
            string repContent = string.Empty;


            // Shared site tokens are replaced first, then the layout parts from the base page,
            // then the sections. Each Replace changes every occurrence, and a token absent from
            // the template leaves the text unchanged.
            sContent = Public.ReplacePublic(sContent);

            sContent = sContent.Replace("{GetHtmlHead}", base.GetHtmlHead());
            sContent = sContent.Replace("{GetHtmlShort}", base.GetHtmlShort());
            sContent = sContent.Replace("{GetHtmlLeft}", base.GetHtmlLeft());

            sContent = sContent.Replace("{GetHtmlFoot}", base.GetHtmlFoot());

            // The same builder serves six user blocks, and the flag picks which query fills each
            // one.
            sContent = sContent.Replace("{RecUser}", GetRecUser("Rec"));
            sContent = sContent.Replace("{HotUser}", GetRecUser("Hot"));
            sContent = sContent.Replace("{GGUser}", GetRecUser("GG"));
            sContent = sContent.Replace("{MMUser}", GetRecUser("MM"));
            sContent = sContent.Replace("{JFUser}", GetRecUser("JF"));
            sContent = sContent.Replace("{HYUser}", GetRecUser("HY"));

            sContent = sContent.Replace("{province}", province);
            sContent = sContent.Replace("{cityarray}", cityarray);

            sContent = sContent.Replace("{HotBlog}", GetHotBlog());
            sContent = sContent.Replace("{AlbumList}", AlbumList());
            sContent = sContent.Replace("{Mood}", Mood());
            sContent = sContent.Replace("{GroupList}", Groups());
            sContent = sContent.Replace("{HotNews}", HotNews());

            sContent = sContent.Replace("{DYNNews}", DynList());

            repContent = sContent;

            return repContent;
        }

        #region
        /// <summary>
        /// 获取站内用户
        /// </summary>
        /// <returns></returns>
        protected string GetRecUser(string flg)
        {
            string repHTML = string.Empty;

            int rcount, pc;

            int pageindex = 1;


            DataTable dt = null;

            // flg must be one of the six listed values, because only these assign dt. Rec fetches
            // 7 rows, and each of the other five fetches 14.
            switch (flg)
            {
                case "Rec":
                    dt = UtilPage.GetPage("Friend_Index_Rec_aspx", pageindex, 7, out rcount, out pc);
                    break;
                case "Hot":
                    dt = UtilPage.GetPage("Friend_Index_Hot_aspx", pageindex, 14, out rcount, out pc);
                    break;
                case "GG":
                    dt = UtilPage.GetPage("Friend_Index_GG_aspx", pageindex, 14, out rcount, out pc);
                    break;
                case "MM":
                    dt = UtilPage.GetPage("Friend_Index_MM_aspx", pageindex, 14, out rcount, out pc);
                    break;
                case "JF":
                    dt = UtilPage.GetPage("Friend_Index_JF_aspx", pageindex, 14, out rcount, out pc);
                    break;
                case "HY":
                    dt = UtilPage.GetPage("Friend_Index_HY_aspx", pageindex, 14, out rcount, out pc);
                    break;
                default:
                    break;
            }

            SollaDor.Home.Album alx = new SollaDor.Home.Album();

            SollaDor.Home.User usx = new SollaDor.Home.User();

            int rowcount = dt.Rows.Count;
            for (int i = 0; i < rowcount; i++)
            {


                // Each user links to the /user/ path, with the user id passed to URLWrite under
                // the key "r".
                repHTML += "<li><a href=\"" + rooDir + "/user/" + Public.URLWrite(string.Empty, "r", dt.Rows[i]["UserID"].ToString()) + "\">\n";

                // The head image is requested with size argument 1 and forced to 48x48 pixels. The
                // name is HTML-encoded for the alt text.
                repHTML += "<img alt=\"" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString()) + "\" src=\"" + GetHeadImage(Convert.ToInt32(dt.Rows[i]["UserID"].ToString()), 1) + "\"  align=\"absmiddle\" style=\"width:48px;height:48px;\" />\n";

                // The name is shortened by GetSubString with limit 8 before encoding, so the
                // encoding cannot be split by the cut.
                repHTML += "<span>" + System.Web.HttpUtility.HtmlEncode(Input.GetSubString(dt.Rows[i]["UserName"].ToString(), 8)) + "</span></a>\n";

                repHTML += "</li>\n";

            }

            return repHTML;
        }
        #endregion

        /// <summary>
        /// 热门广播
        /// </summary>
        /// <returns></returns>
        protected string GetHotBlog()
        {
            string repHTML = string.Empty;

            int rcount, pc;

            int pageindex = 1;


            // Gets 10 hot blog posts. Each item shows the title (GetSubString limit 82), author
            // link, relative post time, comment count, and a plain-text excerpt (limit 150).
            DataTable dt = UtilPage.GetPage("BlogList_Index_Hot_aspx", pageindex, 10, out rcount, out pc);

            SollaDor.Home.Album alx = new SollaDor.Home.Album();

            SollaDor.Home.User usx = new SollaDor.Home.User();

            int rowcount = dt.Rows.Count;
            for (int i = 0; i < rowcount; i++)
            {
                repHTML += "<li><b><a href=\"" + rooDir + "/blog/b" + dt.Rows[i]["ID"].ToString() + ".aspx\">" + System.Web.HttpUtility.HtmlEncode(Input.GetSubString(dt.Rows[i]["Title"].ToString(), 82)) + "</a></b>\n";

                // PostTime must be text that DateTime.Parse accepts. "Comments" and "comments"
                // reach the same column, because DataTable column lookup ignores case when only
                // one column matches.
                repHTML += "<div><a href=\"" + rooDir + "/user/" + Public.URLWrite(string.Empty, "r", dt.Rows[i]["UserID"].ToString()) + "\">" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString()) + "</a> <span class=\"time\">(" + Public.getTimeEXPINSpan(DateTime.Parse(dt.Rows[i]["PostTime"].ToString())) + "，" + dt.Rows[i]["Comments"] + "人评论)</span> <a href=\"" + rooDir + "/blog/b" + dt.Rows[i]["ID"].ToString() + ".aspx#addcomment\">回复(" + dt.Rows[i]["comments"] + ")</a></div>\n";

                // LostHTML runs first and ForTXT second, and the result is only then shortened to
                // the 150 limit.
                repHTML += "<div>" + Input.GetSubString(Input.ForTXT(Input.LostHTML(dt.Rows[i]["Content"].ToString())), 150) + "</div>\n";

                repHTML += "</li>\n";

            }

            return repHTML;
        }

        /// <summary>
        /// 相册
        /// </summary>
        /// <returns></returns>
        protected string AlbumList()
        {
            string repHTML = string.Empty;

            int rcount, pc;

            int pageindex = 1;


            // Gets 6 albums. Each link carries the owner in r[0] and the album in r[1], and the
            // alt text adds the photo count.
            DataTable dt = UtilPage.GetPage("Friend_Album_List_All_Index", pageindex, 6, out rcount, out pc);

            SollaDor.Home.Album alx = new SollaDor.Home.Album();

            SollaDor.Home.User usx = new SollaDor.Home.User();

            int rowcount = dt.Rows.Count;
            for (int i = 0; i < rowcount; i++)
            {

                repHTML += "<li><a href=\"" + rooDir + "/home/album/AlbumView.aspx?r[0]=" + dt.Rows[i]["UserID"] + "&r[1]=" + dt.Rows[i]["AlbumID"] + "\">\n";

                // The cover path comes from the album service, and the (int) unboxing needs
                // AlbumID to be stored as Int32.
                repHTML += "<img alt=\"" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["Title"].ToString()) + ",有" + dt.Rows[i]["ImagesCount"] + "张照片\" src=\"" + GetSmallPic(alx.CoverPath((int)dt.Rows[i]["AlbumID"]), 1) + "\" align=\"absmiddle\" /></a>\n";

                repHTML += "<div><a href=\"" + rooDir + "/home/album/AlbumView.aspx?r[0]=" + dt.Rows[i]["UserID"] + "&r[1]=" + dt.Rows[i]["AlbumID"] + "\">" + System.Web.HttpUtility.HtmlEncode(Input.GetSubString(dt.Rows[i]["Title"].ToString(), 12)) + "</a></div>\n";

                repHTML += "</li>\n";

            }

            return repHTML;
        }

        /// <summary>
        /// 广播
        /// </summary>
        /// <returns></returns>
        protected string Mood()
        {
            string repHTML = string.Empty;

            int rcount, pc;

            int pageindex = 1;


            // Gets 15 mood posts. Each shows the author link, then the text with HTML removed by
            // LostHTML and passed through CheckSma.
            DataTable dt = UtilPage.GetPage("mood_all_ram", pageindex, 15, out rcount, out pc);

            SollaDor.Home.Album alx = new SollaDor.Home.Album();

            SollaDor.Home.User usx = new SollaDor.Home.User();

            int rowcount = dt.Rows.Count;
            for (int i = 0; i < rowcount; i++)
            {
                repHTML += "<li><a href=\"" + rooDir + "/user/" + Public.URLWrite("", "r", dt.Rows[i]["UserID"].ToString()) + "\">" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString()) + "</a>说： \n";

                // The reply link jumps to the anchor re_<ID> on the mood page and shows the cc
                // column as its count.
                repHTML += Public.CheckSma(Input.LostHTML(dt.Rows[i]["Content"].ToString())) + "<a href=\"" + rooDir + "/home/mood/?mid=" + dt.Rows[i]["ID"].ToString() + "#re_" + dt.Rows[i]["ID"].ToString() + "\">回复(" + dt.Rows[i]["cc"].ToString() + ")</a><span class=\"time\">(" + Public.getTimeEXPINSpan(DateTime.Parse(dt.Rows[i]["PostTime"].ToString())) + ")</span>\n";

                repHTML += "</li>\n";

            }

            return repHTML;
        }

        /// <summary>
        /// 群组
        /// </summary>
        /// <returns></returns>
        protected string Groups()
        {
            string repHTML = string.Empty;

            int rcount, pc;

            int pageindex = 1;


            // Gets 6 recommended groups. The portrait comes from GetGroupHead and is shown at
            // 60x60, and only the image link opens in a new window.
            DataTable dt = UtilPage.GetPage("Group_Index_Rec_aspx", pageindex, 6, out rcount, out pc);

            int rowcount = dt.Rows.Count;
            for (int i = 0; i < rowcount; i++)
            {

                repHTML += "<li><a href=\"" + rooDir + "/home/group/group.aspx?GroupID=" + dt.Rows[i]["GroupID"].ToString() + "\"  target=\"_blank\">\n";

                repHTML += "<img alt=\"" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["GroupName"].ToString()) + "\" src=\"" + base.GetGroupHead(dt.Rows[i]["Portrait"].ToString()) + "\"  align=\"absmiddle\" style=\"width:60px;height:60px;\" /></a>\n";

                repHTML += "<div><a href=\"" + rooDir + "/home/group/group.aspx?GroupID=" + dt.Rows[i]["GroupID"].ToString() + "\">" + System.Web.HttpUtility.HtmlEncode(Input.GetSubString(dt.Rows[i]["GroupName"].ToString(), 12)) + "</a></div>\n";

                repHTML += "</li>\n";

            }

            return repHTML;
        }

        /// <summary>
        /// 企业新闻
        /// </summary>
        /// <returns></returns>
        protected string HotNews()
        {
            string repHTML = string.Empty;

            int rcount, pc;

            int pageindex = 1;


            // Gets 5 news items. Each starts with a title linked to /News/n<ID>.aspx and cut by
            // GetSubString with limit 82.
            DataTable dt = UtilPage.GetPage("News_ALL_aspx", pageindex, 5, out rcount, out pc);

            SollaDor.Home.Album alx = new SollaDor.Home.Album();

            SollaDor.Home.User usx = new SollaDor.Home.User();

            int rowcount = dt.Rows.Count;
            for (int i = 0; i < rowcount; i++)
            {
                repHTML += "<li><div class=\"nl s99\"><a href=\"" + rooDir + "/News/n" + dt.Rows[i]["ID"].ToString() + ".aspx\">" + System.Web.HttpUtility.HtmlEncode(Input.GetSubString(dt.Rows[i]["Title"].ToString(), 82)) + "</a></div>\n";

                string tu = string.Empty;

                // The picture is prepared only when the Pic column is non-empty, and its path is
                // taken relative to rooDir.
                if (!string.IsNullOrEmpty(dt.Rows[i]["Pic"].ToString()))
                {
                    tu = "<div class=\"nl image\" style=\"margin-right:8px\"><a href=\"" + rooDir + "/News/n" + dt.Rows[i]["ID"].ToString() + ".aspx\"><img src=\"" + rooDir + "/" + dt.Rows[i]["Pic"].ToString() + "\" style=\"width:60px;\" align=\"absmiddle\" style=\"border:0;\" /></a></div>";
                }
                // The picture and the excerpt are added only when the content is longer than 50
                // characters. For example, a 40-character item shows just its title, even with a
                // picture set.
                if (dt.Rows[i]["Content"].ToString().Length > 50)
                {
                    repHTML += "<div class=\"nl s99\"><div style=\"line-height:22px;\">" + tu + "<div class=\"nl\">" + Input.GetSubString(Input.ForTXT(Input.FilterHTML(dt.Rows[i]["Content"].ToString())), 200) + "</div></div><div class=\"spline\"></div>\n";
                }
                repHTML += "</li>\n";

            }

            return repHTML;
        }

        protected string DynList()
        {
            HomeIndex homx = new HomeIndex();
            List<UserLogInfo> userLogList = null;

            // Asks HomeIndex for activity logs with argument 0, and each log is rendered by
            // ParseUserLog with argument 0.
            userLogList = homx.DynList(0);


            string repHTML = string.Empty;
            string reHTML = string.Empty;
            if (userLogList != null && userLogList.Count > 0)
            {
                string lastdate = string.Empty;
                string lhtml;


                foreach (UserLogInfo userlog in userLogList)
                {
                    lhtml = ParseUserLog.Parse(userlog, 0);
                    // Logs that render to an empty string add no list item.
                    if (lhtml != string.Empty)
                    {
                        repHTML += "<li>" + lhtml + "</li>\r";

                        // The {UserHeadPic} and {CloseDyn} tokens are stripped from the whole
                        // accumulated text after each item. {Email} and {sUserID} are removed once
                        // at the end.
                        if (repHTML.IndexOf("{UserHeadPic}") > -1)
                        {
                            repHTML = repHTML.Replace("{UserHeadPic}", string.Empty);
                        }
                        if (repHTML.IndexOf("{CloseDyn}") > -1)
                        {
                            repHTML = repHTML.Replace("{CloseDyn}", string.Empty);
                        }

                        lastdate = userlog.LogTime.ToString("MM-dd");
                    }
                }

                reHTML = repHTML;
                reHTML = reHTML.Replace("{Email}", string.Empty);
                reHTML = reHTML.Replace("{sUserID}", string.Empty);
            }
            // A null or empty log list yields an empty string, so {DYNNews} disappears from the
            // template.
            return reHTML;
        }

        protected void loadPro()
        {


            SollaDor.Home.Dict dc = new SollaDor.Home.Dict();
            // Areas with ParentID 0 count as provinces, and all others count as cities. For
            // example, ID 1 with parent 0 gives <option value="1">. ID 5 with parent 1 adds new
            // Array('1','5',name).
            IList<SollaDor.Model.DictAreaInfo> dat = dc.GetArea();
            foreach (SollaDor.Model.DictAreaInfo ad in dat)
            {

                if (ad.ParentID.Equals(0))
                {
                    province = province + "<option value=\"" + ad.ID + "\">" + ad.Name + "</option>";
                }
                else
                {
                    // A comma goes before every entry except the first, so the result can be
                    // placed directly inside a JavaScript array literal.
                    if (!cityarray.Equals(string.Empty)) cityarray += ",";
                    cityarray = cityarray + "new Array('" + ad.ParentID + "','" + ad.ID + "','" + ad.Name + "')";
                }
            }
            this.DataBind();

        }





    }
}
