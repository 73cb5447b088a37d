/*
 * Rebuilds an image from a comma-separated list of packed ARGB integers posted by a client, saves
 * it as a JPEG under the portrait folder, makes thumbnails and records a photo row, then crops a
 * square and resizes it to the configured portrait size. SavePicture checks the session user
 * against the userid argument, decodes the pixels and writes the file, then passes the reloaded
 * bitmap to makeRectImage, which disposes it. Any exception is turned into its message and
 * returned as the result string.
 */
using System;
using System.Web;
using System.Web.Services;
using System.IO;
using SollaDor.Config;
using SollaDor.Common;
using SollaDor.Common.PicUpload;
using SollaDor.Model;
using System.Drawing;
using SollaDor.Home;
using System.Collections.Generic;

namespace WebService
{
    [WebService(Namespace = "http://webservices.example/webservices/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Service : System.Web.Services.WebService
    {

        public Service()
        {
        }
        //保存图片
        [WebMethod]
        public string SavePicture(int pic_width, int pic_height, string bitmap_data, string userid)
        {
            try
            {
                int uid = Public.GetUserID();
                // Rejects the call when no user is logged in (ID 0) or when the posted userid
                // differs from the session user; a non-numeric userid throws, and the catch
                // returns its message.
                if (uid == 0 || uid != Convert.ToInt32(userid))
                {
                    return "请登录后进行操作";
                }
                string[] array = bitmap_data.Split(new char[] { ',' });
                // The product is taken as long so large sizes cannot overflow int; extra values
                // are tolerated, and only too few are rejected, e.g. 2x3 needs at least 6.
                if (pic_width <= 0 || pic_height <= 0 || (long)pic_width * pic_height > array.Length)
                {
                    throw new ArgumentException("Picture size does not match the pixel data.");
                }
                Bitmap temp = new Bitmap(pic_width, pic_height);
                for (int i = 0; i < pic_width; i++)
                {
                    for (int j = 0; j < pic_height; j++)
                    {
                        // Pixels are read column by column at index i*pic_height+j, so with height
                        // 3 pixel (1,2) reads element 5; parsing as long then casting to uint
                        // accepts both signed and unsigned forms of a 32-bit colour.
                        uint argb = (uint)long.Parse(array[i * pic_height + j]);
                        // Each byte is masked and shifted out: 0x80FF0000 gives a=128, r=255, g=0,
                        // b=0.
                        int a = (int)((argb & 0xFF000000) >> 24);
                        int r = (int)((argb & 0x00FF0000) >> 16);
                        int g = (int)((argb & 0x0000FF00) >> 8);
                        int b = (int)((argb & 0x000000FF));
                        temp.SetPixel(i, j, Color.FromArgb(a, r, g, b));
                    }
                }

                //存头像
                string path = "";
                path += PicConfig.ProtraitServer + "/";
                path += PicConfig.ProtraitRoot;
                string root = path;
                // MapPath turns the virtual server/root path into a physical folder; the trailing
                // slash lets the file name be appended directly.
                root = Server.MapPath(root);
                root += "/";
                if (!Directory.Exists(root))
                {
                    Directory.CreateDirectory(root);
                }

                Random rand = new Random();

                DateTime now = DateTime.Now;
                // The name joins unpadded date and time fields with a number from 100 to 9606,
                // since rand.Next(99) yields 0 to 98, which is multiplied by 97 and offset by 100.
                string fileName = now.Year.ToString() + now.Month + now.Day + now.Hour + now.Minute + now.Second + Convert.ToString(rand.Next(99) * 97 + 100);
                string Photo = fileName + ".jpg";

                temp.Save(root + Photo, System.Drawing.Imaging.ImageFormat.Jpeg);
                //生成缩略图
                Thumbnail.MakeAllThumbnail(root, Photo, true);

                Bitmap temBitmap;
                //写数据库
                {
                    PhotoInfo model = new PhotoInfo();
                    model.AlbumID = 0;
                    model.Comments = 0;
                    model.Description = "";
                    model.FilePath = Photo;
                    model.FileSize = 3 * 1024;
                    // The saved JPEG is reopened so Height and Width come from the file on disk;
                    // this same bitmap is later handed to the crop step.
                    temBitmap = new Bitmap(root + Photo);
                    model.Height = temBitmap.Height;
                    model.Width = temBitmap.Width;
                    model.IsCover = false;
                    model.IsLock = EnumIsLock.开启;
                    model.PhotoType = 0;
                    model.PostIP = Public.GetClientIP();
                    model.PostTime = DateTime.Now;
                    model.State = 0;
                    model.UploadUser = Convert.ToInt32(userid);
                    model.Views = 0;
                    Photo bll = new Photo();
                    bll.Add(model);
                }

                //切图
                int x, y, w, h;
                x = y = 0;
                w = h = 48;
                // With x and y both zero, makeRectImage ignores the 48x48 rectangle and crops the
                // centred square instead.
                makeRectImage(temBitmap, Photo, x, y, w, h);
                temBitmap.Dispose();
                return "保存成功";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

        }
        //切图
        protected void makeRectImage(Bitmap bit, string filename, int x, int y, int w, int h)
        {
            Dictionary<string, PicConfigInfo> portrait = PicConfig.Portrait;

            Bitmap toBit;
            Rectangle mrect = new Rectangle(x, y, w, h);

            // The given rectangle is kept only when the image is at least as wide as portrait "1"
            // X and the origin is not (0,0); otherwise the largest centred square is used.
            if (!(bit.Width >= portrait["1"].X && !(x == 0 && y == 0)))
            {//否则取居中的正方形剪切
                if (bit.Width > bit.Height)
                {
                    int tempX, tempY, tempW, tempH;
                    // For a 300x200 image this gives offset 50 and a 200x200 square.
                    tempX = (bit.Width - bit.Height) / 2;
                    tempY = 0;
                    tempW = tempH = bit.Height;
                    mrect = new Rectangle(tempX, tempY, tempW, tempH);
                }
                else
                {
                    int tempX, tempY, tempW, tempH;
                    tempX = 0;
                    tempY = (bit.Height - bit.Width) / 2;
                    tempW = tempH = bit.Width;
                    mrect = new Rectangle(tempX, tempY, tempW, tempH);
                }
            }
            toBit = bit.Clone(mrect, bit.PixelFormat);


            //path 为生成图的文件夹名
            String path = PicConfig.ProtraitServer;
            String path1 = path + "/" + portrait["1"].Directory;
            String videopath = path1 + "/" + filename;
            // The crop is first saved to a "temp"-prefixed file, which Thumbnail reads to write
            // the resized image at the final path; stale files at both paths are deleted
            // beforehand.
            String tempVideoPath = path1 + "/temp" + filename;
            videopath = HttpContext.Current.Server.MapPath(videopath);
            tempVideoPath = HttpContext.Current.Server.MapPath(tempVideoPath);


            if (File.Exists(tempVideoPath))
            {
                File.Delete(tempVideoPath);
            }

            toBit.Save(tempVideoPath);
            if (File.Exists(videopath))
            {
                File.Delete(videopath);
            }

            Thumbnail th = new Thumbnail(tempVideoPath);
            th.Width = portrait["1"].X;
            th.Height = portrait["1"].Y;
            th.NewPath = videopath;
            th.Make();


            // Disposes the bitmap passed in, so the caller must not use it afterwards.
            bit.Dispose();
            toBit.Dispose();

        }
    }
}
