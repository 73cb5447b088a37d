/*
 * Edits one photo, chosen by the r query value. The page renders a form with the photo's preview,
 * a cover checkbox, a description box and, for type 1 photos, an album selector, and it saves a
 * posted form when the current user uploaded the photo. Page_Load loads the photo into Phi first,
 * because the sethead action, formContent and SaveEdit all read it. action=sethead sets a type 0
 * photo of the user as the head picture and redirects to the photo view. Outcomes are passed to
 * the next page through Session["successMSG"].
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.UI.Control;
using SollaDor.Config;
using SollaDor.UI.Page;
using SollaDor.Model;
using SollaDor.Manage;
using SollaDor.Home;

namespace SollaDor.Web.user.Album
{
    public partial class sPhotoEdit : UserPage
    {
        protected string R = string.Empty;
        protected string errmsg = string.Empty;
        /// <summary>
        /// Holds the form HTML built by formContent; it is public so the page markup can output it.
        /// </summary>
        public string FormContent = string.Empty;
        protected int PhotoCount = 0;
        protected Model.PhotoInfo Phi = new PhotoInfo();


        protected void Page_Load(object sender, EventArgs e)
        {
             if (!string.IsNullOrEmpty(Request.QueryString["r"]))
            {
                R = Request.QueryString["r"];
            }
            Photo pt = new Photo();
            Phi = pt.Info(Convert.ToInt32(R));

            string action = Request.QueryString["action"];
            if (action == "sethead")
            {
                // Only a type 0 photo uploaded by the current user is set; any other sethead
                // request falls through to the edit form.
                if (Phi.PhotoType == 0 && Phi.UploadUser == UserID)
                {

                    pt.SetCover(Convert.ToInt32(R),UserID,true);
                    // Updates the headpic entry of the token cookie to the path GetHeadPath now
                    // returns for the user.
                    SNSToKenCookie["headpic"] = GetHeadPath(UserID);
                    Session["successMSG"] = "设置头像成功";
                    Response.Redirect("photoview.aspx?r[0]=" + R);
                }
            }
            // The form is built from the values loaded before any post is saved; SaveEdit then
            // redirects away, so a successful post never shows this form.
            formContent();
            // Any posted form counts as a save, but only when it comes from the uploader; posts
            // from other users get the form back unchanged.
            if (Request.Form.Count > 0 && Phi.UploadUser == UserID)
            {
                SaveEdit();
            }
            
        }


        protected void formContent()
        {
            StringBuilder fcontent = new StringBuilder();
            string check = "";
            // The cover checkbox starts checked when the photo is already a cover.
            if (Phi.IsCover)
            {
                check = "checked";
            }

            fcontent.Append("<ul>\n");
            fcontent.Append(" <li class=\"nl border-eee margins5 paddings10\">\n");
            fcontent.Append("     <div class=\"nl\">\n");
            // Type 1 photos use GetSmallPic and get an album selector; every other type uses the
            // head-picture thumbnail and offers no album choice.
            if (Phi.PhotoType == 1)
            {
                fcontent.Append("         <div><img src=\"" + GetSmallPic(Phi.FilePath, 2) + "\"  style=\"padding:2px;border:1px solid #eeeeee;\" /></div>\n");
            }
            else
            {
                fcontent.Append("         <div><img src=\"" + Public.GetSmallHeadPic(Phi.FilePath, 2) + "\" style=\"padding:2px;border:1px solid #eeeeee;\" /></div>\n");
            }
            fcontent.Append("         <div><label for=\"p-cov-1\"><input type=\"checkbox\" name=\"coverid\" value=\"" + Phi.PhotoID + "\" id=\"p-cov-1\" " + check + "/> 设置为封面</label></div>\n");
            fcontent.Append("     </div>");
            fcontent.Append("     <div class=\"nr w530\">\n");
            fcontent.Append("         <div class=\"cpstr\">描述：</div>\n");
            // Field names embed the photo id, for example caption[15] and ab[15] for photo 15, and
            // SaveEdit reads them back with the same pattern.
            fcontent.Append("         <div class=\"cpstr\"><textarea name=\"caption[" + Phi.PhotoID + "]\" maxlength=\"500\"  class=\"f-text s70 height120\">" + HttpUtility.HtmlEncode(Phi.Description) + "</textarea></div>\n");
            if (Phi.PhotoType == 1) {
                fcontent.Append("         <div class=\"pstr\">相册：" + albumselect("ab[" + Phi.PhotoID + "]",Phi.AlbumID) + "</div>\n");
            }
            fcontent.Append("     </div>\n");
            fcontent.Append(" </li>\n");
            fcontent.Append("</ul>\n");

            fcontent.Append("<div class=\"pstr\">\n");
            fcontent.Append(" <input type=\"submit\" class=\"f-button\" value=\"保存编辑\" />\n");
            fcontent.Append(" <input type=\"button\" class=\"f-reset\" value=\"返回照片\" onclick=\"window.location='PhotoView.aspx?r[0]=" + Phi.PhotoID + "&r[1]=" + Phi.AlbumID+ "'\"/>\n");
            fcontent.Append("</div>");
            FormContent = fcontent.ToString();
        }
        protected void SaveEdit()
        {
            string cover = Request.Form["coverid"];
            string abID = Request.Form["ab[" + Phi.PhotoID + "]"];
            Model.PhotoInfo Ppi = Phi;
            Photo pm = new Photo();
            Ppi.Description = Request.Form["caption[" + Phi.PhotoID + "]"];

            // Only a checked box carrying this photo's id changes the cover state. An unchecked
            // box leaves IsCover as it was loaded.
            if (cover == Convert.ToString(Phi.PhotoID))
            {
                Ppi.IsCover = true;
                // A type 0 cover calls SetCover with true and refreshes the headpic cookie, as the
                // sethead action does; other types call it with false.
                if (Phi.PhotoType == 0)
                {
                    pm.SetCover(Phi.PhotoID, UserID, true);
                    SNSToKenCookie["headpic"] = GetHeadPath(UserID);
                }
                else 
                {
                    pm.SetCover(Phi.PhotoID, UserID, false);                         
                }
            }
            // When ab is missing or not a number, int.Parse throws and the album becomes 0; this
            // is the path for non-type-1 photos, whose form has no selector. Example: current
            // album 7; a posted 9 that the user owns gives 9, a posted 12 the user does not own
            // keeps 7, and no field gives 0.
            try
            {
                int newAlbumID = int.Parse(abID);
                Ppi.AlbumID = OwnsAlbum(newAlbumID) ? newAlbumID : Ppi.AlbumID;
            }
            catch
            {
                Ppi.AlbumID = 0;
            }
            // Edit must return exactly 1 to count as success.
            if (pm.Edit(Ppi) == 1)
            {
                Session["successMSG"] = "编辑成功";

            }
            else
            {
                Session["successMSG"] = "编辑失败";
            }
            // The redirect passes the saved album id as r[1].
            Response.Redirect("Photoview.aspx?r[0]=" + Ppi.PhotoID + "&r[1]=" + Ppi.AlbumID);
           
        }
        /// <summary>
        /// Fetches the user's whole album list on each call and scans it in order; an empty list
        /// returns false.
        /// </summary>
        private bool OwnsAlbum(int albumID)
        {
            foreach (Model.AlbumInfo a in new Home.Album().AlbumList(UserID))
            {
                if (a.AlbumID == albumID) return true;
            }
            return false;
        }
        /// <summary>
        /// Builds one option per album of the current user and marks the one whose id equals
        /// currentid as selected; with no albums the select is empty.
        /// </summary>
        protected string albumselect(string name, int currentid)
        {
            Home.Album alb = new Home.Album();
            System.Collections.Generic.List<Model.AlbumInfo> albInfo = alb.AlbumList(UserID);
            StringBuilder alfscontent = new StringBuilder();

            alfscontent.Append("<select name=\""+name+"\">");
            for (int i = 0; i < albInfo.Count; i++)
            {
                string checkstr = "";
                if (albInfo[i].AlbumID == currentid)
                {
                    checkstr = "selected";
                }
                alfscontent.Append("<option value=\""+albInfo[i].AlbumID+"\" "+checkstr+">"+albInfo[i].Title+"</option>");

            }
            alfscontent.Append("</select>");
            return alfscontent.ToString();
        }
    }
}
