/*
 * Saves each posted file of the current request that is non-empty, has a picture extension and
 * decodes as an image. Its new name is the time to the millisecond plus four random characters,
 * and it goes into PicConfig.ProtraitRoot under the site root. All head and album sizes are then
 * made from it. Each saved file adds its name, pixel size and byte length to the inherited lists
 * and increases SuccessNum. Skipped files add nothing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web;
using SollaDor.Config;

namespace SollaDor.Common.PicUpload
{
    /// <summary>
    /// Saves the pictures (jpg, gif, png) posted with the current request as album photos: the
    /// original into PicConfig.ProtraitRoot, and every album and head size.
    /// </summary>
    public class PhotoUpload : PicUpload
    {
        /// <summary>
        /// Compared with the lower-cased extension, so ".JPG" passes too.
        /// </summary>
        private static readonly string[] extensions = { ".jpg", ".jpeg", ".gif", ".png" };

        public override void Start()
        {
            HttpFileCollection files = HttpContext.Current.Request.Files;
            string dir = Path.Combine(ServerInfo.GetRootPath(), PicConfig.ProtraitRoot);
            Directory.CreateDirectory(dir);
            for (int i = 0; i < files.Count; i++)
            {
                HttpPostedFile file = files[i];
                string extension = Path.GetExtension(file.FileName).ToLower();
                if (file.ContentLength == 0 || Array.IndexOf(extensions, extension) == -1)
                {
                    continue;
                }
                string name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + Rand.Str(4) + extension;
                try
                {
                    // Decoding proves the content is a picture; a renamed file of another kind
                    // throws ArgumentException and is skipped.
                    using (Image image = Image.FromStream(file.InputStream))
                    {
                        Width.Add(image.Width);
                        Height.Add(image.Height);
                    }
                }
                catch (ArgumentException)
                {
                    // not a picture
                    continue;
                }
                file.SaveAs(Path.Combine(dir, name));
                // The thumbnails are read from the original just saved, so this call must follow
                // SaveAs; false also makes the album sizes.
                Thumbnail.MakeAllThumbnail(dir, name, false);
                FileName.Add(name);
                ContentLength.Add(file.ContentLength);
                SuccessNum++;
            }
        }
    }
}
