/*
 * Renders one page of a photo album. Page_Load reads the owner and album ids from the r[0] and
 * r[1] query keys, loads the album record, then fills the server controls in order. albumContent
 * pages the photos into a four-column DataList and sets PhotoCount, which setToc reads later;
 * setWhos fills in the owner's name and head image, which the header, return link and privacy
 * messages use. Albums with a nonzero GroupID switch the header, title and links to the group. A
 * viewer who is neither the owner nor a group member is checked against the album's privacy
 * setting and shown an error, with an add-friend link where one applies.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Data;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Web.user.Album
{
    /// <summary>
    /// 相册浏览
    /// </summary>
    public class AlbumView : BasePage
    {
        /// <summary>
        /// Slot 0 holds the owner's user id and slot 1 the album id. Both start empty so Page_Load
        /// can tell which query keys were given.
        /// </summary>
        protected string[] r = new string[] { "", "" };
        protected string errmsg = "";
        protected int PhotoCount = 0;
        /// <summary>
        /// Whos stays 我 until setWhos replaces it with the owner's username.
        /// </summary>
        protected string AlbumContent, Whos = "我", WhosHeadImage = "";//相册拥有者的姓名和头像
        protected AlbumInfo AbInf = new AlbumInfo();
        protected string Quan = string.Empty;
        protected System.Web.UI.HtmlControls.HtmlGenericControl
             ptitle, imghead, h2title, returnaction, toc, SuccessMSG, awrap, wrap;
        protected System.Web.UI.WebControls.DataList albumviewer;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        /// <summary>
        /// Set in Page_Load when the viewer belongs to the album's group; in that case the privacy
        /// check is also skipped.
        /// </summary>
        protected bool isGroupMember = false;

        /// <summary>
        /// 页面载入，得到请求参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["r[0]"]))
            {
                r[0] = Request.QueryString["r[0]"];//r[0]为UserID
            }
            if (!string.IsNullOrEmpty(Request.QueryString["r[1]"]))
            {
                r[1] = Request.QueryString["r[1]"];//r[1]为相片集的ID
            }
            // An album id is required; without one the viewer is redirected to the album index,
            // and Redirect ends the request.
            if (string.IsNullOrEmpty(r[1])) Response.Redirect("index.aspx");
            SollaDor.Home.Album ab = new SollaDor.Home.Album();
            AbInf = ab.Info(Convert.ToInt32(r[1]));
            // When the owner id is omitted, it is taken from the album record. This must happen
            // before albumContent and setWhos convert r[0].
            if (string.IsNullOrEmpty(r[0])) r[0] = AbInf.UserID.ToString();
            if (Convert.ToInt32(r[0]) == GetUserID())
            {
                toc.Visible = true;
            }
            else
            {
                toc.Visible = false;
            }
            SuccessMSG.Visible = false;
            if (Session["SuccessMSG"] != null)
            {
                SuccessMSG.InnerText = Session["SuccessMSG"].ToString();
                SuccessMSG.Visible = true;
                Session.Remove("SuccessMSG");
            }
            // Order matters here. albumContent sets PhotoCount for setToc, and setWhos fills Whos
            // and WhosHeadImage before the header, return link and privacy messages use them.
            albumContent();
            setWhos();
            setQuan();
            setimghead();
            seth2title();
            setreturnaction();
            setToc();
            awrap.Visible = false;
            UserGroup ug = new UserGroup();
            // Group membership overrides the earlier owner test: it makes the toolbar visible and
            // bypasses the privacy check.
            if (ug.IsMyGroup(AbInf.GroupID, GetUserID()))//判断是不是我自己的群组
            {
                toc.Visible = true;
                isGroupMember = true;
            }
            else if (r[0] != GetUserID().ToString())//如果不是自己的相册就判断权限
            {
                if ( !base.PrivacyAvailable(AbInf.Privacy, GetUserID(), AbInf.UserID) )
                //不符合权限的显示
                {
                    string strMsg = string.Empty, strLink = string.Empty;
                    // Only friend, gooffriend and self produce a message. For any other privacy
                    // value strMsg stays empty and no error is shown.
                    switch (AbInf.Privacy)
                    {
                        case EnumPrivacy.friend:
                            strMsg = Whos + "设置为好友才可见！";
                            strLink = AddFriend(AbInf.UserID, Whos, WhosHeadImage);
                            break;
                        case EnumPrivacy.gooffriend:
                            strMsg = "加" + Whos + "为好友后可查看";
                            strLink = AddFriend(AbInf.UserID, Whos, WhosHeadImage);
                            break;
                        case EnumPrivacy.self:
                            strMsg = "相册主人设置了照片仅为自己查看";
                            strLink = string.Empty;
                            break;
                    }
                    if (!string.IsNullOrEmpty(strMsg))
                    {
                        PageError(strMsg + "<br />" + strLink, "javascript:history.back();");
                    }
                }
            }
        }
        protected void setimghead()
        {
            // A GroupID of 0 marks a personal album, which links to the owner's space; otherwise
            // the group's portrait and encoded name link to the group page.
            if (AbInf.GroupID == 0)
            {
                imghead.InnerHtml = "<a href=\"../../user/" + Public.URLWrite("", "r", r[0]) + "\"><img src=\"" + WhosHeadImage + "\" alt=\"" + Whos + "\" style=\"width:48px;height:48px;\" /></a>";
            }
            else
            {
                UserGroup ug = new UserGroup();

                UserGroupInfo ugi = ug.Info(AbInf.GroupID);
                imghead.InnerHtml = "<a href=\"../../home/group/group.aspx?GroupID=" + AbInf.GroupID + "\"><img src=\"" + GetGroupHead(ugi.Portrait) + "\" alt=\"" + HttpUtility.HtmlEncode(ugi.GroupName) + "\" style=\"width:48px;height:48px;\" /></a>";

            }
        }
        protected void seth2title()
        {
            // Group albums show the group name in the heading and window title instead of the
            // owner and album title.
            if (AbInf.GroupID == 0)
            {
                h2title.InnerHtml = " " + Whos + "的相册<span class=\"pipe\">：</span>" + AbInf.Title;
                ptitle.InnerText = AbInf.Title + "浏览";
            }
            else
            {
                UserGroup ug = new UserGroup();
                UserGroupInfo ugi = ug.Info(AbInf.GroupID);
                h2title.InnerHtml = "群组相册：" + HttpUtility.HtmlEncode(ugi.GroupName);
                ptitle.InnerText = ugi.GroupName + "的相册浏览";
            }
        }
        protected void setreturnaction()
        {
            if (AbInf.GroupID == 0)
            {
                returnaction.InnerHtml = "<a href=\"../../user/" + Public.URLWrite("", "r", r[0]) + "\">返回" + Whos + "的空间</a>";
            }
            else
            {
                UserGroup ug = new UserGroup();

                UserGroupInfo ugi = ug.Info(AbInf.GroupID);
                returnaction.InnerHtml = "<a href=\"../group/group.aspx?GroupID=" + ugi.GroupID + "\">返回" + HttpUtility.HtmlEncode(ugi.GroupName) + "群</a>";
            }
        }
        /// <summary>
        /// Builds the toolbar text. The owner with PhotoCount 3 sees 3张照片 | 编辑相册 | 上传更多照片 |
        /// 返回我的所有相册, while a non-owner with 0 sees 没有照片 | 上传照片 | followed by the back link.
        /// </summary>
        protected void setToc()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<p class=\"bar\">");
            if (PhotoCount > 0)
            {
                sb.Append(PhotoCount);
                sb.Append("张照片");
            }
            else
            {
                sb.Append("没有照片");
            }
            if (AbInf.UserID == GetUserID())
            {
                sb.Append("<span class=\"pipe\">|</span><a href=\"AlbumEdit.aspx?r=");
                sb.Append(r[1]);
                sb.Append("\">编辑相册</a>");
            }
            sb.Append("<span class=\"pipe\">|</span>");
            sb.Append("<a href=\"PhotoAdd.aspx?r=");
            sb.Append(r[1]);
            sb.Append("&u=");
            // The upload link carries the album id and the viewer's own user id.
            sb.Append(GetUserID());
            sb.Append("\">上传");
            if (PhotoCount > 0)
            {
                sb.Append("更多");
            }
            string url = "index.aspx?r[0]=" + r[0];
            // Group albums link back to the group's album list instead of the owner's album index.
            if (AbInf.GroupID != 0)
            {
                url = "../group/album.aspx?GroupID=" + AbInf.GroupID;
            }
            sb.Append("照片</a><span class=\"pipe\">|</span><a href=\"");
            sb.Append(url);
            sb.Append("\">");
            if (AbInf.GroupID == 0)
            {
                sb.Append("返回我的所有相册");
            }
            else
            {
                sb.Append("返回群组所有相册");
            }
            sb.Append("</a></p>");
            toc.InnerHtml = sb.ToString();
        }
        protected void albumContent()
        {
            int PageCnt, RecordCnt;
            int pageid = 1;
            // The page number defaults to 1. GetPage fetches 20 rows per page from the Album_View
            // query, filtered by owner and album id.
            if (Request.QueryString["Page"] != null) pageid = Convert.ToInt32(Request.QueryString["Page"]);
            DataTable dt = UtilPage.GetPage("Album_View", pageid, 20, out PageCnt, out RecordCnt,
                new SqlConditionInfo[] {
                new SqlConditionInfo("@UserID",Convert.ToInt32(r[0]),TypeCode.Int32),
                new SqlConditionInfo("@AlbumID",Convert.ToInt32(r[1]),TypeCode.Int32) }
                );
            string url = "AlbumView.aspx";
            // Each photo becomes one HTML string in column d1 of a fresh table, and that table is
            // bound to the DataList.
            DataTable DT = new DataTable();

            DT.Columns.Add("d1", typeof(string));

            // PhotoCount takes the PageCnt value returned by GetPage, and setToc shows it as the
            // photo count.
            PhotoCount = PageCnt;
            StringBuilder sb;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = DT.NewRow();
                sb = new StringBuilder();
                sb.Append("                <a onclick=\"return postblog()\" href=\"PhotoView.aspx?r[0]=");
                sb.Append(dt.Rows[i]["PhotoID"]);
                sb.Append("&r[1]=");
                sb.Append(dt.Rows[i]["AlbumID"]);
                sb.Append("\">\n");
                sb.Append("                    <img src=\"");
                // The thumbnail path comes from GetSmallPic on the stored FilePath, and the
                // description is HTML-encoded into the alt text.
                sb.Append(GetSmallPic(dt.Rows[i]["FilePath"].ToString(), 2));
                sb.Append("\" alt=\"");
                sb.Append(HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["Description"])));
                sb.Append("\" /></a>");

                dr["d1"] = sb.ToString();
                DT.Rows.Add(dr);
            }
            // With four columns filled top to bottom, entries run down each column before moving
            // to the next.
            albumviewer.RepeatColumns = 4;
            albumviewer.RepeatDirection = System.Web.UI.WebControls.RepeatDirection.Vertical;
            albumviewer.DataSource = DT;
            albumviewer.DataBind();
            url += "?r[0]=" + r[0] + "&r[1]=" + r[1];
            // The pager is built from RecordCnt only when PageCnt exceeds 20; otherwise the pager
            // block is hidden.
            if (PageCnt > 20)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(pageid, RecordCnt, url);
            }
            else
            {
                DivPage.Visible = false;
            }
            DT.Dispose();
            dt.Dispose();
        }
        protected void setWhos()
        {
            User us = new User();
            UserInfo ui = us.GetUserInfo(Convert.ToInt32(r[0]));
            Photo ph = new Photo();
            Whos = ui.Username;
            WhosHeadImage = GetHeadImage(ui.UserID);
        }
        protected void setQuan()
        {
            PhotoLasso pl = new PhotoLasso();
            // Lists the users tagged in this album's photos, deduplicated so that each tagged user
            // appears once.
            List<PhotoLassoInfo> infolist = pl.AlbumLasso(AbInf.AlbumID);
            infolist = deleteRe(infolist); //圈中的相片
            StringBuilder sb = new StringBuilder();
            if (infolist.Count > 0)
            {
                sb.Append("<div class=\"pstr\">");
                sb.Append("<strong>相册中有：</strong>");
                for (int i = 0; i < infolist.Count; i++)
                {
                    PhotoLassoInfo _info = infolist[i];
                    User user = new User();
                    UserInfo uinfo = user.GetUserInfo(_info.FriendID);
                    string tt = "";
                    // Each entry links to the user's space and to quan.aspx for their tagged
                    // photos, with the username URL-encoded in the query.
                    sb.Append("<span><a href=\"../../user/" + Public.URLWrite("", "r", uinfo.UserID.ToString()) + "\">" + uinfo.Username + "</a>(<a href=\"quan.aspx?r=" + uinfo.UserID + "&uName=" + Input.URLEncode(uinfo.Username) + "\">照片</a>" + tt + ")");
                    // A full-width comma separates the entries, with none after the last.
                    if (i < infolist.Count - 1)
                    {
                        sb.Append("，");
                    }
                    sb.Append("</span>");
                }
                sb.Append("</div>");
            }
            Quan = sb.ToString();
        }
        /// <summary>
        /// Keeps the first entry for each FriendID in its original order, so FriendIDs 5, 7, 5
        /// become 5, 7. Each check scans the kept list, so the cost grows with the square of the
        /// count.
        /// </summary>
        protected List<PhotoLassoInfo> deleteRe(List<PhotoLassoInfo> infolist)
        {
            List<PhotoLassoInfo> lstPhotoinfo = new List<PhotoLassoInfo>();
            for (int i = 0; i < infolist.Count; i++)
            {
                if (existUserIDinList(lstPhotoinfo, infolist[i].FriendID))
                {
                }
                else
                    lstPhotoinfo.Add(infolist[i]);
            }
            return lstPhotoinfo;
        }
        protected bool existUserIDinList(List<PhotoLassoInfo> infolist, int userid)
        {
            // Linear scan that returns true at the first entry whose FriendID equals userid.
            for (int i = 0; i < infolist.Count; i++)
            {
                if (userid == infolist[i].FriendID)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns an add-friend fragment based on the viewer's relation to uid. It is empty for
        /// the viewer themself, a link for status 0, plain waiting text for 3, a link to the
        /// request page for 4, and empty for any other status.
        /// </summary>
        protected string AddFriend(int uid, string unm, string upic)
        {
            Friend F = new Friend();
            string strHTML = string.Empty;//0:请求添加;3:等待验证;4:等待确认
            int UserID_Invited = uid;
            if (UserID_Invited == GetUserID())
            {
                return strHTML;
            }
            int FriendStatusID = F.GetRelation(GetUserID(), UserID_Invited);
            if (FriendStatusID == 0)//请求添加
            {
                // The name is escaped for the JavaScript string, and then every % in it is
                // replaced by the \x25 escape.
                strHTML = "<li id=\"li_req_" + UserID_Invited + "\"><a href=\"javascript:AddFriend(" + UserID_Invited + ",'" + Input.JsAttr(unm).Replace("%", "\\x25") + "','" + upic + "','li_req_" + uid + "');\">加为好友</a></li>\r\n";
            }
            else if (FriendStatusID == 3)//等待验证
            {
                strHTML = "<li>等待好友验证</li>";
            }
            else if (FriendStatusID == 4)//等待确认
            {
                strHTML = "<li><a href=\"../friend/req.aspx\">处理好友请求</a></li>";
            }
            return strHTML;
        }
    }
}
