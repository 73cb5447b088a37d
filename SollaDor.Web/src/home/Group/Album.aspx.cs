/*
 * Lists a group's albums as prebuilt HTML blocks, twenty per page. Page_Load must run
 * CheckPublicity before GroupAlbum, because CheckPublicity parses the query's GroupID into the
 * GroupID field, checks access and fills the header links, and GroupAlbum reads that field.
 * GroupAlbum fetches a page of rows through UtilPage.GetPage with the "Group_Album_List" key and
 * turns each album row into one HTML string. It places those strings in a one-column DataTable
 * bound to the DataList1 Repeater. photosOfAlbum adds a strip of recent thumbnails to each block.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Text;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.UI.Control;

namespace SollaDor.Web.home.Group
{
    public partial class Album : UI.Page.UserPage
    {
        /// <summary>
        /// Set in CheckPublicity and read by GroupAlbum as the paging filter.
        /// </summary>
        protected int GroupID;
        /// <summary>
        /// Copy of the inherited UserID, taken at the start of each load.
        /// </summary>
        protected int sUserID;
        protected void Page_Load(object sender, EventArgs e)
        {
            sUserID = UserID;
            CheckPublicity();
            GroupAlbum();
        }
        protected void CheckPublicity()
        {//检查公开度
            bool isGrouper = false;

            string GroupIDString = Request.QueryString["GroupID"];
            // A missing or empty GroupID is reported through PageError; non-numeric text would
            // make Convert.ToInt32 throw.
            if (GroupIDString == null || GroupIDString == "")
                PageError("参数传递错误!", "/home/group");
            int _GroupID = Convert.ToInt32(GroupIDString);
            GroupID = _GroupID;
            UserGroup bll = new UserGroup();
            UserGroupInfo model = bll.Info(_GroupID);

            // UserGroup.CheckPublicity decides access for this group and user, and a false result
            // goes to PageError.
            isGrouper = bll.CheckPublicity(_GroupID, UserID, true);

            if (!isGrouper)
                PageError("您没有访问权限!", "/home/group");


            // The group name is HTML-encoded because it is written as inner HTML.
            Span_GroupName.InnerHtml = HttpUtility.HtmlEncode(model.GroupName);
            A_Return.HRef = "group.aspx?GroupID=" + GroupIDString;

            A_newAlbum.HRef = "../album/groupalbumnew.aspx?groupid=" + GroupIDString;

        }
        protected void GroupAlbum()
        {
            // pCount is shown as the album total and compared with the page size of 20; pSize goes
            // only to the pager.
            int pCount, pSize;
            int page = 1;
            // page defaults to 1 when the Page parameter is absent; non-numeric text throws.
            if (Request.QueryString["Page"] != null)
                page = Convert.ToInt32(Request.QueryString["Page"]);

            SqlConditionInfo[] cond = new SqlConditionInfo[] { new SqlConditionInfo("@GroupID", GroupID, TypeCode.Int32) };
            DataTable transTable = UtilPage.GetPage("Group_Album_List", page, 20,
                out pCount, out pSize, cond);
            string url = Request.Path;

            DataTable dt = new DataTable();
            // The single string column "d" carries each album's finished markup, so binding only
            // has to pass the prebuilt HTML through.
            dt.Columns.Add("d", typeof(string));
            SollaDor.Home.Album AlbumBLL = new SollaDor.Home.Album();
            User user = new User();


            P_Count.InnerText = pCount.ToString();
            // Each row triggers its own user lookup and province lookup to show the owner's name
            // and area.
            for (int i = 0; i < transTable.Rows.Count; i++)
            {
                UserInfo uInfo = user.GetUserInfo((int)transTable.Rows[i]["UserID"]);
                Dict dict = new Dict();
                DictAreaInfo dai = dict.Info(uInfo.Province);
                StringBuilder s1 = new StringBuilder();
                DataRow dr = dt.NewRow();
                s1.Append("              <ul class=\"ulno\">\n");
                s1.Append("                <li class=\"listyle\">\n");
                s1.Append("                    <div class=\"photo-album\">\n");
                s1.Append("                        <table class=\"photo-album-table\">\n");
                s1.Append("                        <tr><td class=\"cover-image\">\n");
                s1.Append("                        <p class=\"image\">\n");
                s1.Append("                            <a href=\"/home/album/AlbumView.aspx?r[0]=" + transTable.Rows[i]["UserID"] + "&r[1]=" + transTable.Rows[i]["AlbumID"] + "\">\n");
                // The cover comes from AlbumBLL.CoverPath through GetSmallPic with size 1, and the
                // title is encoded for the alt attribute.
                s1.Append("                                <img alt=\"" + HttpUtility.HtmlEncode(Convert.ToString(transTable.Rows[i]["Title"])) + "\" src=\"" + this.GetSmallPic(AlbumBLL.CoverPath((int)transTable.Rows[i]["AlbumID"]), 1) + "\" /></a></p>\n");
                s1.Append("                         </td><td style=\"text-align:left\">\n");
                s1.Append("                        <table class=\"info\">\n");
                s1.Append("                            <span class=\"bold\">\n");
                s1.Append("                                <a href=\"/home/album/AlbumView.aspx?r[0]=" + transTable.Rows[i]["UserID"] + "&r[1]=" + transTable.Rows[i]["AlbumID"] + "\">" + HttpUtility.HtmlEncode(Convert.ToString(transTable.Rows[i]["Title"])) + "</a></span>\n");
                s1.Append("                                    <tr>\n");
                s1.Append("                                        <td style=\"text-align:left\">\n");
                s1.Append("                                            <a href=\"/user?r=" + transTable.Rows[i]["UserID"] + "\">" + HttpUtility.HtmlEncode(uInfo.Username) + "</a> (" + dai.Name + ")</td>\n");
                s1.Append("                                    </tr>\n");
                s1.Append("                                    <tr>\n");
                s1.Append("                                        <td class=\"time1\">\n");
                // The day count comes from Public.getTimeSpan applied to the row's CreateTime.
                s1.Append("                                            更新于 " + Public.getTimeSpan((DateTime)transTable.Rows[i]["CreateTime"]) + " 天前\n");
                s1.Append("                                            &nbsp; 创建于 " + Convert.ToString(transTable.Rows[i]["CreateTime"]) + "<br />\n");
                s1.Append("                                            <a href=\"/home/album/PhotoAdd.aspx?r=" + transTable.Rows[i]["AlbumID"] + "\">上传照片</a><span class=\"pike\">|</span><a href=\"/home/album/AlbumEdit.aspx?r=" + transTable.Rows[i]["AlbumID"] + "\">编辑相册</a><span class=\"pike\">|</span><a href=\"/home/album/AlbumView.aspx?r[0]=" + transTable.Rows[i]["UserID"] + "&r[1]=" + transTable.Rows[i]["AlbumID"] + "\">浏览相册</a>");
                s1.Append("                                            </td>");
                s1.Append("                                    </tr>\n");
                s1.Append("                        </table>\n");
                // The thumbnail strip, which may be empty, goes inside the same table cell as the
                // info table.
                s1.Append(photosOfAlbum((int)transTable.Rows[i]["AlbumID"], (int)transTable.Rows[i]["UserID"]));
                s1.Append("                             </td></tr></table>");
                s1.Append("                    </div>\n");
                s1.Append("                        </li>\n");
                s1.Append("                    </ul> \n");

                dr["d"] = s1.ToString();
                dt.Rows.Add(dr);
            }


            DataList1.Visible = true;
            DataList1.DataSource = dt;
            DataList1.DataBind();
            // The pager URL keeps the a=all and GroupID parameters so that other pages stay in the
            // same group.
            url = url + ("?a=all&GroupID=" + GroupID);
            // For example, a pCount of 45 shows the pager, and a pCount of exactly 20 hides it,
            // because one page already holds everything.
            if (pCount > 20)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(page, pSize, url);
            }
            else
            {
                DivPage.Visible = false;
            }
        }

        /// <summary>
        /// Returns an empty string when the album has no photos. Otherwise it shows at most four
        /// thumbnails (indices 0 to 3), followed by a browse-more link; seven photos give four
        /// thumbnails and the link, and two photos give two.
        /// </summary>
        protected string photosOfAlbum(int AlbumID, int UserID)
        {
            StringBuilder sb = new StringBuilder();
            Photo photo = new Photo();
            List<PhotoInfo> phoList = photo.InfoList(AlbumID, UserID);
            if (phoList.Count > 0)
            {
                sb.Append("<table class=\"photo-recent\">");
                sb.Append("<tr>");
                for (int i = 0; i < phoList.Count; i++)
                {
                    if (i > 3)
                    {
                        break;
                    }
                    sb.Append("<td><a href=\"/home/album/photoview.aspx?r[0]=" + phoList[i].PhotoID + "\"><img src=\"" + this.GetSmallPic(phoList[i].FilePath, 0) + "\" /></a></td>");
                }
                sb.Append("<td><a href=\"/home/album/albumview.aspx?r[0]=" + UserID + "&r[1]=" + AlbumID + "\">浏览更多 &raquo;</a></td>");
                sb.Append("</tr></table>");
            }
            return sb.ToString();
        }


    }
}
