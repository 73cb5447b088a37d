/*
 * Shows a user's head-photo album as a four-column table of thumbnails. Page_Load takes r[0] as
 * the user id (defaulting to the viewer) and r[1] from the query string. It then sets up the album
 * header and shows a one-time success message from Session. Next, albumContent writes the table
 * HTML into AlbumContent and setWhos picks the name to display.
 */
using System;
using System.Text;
using SollaDor.Common;
using SollaDor.UI.Page;
using SollaDor.Model;
using SollaDor.Config;
using SollaDor.Home;
using System.Collections.Generic;

namespace SollaDor.Web.user.Album
{
    public class HeadAlbum : SollaDor.UI.Page.UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlGenericControl toc;
        protected System.Web.UI.HtmlControls.HtmlGenericControl SuccessMSG;
        protected string AlbumContent;
        protected string[] r = new string[] { "", "" };
        protected string errmsg = "";
        protected int PhotoCount = 0;
        protected string Whos = "我";
        protected string WhosHeadImage = "";
        protected SollaDor.Model.AlbumInfo AbInf = new SollaDor.Model.AlbumInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["r[0]"]))
            {
                r[0] = Request.QueryString["r[0]"];
            }
            else
            {
                r[0] = UserID.ToString();
            }

            if (!string.IsNullOrEmpty(Request.QueryString["r[1]"]))
            {
                r[1] = Request.QueryString["r[1]"];
            }
            else
            {
                r[1] = Convert.ToString(0);
            }

            AbInf.AlbumID = 0;
            AbInf.Title = "头像相册";
            AbInf.UserID = Convert.ToInt32(r[0]);
            // toc is shown only when the album belongs to the signed-in viewer.
            if (Convert.ToInt32(r[0]) == UserID)
            {
                toc.Visible = true;
            }
            else
            {
                toc.Visible = false;
            }

            SuccessMSG.Visible = false;
            // The message is removed after it is read, so it appears on one request only.
            if (Session["SuccessMSG"] != null)
            {
                SuccessMSG.InnerText = Session["SuccessMSG"].ToString();
                SuccessMSG.Visible = true;
                Session.Remove("SuccessMSG");
            }
            albumContent();
            setWhos();
        }


        protected void albumContent()
        {
            SollaDor.Home.Photo hp = new SollaDor.Home.Photo();
            List<SollaDor.Model.PhotoInfo> listp = hp.HeadInfoList(Convert.ToInt32(r[1]), Convert.ToInt32(r[0]));

            StringBuilder html = new StringBuilder();
            html.Append("<tr>\n");
            for (int i = 0; i < listp.Count; i++)
            {
                html.Append("<td>\n");
                html.Append("                <a class=\"photo\" href=\"PhotoView.aspx?r[0]=" + listp[i].PhotoID + "&r[1]=" + listp[i].AlbumID + "&r=" + listp[i].UploadUser + "\">\n");
                html.Append("                    <img src=\"" + SollaDor.Common.Public.GetSmallHeadPic(listp[i].FilePath, 2) + "\" alt=\"" + System.Web.HttpUtility.HtmlEncode(listp[i].Description) + "\" /></a></td>\n");

                // After every fourth photo the row is closed, and a new row opens only if more
                // photos follow. With 8 photos, rows end after the 4th and 8th and no empty row is
                // started; with 6, the last row holds two cells.
                if ((i + 1) % 4 == 0)
                {
                    html.Append("</td></tr>");
                    if (i < listp.Count - 1)
                    {
                        html.Append("<tr>");
                    }
                }
            }

            PhotoCount = listp.Count;

            AlbumContent = html.ToString();
        }

        protected void setWhos()
        {
            // Whos stays "我" for the viewer's own album. Otherwise it becomes the owner's Username
            // from GetUserInfo.
            if (r[0] == UserID.ToString())
            {
                Whos = "我";
            }
            else
            {
                SollaDor.Home.User hu = new SollaDor.Home.User();
                SollaDor.Model.UserInfo ui = hu.GetUserInfo(Convert.ToInt32(r[0]));

                SollaDor.Home.Photo hp = new SollaDor.Home.Photo();
                Whos = ui.Username;
            }
        }
    }
}
