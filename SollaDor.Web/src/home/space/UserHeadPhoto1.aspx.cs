/*
 * Crops the current user's head photo. The page shows the current head image and the stored
 * picture at size 4. On postback it cuts a square from that picture using the x, y and w query
 * values and writes the result as the size 1 picture. Page_Load works out the picture filename
 * before either path, because action and makeRectImage depend on it. Users without a head path are
 * sent to userheadphoto.aspx, which is also where a finished crop redirects.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Page;
using SollaDor.Common;
using System.Drawing;
using System.IO;
using SollaDor.Config;
using SollaDor.Common.PicUpload;

namespace SollaDor.Web.home.space 
{
    public class UserHeadPhoto1 : UserPage
    {
        protected HtmlGenericControl yulan1;
        protected HtmlImage controlImg;
        /// <summary>
        /// filename is the source picture path. Page_Load sets it before action or makeRectImage
        /// read it.
        /// </summary>
        string filename = string.Empty;
        int size = 4;//动态头像
        protected void Page_Load(object sender, EventArgs e)
        {

            Response.CacheControl = "no-cache";
            Response.Expires = 0;
            yulan1.InnerHtml = "<img src=\"" + GetHeadImage(UserID,2) + "\" style=\"width:100px;\" />";
            // Response.Redirect ends the response, so nothing below runs for a user without a head
            // path.
            if(String.IsNullOrEmpty(GetHeadPath(UserID)))
            {
                Response.Redirect("userheadphoto.aspx");
            }
            filename=GetHeadPath(UserID);
            
            try
            {
                // A session value "headpic" overrides the stored path. When it is absent, ToString
                // on null throws and the catch keeps the stored path.
                filename = Session["headpic"].ToString();
            }
            catch
            {
                 
         
            }
           
            if (this.Page.IsPostBack)
            {
                action();
            }
            else
            {
                controlImg.Src = Public.GetSmallHeadPic(filename, size);
            }
        }

        protected void action()
        {
          string  x = Request.QueryString["x"];
          string y = Request.QueryString["y"];
          string w = Request.QueryString["w"];
          int xx = 0;
          int yy = 0;
          // The defaults give a 150x150 crop at (0,0). Only w sets the size, so the crop is always
          // square. For example, x=10, y=20, w=80 crops 80x80 at (10,20). A non-numeric value
          // makes int.Parse throw.
          int ww = 150;
          int hh = 150;
            if (!String.IsNullOrEmpty(x)) { xx = int.Parse(x); }
            if (!String.IsNullOrEmpty(y)) { yy = int.Parse(y); }
            if (!String.IsNullOrEmpty(w)) { ww = int.Parse(w); hh = ww; }
           
            makeRectImage(filename, xx, yy, ww, hh);

            Response.Redirect("userheadphoto.aspx?sucmsg=" + Server.UrlEncode("成功上传头像。可能要几分钟后才能生效。"));
        }

        /// <summary>
        /// Does its work only when PicConfig.ProtraitServer is exactly "~". For any other value,
        /// including empty, it writes nothing.
        /// </summary>
        protected void makeRectImage(string filename, int x, int y, int w, int h)
        {
            Dictionary<string, PicConfigInfo> protraitInfo = PicConfig.Portrait;
            string largeImageServerPath = Public.GetSmallHeadPic(filename, size);
            string smallImageServerPath = Public.GetSmallHeadPic(filename, 1);

            if (String.IsNullOrEmpty(PicConfig.ProtraitServer) || PicConfig.ProtraitServer != "~")
            {
            }
            else
            { 
                // The size 4 picture is loaded from disk and re-encoded in memory at quality 100,
                // using the first installed encoder, so that PicUpload.makeRectImage gets a byte
                // array.
                Bitmap IMG = new Bitmap(Server.MapPath(largeImageServerPath));
                MemoryStream stream = new MemoryStream();
                System.Drawing.Imaging.ImageCodecInfo myImageCodecInfo = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders()[0];
                System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
                System.Drawing.Imaging.EncoderParameter myEncoderParameter ;
                System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
                myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(myEncoder, 100L);
                myEncoderParameters.Param[0] = myEncoderParameter;
                IMG.Save(stream, myImageCodecInfo, myEncoderParameters);

                // Disposing the Bitmap releases the file it was loaded from, now that its bytes
                // are in the stream.
                IMG.Dispose();

                byte[] bytedata;
                // The cut rectangle is scaled by Thumbnail to the X by Y of Portrait entry "1". It
                // is saved at the mapped size 1 path, replacing what the small picture showed.
                PicUpload.makeRectImage(stream.ToArray(), out bytedata, x, y, w, h); 
                System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(bytedata));
                Thumbnail t = new Thumbnail(image);
                t.NewPath = Server.MapPath(smallImageServerPath);
                t.Width = protraitInfo["1"].X;
                t.Height = protraitInfo["1"].Y;
                t.Make();
                image.Dispose(); 
                stream.Dispose();
            }

        }
        
    }
    
}
