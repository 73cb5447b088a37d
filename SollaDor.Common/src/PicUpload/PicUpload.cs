using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SollaDor.Common.PicUpload
{
    /// <summary>
    /// Saves the pictures of an upload; after Start() the saved files are listed by index.
    /// </summary>
    public abstract class PicUpload
    {
        public int SuccessNum;
        /// <summary>Saved file names (the FilePath stored for a photo).</summary>
        public List<string> FileName = new List<string>();
        public List<int> Width = new List<int>();
        public List<int> Height = new List<int>();
        public List<int> ContentLength = new List<int>();

        public abstract void Start();

        /// <summary>
        /// Cuts the rectangle x, y, w, h out of a picture; the result is a JPEG.
        /// </summary>
        public static void makeRectImage(byte[] source, out byte[] result, int x, int y, int w, int h)
        {
            using (Image image = Image.FromStream(new MemoryStream(source)))
            using (Bitmap rect = new Bitmap(w, h))
            using (Graphics g = Graphics.FromImage(rect))
            using (MemoryStream stream = new MemoryStream())
            {
                g.Clear(Color.White);
                g.DrawImage(image, new Rectangle(0, 0, w, h), new Rectangle(x, y, w, h), GraphicsUnit.Pixel);
                rect.Save(stream, ImageFormat.Jpeg);
                result = stream.ToArray();
            }
        }
    }
}
