using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using SollaDor.Config;

namespace SollaDor.Common.PicUpload
{
    /// <summary>
    /// Scales a picture into the box Width x Height (0 = no limit; never enlarged, proportions
    /// kept) and saves it as a JPEG at NewPath.
    /// </summary>
    public class Thumbnail
    {
        private readonly Image image;
        private readonly bool ownImage;
        public int Width;
        public int Height;
        public string NewPath;

        public Thumbnail(string path)
        {
            image = Image.FromFile(path);
            ownImage = true;
            Width = image.Width;
            Height = image.Height;
        }

        public Thumbnail(Image image)
        {
            this.image = image;
            Width = image.Width;
            Height = image.Height;
        }

        public void Make()
        {
            double scale = 1;
            if (Width > 0) scale = Math.Min(scale, (double)Width / image.Width);
            if (Height > 0) scale = Math.Min(scale, (double)Height / image.Height);
            int w = Math.Max(1, (int)Math.Round(image.Width * scale));
            int h = Math.Max(1, (int)Math.Round(image.Height * scale));
            using (Bitmap bitmap = new Bitmap(w, h))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.Clear(Color.White);
                g.DrawImage(image, 0, 0, w, h);
                Directory.CreateDirectory(Path.GetDirectoryName(NewPath));
                bitmap.Save(NewPath, ImageFormat.Jpeg);
            }
            // A picture opened from a file is released, so that file can be replaced or deleted.
            if (ownImage)
            {
                image.Dispose();
            }
        }

        /// <summary>
        /// Makes the sizes of a picture in folder path, each into its folder under the site root:
        /// the head-picture sizes, and the album sizes too unless portrait is true.
        /// </summary>
        public static void MakeAllThumbnail(string path, string fileName, bool portrait)
        {
            List<PicConfigInfo> sizes = new List<PicConfigInfo>(PicConfig.Portrait.Values);
            if (!portrait)
            {
                sizes.AddRange(PicConfig.Photo.Values);
            }
            foreach (PicConfigInfo size in sizes)
            {
                Thumbnail thumbnail = new Thumbnail(Path.Combine(path, fileName));
                thumbnail.Width = size.X;
                thumbnail.Height = size.Y;
                thumbnail.NewPath = Path.Combine(ServerInfo.GetRootPath(), size.Directory, fileName);
                thumbnail.Make();
            }
        }
    }
}
