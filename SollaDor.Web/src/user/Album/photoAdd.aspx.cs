/*
 * Uploads photos into one album. Page_Load checks the viewer first: a verified e-mail, a head
 * picture when the config requires one, and ownership or group membership for the album given in
 * r. On postback it hands the files to PhotoUpload and stores one photo record per saved file. On
 * success it redirects to photo editing for personal albums or to the album view for group albums;
 * on failure it puts the message in the session and reloads the upload page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.UI.Page;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.Common.PicUpload;
using SollaDor.Config;

namespace SollaDor.Web.user.Album
{
    /// <summary>
    /// photoAdd 的摘要说明
    /// </summary>
    public class photoAdd : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlForm puform;

        //避免上传，可以上传的头像扩张名
        protected string availExtension = "JPG|GIF|PNG";
        
        //可以上传的图片大小
        protected int availFileLength = 2048000;//容许上传的文件大小2M
        /// <summary>
        /// Album id from the query key r; it is required, and both setCurrentAlbumInfo and upfile
        /// convert it to int.
        /// </summary>
        protected string R = "";
        //数组，相册的ID,全部相册
        protected string[] r = { "", "" };
        protected string errmsg = "";
        protected AlbumInfo ABI = new AlbumInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            //检查用户的邮箱，如果没有验证过，就要求其通过邮箱验证
            GetIsNotEmail();
            //获取相册的ID
            if (!string.IsNullOrEmpty(Request.QueryString["r"]))
            {
                R = Request.QueryString["r"];
            }
            else
            {
                PageError("缺少必要的参数", Request.RawUrl);
            }
            string ids = GetHeadPath(UserID);
            //检查是否上传头像
            if (string.IsNullOrEmpty(ids))
            {
                string message = "您需要上传了头像后，才能 <b>上传相片</b>！";
                // ui配置裂变你是否上传了头像
                if (UiConfig.isUpHeadPic == "1" && !Common.Public.GetHeadLimite(1))
                {
                    ///在认为所有的地方上超链接到上传头像的地方，然后过频道
                    Response.Redirect(rooDir + "/home/space/userheadphoto.aspx?h=1&Err=" + Input.URLEncode(message));
                }
            }
            if (!string.IsNullOrEmpty(Request.QueryString["r[0]"]))
            {
                r[0] = Request.QueryString["r[0]"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["r[1]"]))
            {
                r[1] = Request.QueryString["r[1]"];
            }
            //设置是那个相册的
            setCurrentAlbumInfo();
            //权限判断：判断该相册是不是自己的，(是自己的相册可以操作)
            if (UserID != ABI.UserID)
            {
                GroupMember memberQuery = new GroupMember();
                if (!memberQuery.IsGroupMember(UserID, ABI.GroupID))
                {
                    PageError("不是你的相册，你没有权限增加照片", Request.RawUrl);
                }
            }
            // Uploads are handled only on postback, after the checks above.
            if (this.Page.IsPostBack)
            {
                upfile();
                //跳转到编辑照片
                if (errmsg != "")
                {
                    Session.Remove("ErrMSG");
                    // The error is kept in the session across the redirect, wrapped in a ul for
                    // display.
                    Session["ErrMSG"] = "<ul>" + errmsg + "</ul>";
                    Response.Redirect("photoAdd.aspx?r=" + R);
                }
                else
                {
                    Session.Remove("ErrMSG");
                    //是否是群组的相册
                    if (ABI.GroupID == 0)
                    {
                        Response.Redirect("photoedit.aspx?r=" + R);
                    }
                    else
                    {
                        Response.Redirect("Albumview.aspx?r[1]=" + ABI.AlbumID);
                    }
                }
            }
        }

        protected void upfile()
        {
            PicUpload pu = new PhotoUpload();
            pu.Start();
            // Zero saved files produce a single error; otherwise each saved file becomes a record
            // built from the FileName, ContentLength, Height and Width arrays at the same index.
            if (pu.SuccessNum < 1)
            {
                errmsg = "上传图片不成功！";
                return;
            }
            else
            {
                for (int i = 0; i < pu.SuccessNum; i++)
                {
                    PhotoInfo info = new PhotoInfo();
                    // Photos go into album R, the same id used for the permission check.
                    info.AlbumID = Convert.ToInt32(R);
                    info.Comments = 0;
                    info.Description = "";
                    info.FilePath = pu.FileName[i];
                    info.FileSize = pu.ContentLength[i];
                    info.Height = pu.Height[i];
                    info.Width = pu.Width[i];
                    info.IsCover = false;
                    info.IsLock = EnumIsLock.Unlock;
                    info.PhotoType = 1;//0是头像
                    info.PostIP = Public.GetClientIP();
                    info.PostTime = DateTime.Now;
                    info.State = 0;
                    info.UploadUser = UserID;
                    info.Views = 0;
                    Photo dc = new Photo();
                    //处理好数据之后加入数据库
                    dc.Add(info);
                }
            }
        }

        protected void setCurrentAlbumInfo()
        {
            SollaDor.Home.Album tempAl = new SollaDor.Home.Album();
            ABI = tempAl.Info(Convert.ToInt32(R));
        }
    }
}
