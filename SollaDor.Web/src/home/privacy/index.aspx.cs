/*
 * Shows and saves the user's privacy settings. The query's "a" value picks a section, defaults to
 * "profile" and is lower-cased. PRI is loaded for the user on every request. When a form is
 * posted, the saver for that section changes PRI or each album and then calls PageRight. Without a
 * posted form, the profile or wrap panel is shown, and the album section binds the user's albums
 * to albumform. sected and chked return the " selected" or " checked" attribute text when a stored
 * value matches an option.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.privacy
{
    public partial class index : UserPage
    {
        /// <summary>
        /// Replaced in Page_Load by the stored settings, and used as the starting point by both
        /// profile savers.
        /// </summary>
        protected PrivacyInfo PRI = new PrivacyInfo();
        protected string succSTR = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            string mod = Request.QueryString["a"];
            if (String.IsNullOrEmpty(mod))
            {
                mod = "profile";
            }
            mod = mod.ToLower();
            Home.User User = new Home.User();
            PRI = User.GetPrivacy(UserID);
            // Any posted field counts as a save. A mod other than profile or album saves nothing
            // but still returns.
            if (Request.Form.Count > 0)
            {
                switch (mod)
                {
                    case "profile":
                        saveProfile();
                        break;
                    case "album":
                        saveAlbum();
                        break;
                }
                // Returning here skips panel setup after a save.
                return;
            }
            else
            {
                // A mod other than profile or album leaves both panels as the markup declares
                // them.
                if (mod == "profile")
                {
                    profile.Visible = true;
                    wrap.Visible = false;
                }
                if (mod == "album")
                {
                    profile.Visible = false;
                    wrap.Visible = true;
                    viewAlbumForm();
                }
            }

        }


        protected void saveProfile()
        {
            // The posted field "a", not the query value, decides whether the feed settings are
            // saved instead of the profile fields.
            string mod = Request.Form["a"];
            if (mod == "minifeed")
            {
                saveMinifeed();
                return;
            }
            string space = Request.Form["PrivacySpace"];
            string fabver = Request.Form["PrivacyFavourite"];
            string educat = Request.Form["PrivacyEducate"];
            string laosso = Request.Form["PrivacyLasso"];
            string friends = Request.Form["PrivacyFriends"];
            string leave = Request.Form["PrivacyLeaveWord"];
            string minBlog = Request.Form["PrivacyMiniBlog"];
            string share = Request.Form["PrivacyShare"];
            string movies = Request.Form["PrivacyMovies"];
            string group = Request.Form["PrivacyGroup"];

            // Starting from PRI means fields not posted in this form keep their stored values.
            PrivacyInfo pInfo = PRI;
            // A missing field becomes 0 through Convert.ToInt32 and is stored as EnumPrivacy value
            // 0; non-numeric text throws.
            pInfo.PrivacyGroup = (EnumPrivacy)Convert.ToInt32(group);
            pInfo.PrivacyLeaveWord = (EnumPrivacy)Convert.ToInt32(leave);
            pInfo.PrivacySpace = (EnumPrivacy)Convert.ToInt32(space);
            pInfo.PrivacyFavourite = (EnumPrivacy)Convert.ToInt32(fabver);
            pInfo.PrivacyEducate = (EnumPrivacy)Convert.ToInt32(educat);
            pInfo.PrivacyLasso = (EnumPrivacy)Convert.ToInt32(laosso);
            pInfo.PrivacyFriends = (EnumPrivacy)Convert.ToInt32(friends);
            pInfo.PrivacyMiniBlog = (EnumPrivacy)Convert.ToInt32(minBlog);
            pInfo.PrivacyShare = (EnumPrivacy)Convert.ToInt32(share);
            pInfo.PrivacyMovies = (EnumPrivacy)Convert.ToInt32(movies);

            pInfo.LastPostIP = Public.GetClientIP();
            pInfo.LastPostTime = System.DateTime.Now;
            Home.User user = new Home.User();
            user.SetPrivacy(UserID, pInfo);
            PageRight("设置成功", rooDir + "/home/privacy");
        }
        protected void saveMinifeed()
        {
            //feed 设置
            string UpdateData = Request.Form["minifeedProfile_space"];
            string AddFriend = Request.Form["minifeedFriend"];
            string LeaveWord = Request.Form["minifeedWall"];
            string PicComment = Request.Form["minifeedPhotoComment"];
            string Secede = Request.Form["minifeedGroup_leave"];
            string Deliver = Request.Form["minifeedGroupPost"];
            string LogComment = Request.Form["minifeedBlogComment"];
            string MovieComment = Request.Form["minifeedMovie"];
            string PhotoLasso = Request.Form["minifeedPhotoTag"];
            string ShareComment = Request.Form["minifeedShareComment"];
            PrivacyInfo pInfo = PRI;

            // Each flag is parsed as an int and then tested for non-zero: "1" gives true, while
            // "0" or a missing field gives false.
            pInfo.ActUpdateData = Convert.ToBoolean(Convert.ToInt32(UpdateData));
            pInfo.ActAddFriend = Convert.ToBoolean(Convert.ToInt32(AddFriend));
            pInfo.ActLeaveWord = Convert.ToBoolean(Convert.ToInt32(LeaveWord));
            pInfo.ActPicComment = Convert.ToBoolean(Convert.ToInt32(PicComment));
            pInfo.ActSecede = Convert.ToBoolean(Convert.ToInt32(Secede));
            pInfo.ActDeliver = Convert.ToBoolean(Convert.ToInt32(Deliver));
            pInfo.ActLogComment = Convert.ToBoolean(Convert.ToInt32(LogComment));
            pInfo.ActMovieComment = Convert.ToBoolean(Convert.ToInt32(MovieComment));
            pInfo.ActPhotoLasso = Convert.ToBoolean(Convert.ToInt32(PhotoLasso));
            pInfo.ActShareComment = Convert.ToBoolean(Convert.ToInt32(ShareComment));
            pInfo.LastPostIP = SollaDor.Common.Public.GetClientIP();
            pInfo.LastPostTime = DateTime.Now;
            Home.User user = new Home.User();
            user.SetPrivacy(UserID, pInfo);
            PageRight("设置成功", rooDir + "/home/privacy");
        }

        //保存相册权限
        protected void saveAlbum()
        {
            Home.Album albInfo = new Home.Album();
            List<AlbumInfo> list = albInfo.AlbumList(this.UserID);
            for (int i = 0; i < list.Count; i++)
            {
                // The field name embeds the album id; for example, album 42 reads attr[42]. Every
                // album is edited, changed or not, and a missing field stores value 0.
                string priv = Request.Form["attr[" + list[i].AlbumID + "]"];
                EnumPrivacy privacy = (EnumPrivacy)Convert.ToInt32(priv);
                AlbumInfo model = list[i];
                model.Privacy = privacy;
                albInfo.Edit(model);
            }
            PageRight("设置成功", rooDir + "/home/privacy");
        }

        //显示相册权限
        protected void viewAlbumForm()
        {
            Home.Album albInfo = new Home.Album();
            List<AlbumInfo> list = albInfo.AlbumList(this.UserID);
            albumform.DataSource = list;
            albumform.DataBind();
        }
        //相册封面
        protected string getCover(object AlbumID)
        {
            Home.Album albInfo = new Home.Album();
            // The unboxing cast requires AlbumID to be a boxed int.
            int i = (int)AlbumID;
            return this.GetSmallPic(albInfo.CoverPath(i), 1);
        }
        /// <summary>
        /// The object overload unboxes priva as the enum, and the typed overload below serves
        /// EnumPrivacy values. For example, priva 2 with i 2 gives " selected".
        /// </summary>
        protected string sected(object priva, int i)
        {
            if ((EnumPrivacy)priva == (EnumPrivacy)i)
            {
                return " selected";
            }
            else
            {
                return string.Empty;
            }
        }
        protected string sected(EnumPrivacy priva, int i)
        {
            if (priva == (EnumPrivacy)i)
            {
                return " selected";
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Any non-zero i counts as true. For example, priva true with i 1, or priva false with i
        /// 0, gives " checked".
        /// </summary>
        protected string chked(bool priva, int i)
        {
            if (priva == Convert.ToBoolean(i))
            {
                return " checked";
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
