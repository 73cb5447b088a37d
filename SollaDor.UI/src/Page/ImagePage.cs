/*
 * Base for pages that answer with a captcha image: DrawImage picks `length` random decimal digits,
 * stores them in the session under CheckCode, draws them in dark blue over 20 random silver lines
 * on a white GIF, and makes that image the whole response.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SollaDor.UI.Page
{
    /// <summary>
    /// 验证码图片页面基类
    /// </summary>
    public abstract class ImagePage : System.Web.UI.Page
    {
        protected void DrawImage(int length)
        {
            Random rnd = new Random();
            string code = string.Empty;
            for (int i = 0; i < length; i++)
                code += rnd.Next(10).ToString();
            Session["CheckCode"] = code;

            // The width grows 15 pixels per digit plus 10 of margin, so 4 digits give a 70 by 23
            // image.
            using (Bitmap image = new Bitmap(length * 15 + 10, 23))
            using (Graphics g = Graphics.FromImage(image))
            using (Font font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.White);
                for (int i = 0; i < 20; i++)
                    g.DrawLine(Pens.Silver, rnd.Next(image.Width), rnd.Next(image.Height), rnd.Next(image.Width), rnd.Next(image.Height));
                g.DrawString(code, font, Brushes.DarkBlue, 3, 2);
                image.Save(ms, ImageFormat.Gif);
                Response.ClearContent();
                Response.ContentType = "image/gif";
                Response.BinaryWrite(ms.ToArray());
            }
            // Response.End stops the page here, so no markup follows the image bytes.
            Response.End();
        }
    }
}
