/*
 * Uploads a new profile picture: the current head image is always previewed, and a post-back saves
 * the uploaded file through PhotoUpload, records it as a photo of type 0 in no album, keeps its
 * file name in the session and moves on to UserHeadPhoto1.aspx.
 */
using System;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.Common.PicUpload;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.space
{
    public class userheadphoto : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl yulan;
        protected HtmlInputFile headFile;
        protected string Err = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Err comes from the query string, and a failed upload replaces it with its own
            // message.
            Err = Request.QueryString["Err"];
            yulan.InnerHtml = "<img src=\"" + GetHeadImage(UserID, 3) + "\" />";
            if (IsPostBack)
            {
                PicUpload pu = new PhotoUpload();
                pu.Start();
                // Only the first uploaded file is used; with none saved the page renders again
                // showing the error.
                if (pu.SuccessNum < 1)
                {
                    Err = "上传图片不成功！";
                    return;
                }
                PhotoInfo info = new PhotoInfo();
                info.AlbumID = 0;
                info.Description = "";
                info.FilePath = pu.FileName[0];
                info.FileSize = pu.ContentLength[0];
                info.Height = pu.Height[0];
                info.Width = pu.Width[0];
                info.IsLock = EnumIsLock.Unlock;
                info.PhotoType = 0;//0是头像
                info.PostIP = Public.GetClientIP();
                info.PostTime = DateTime.Now;
                info.UploadUser = UserID;
                new Photo().Add(info);
                Session["headpic"] = pu.FileName[0];
                Response.Redirect("UserHeadPhoto1.aspx");
            }
        }
    }
}
