/*
 * Shows one photo with its album header, the people tagged in it, a paged comment list and
 * next/previous links, and replaces it with a notice when the album's privacy setting refuses the
 * viewer. Page_Load reads the photo id r[0] and album id r[1] from the query and may enforce a
 * per-session limit on how many distinct photos a viewer without a head picture can open. It then
 * calls the set* and fixPhoto helpers in a fixed order. setPhotoInfo runs first because it
 * rewrites r[1] and R from the stored photo, and setAlbumInfo, fixPhoto and setComments read those
 * values. setWhos must follow setAlbumInfo because it needs the album owner, and the header
 * helpers use what setWhos fills in.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using SollaDor.UI.Page;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Web.home.Album
{
    /// <summary>
    /// PhotoView 的摘要说明
    /// </summary>
    public class PhotoView : UserPage
    {
        /// <summary>
        /// Server controls declared in the markup; the set* methods write their InnerHtml or toggle
        /// their Visible flag.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl imghead;
        protected System.Web.UI.HtmlControls.HtmlGenericControl h2title;
        protected System.Web.UI.HtmlControls.HtmlGenericControl returnaction;
        protected System.Web.UI.HtmlControls.HtmlGenericControl toc;
        protected System.Web.UI.HtmlControls.HtmlGenericControl awrap;
        protected System.Web.UI.HtmlControls.HtmlGenericControl wrap;
        protected System.Web.UI.HtmlControls.HtmlGenericControl quanview;
        protected System.Web.UI.HtmlControls.HtmlGenericControl photoabout;
        protected System.Web.UI.WebControls.Repeater RptData;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivPage;

        //定义数组，这个数组记录的是图片的ID和相册的ID
        //r[0]photoID
        //r[1]albumID
        protected string[] r = { "", "" };
        /// <summary>
        /// Prefix shown before the album title; it keeps its default when the viewer owns the
        /// album, otherwise setWhos replaces it with the owner's name.
        /// </summary>
        protected string Whos = "我的";
        protected string WhosHeadImage = "";
        protected UserInfo WhosUserInfo = new UserInfo();
        //当前相册信息
        protected AlbumInfo AbInf = new AlbumInfo();
        //当前相片信息
        protected PhotoInfo Phi = new PhotoInfo();
        //当前相片路径
        protected string photoPath = "";
        //下一张相片的ID
        protected int nextPhotoID = 0;
        //上一张相片的ID
        protected int prePhotoID = 0;
        //当前相片是第几张
        protected int photoTheNumber = 1;
        protected string sucMSG = "";
        //传递相片的注释信息
        protected string photoQuanvalue = "";
        
        /// <summary>
        /// Owner user id as text, taken from the query key r or else the viewer's id; setPhotoInfo
        /// overwrites it with the uploader for head photos, and the head-album lookups convert it
        /// to int.
        /// </summary>
        protected string R = string.Empty;
        /// <summary>
        /// Back link to the album; setAlbumInfo switches it to headalbum.aspx for the head album.
        /// </summary>
        protected string LinkUrl = "Albumview.aspx";
        protected string orgPhotoPath = "";//相片的地址
        /// <summary>
        /// Hint text for the photo; fixPhoto replaces it when the displayed image is a scaled-down
        /// copy.
        /// </summary>
        protected string PhotoTitle = "点击查看下一张";
        /// <summary>
        /// Owner id used in the user links; only setWhos sets it, and only when someone else owns
        /// the album, so it is 0 on the viewer's own album.
        /// </summary>
        public int uID = 0;
        /// <summary>
        /// Static, so the limit read from the PhotoNum config value on a first load is shared by
        /// every request of this page type, postbacks included.
        /// </summary>
        public static int photonum = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // r[0] is required and PageError is called without it; r[1] is optional here because
            // setPhotoInfo derives it from the photo record.
            if (!string.IsNullOrEmpty(Request.QueryString["r[0]"]))
            {
                r[0] = Request.QueryString["r[0]"];
            }
            else
            {
                PageError("缺少必要的参数", Request.RawUrl);
            }
            if (!string.IsNullOrEmpty(Request.QueryString["r[1]"]))
            {
                r[1] = Request.QueryString["r[1]"];
            }
            R = Request.QueryString["r"];
            if (string.IsNullOrEmpty(R))
            {
                R = UserID.ToString();
            }
            // str gets the viewer's head path only on a first load; on a postback it stays empty,
            // so the limit check below runs then as well.
            string str = "";
            if(!this.IsPostBack)
            {
                str = GetHeadPath(UserID);
                photonum = Convert.ToInt32(Common.Public.GetXMLValue("PhotoNum"));
            }
            if (string.IsNullOrEmpty(str))
            {
                // Limit for viewers without a head picture: the session keeps a pipe-joined list
                // of photo ids already seen and a counter, and the counter rises only for an id
                // not yet in the list.
                if (r[1] != UserID.ToString())
                {
                    string phID = Convert.ToString(Session["PhotoView_phID"]);
                    // A missing counter starts at 1, which matches the first photo being placed
                    // into the empty list on the next lines.
                    int num = Session["PhotoView_num"] == null ? 1 : (int)Session["PhotoView_num"];
                    if (phID == "")
                    {
                        phID += r[0];
                    }
                    // Split always yields at least one element, so the loop runs, and b ends true
                    // only if no stored id equals r[0]. Example with photonum 3: opening A, B and
                    // C gives counts 1, 2 and 3 with list A|B|C; reopening B changes nothing;
                    // opening D makes the count 4 and triggers the block.
                    string[] phtemp = phID.Split('|');
                    bool b = false;
                    for (int i = 0; i < phtemp.Length; i++)
                    {
                        //如果记录的图像ID与传来的图像ID相同，则相等
                        if (phtemp[i].ToString() == r[0])
                        {
                            b = false;
                            break;
                        }
                        else
                        {
                            b = true;
                        }
                    }
                    if (b == true)
                    {
                        num++;
                        // After a reset the counter is 0, so the first new photo raises it to 1
                        // and is not appended.
                        if (num != 1)
                            phID = phID + "|" + r[0];
                    }
                    Session["PhotoView_phID"] = phID;
                    Session["PhotoView_num"] = num;
                    // Over the limit, the list and counter are cleared, an alert script sends the
                    // browser to the head-photo upload page, and Response.End stops the rest of
                    // the page.
                    if (num > photonum)
                    {
                        phID = "";
                        num = 0;
                        Session["PhotoView_phID"] = phID;
                        Session["PhotoView_num"] = num;
                        Response.Write("<script>alert(\"对不起，你没有上传自己的头像，只能查看" + photonum + "张相片！\");window.location.href=\"" + rooDir + "/home/space/userheadphoto.aspx\";</script>");
                        Response.End();
                        return;
                    }
                }
            }
            // A success message left in the session by an earlier request is shown once and then
            // removed.
            sucMSG = Convert.ToString(Session["successMSG"]);
            Session.Remove("successMSG");
            setPhotoInfo();
            setAlbumInfo();
            fixPhoto();
            setWhos();
            setimghead();
            seth2title();
            setreturnaction();
            setPhotoLasso();
            setComments();
            // When the position lookup returns 0, the album's image count is shown instead.
            if (photoTheNumber==0)
            {
                photoTheNumber = AbInf.ImagesCount;
            }
            // The privacy notice panel starts hidden and is shown only when access is refused
            // below.
            awrap.Visible = false;

            UserGroup myug = new UserGroup();
            // Members of the album's group skip the privacy check entirely.
            if (myug.IsMyGroup(AbInf.GroupID, UserID))
                return;

            //判断是否合法查看
            if (!PrivacyAvailable(AbInf.Privacy,AbInf.UserID))
            {//你没权限查看此照片，请添加他为你的好友之后发问 ,此人设置了照片仅为自己查看
                string htmtemp = string.Empty;
                string pristr = string.Empty;
                // Friend and Pub both offer a friend request, and Self shows only the message; any
                // other privacy value leaves pristr empty, so the photo stays visible.
                switch (AbInf.Privacy)
                {
                    case EnumPrivacy.Friend:
                        pristr = "加" + WhosUserInfo.Username + "为好友后可查看";
                        htmtemp = AddFriend(WhosUserInfo.UserID, WhosUserInfo.Username, WhosHeadImage);
                        break;
                    case EnumPrivacy.Pub:
                        pristr = "加" + WhosUserInfo.Username + "为好友后可查看";
                        htmtemp = AddFriend(WhosUserInfo.UserID, WhosUserInfo.Username, WhosHeadImage);
                        break;
                    case EnumPrivacy.Self:
                        pristr = "此人设置了照片仅为自己查看";
                        htmtemp = "";
                        break;
                }
                if (pristr !=string.Empty)
                {
                    awrap.Visible = true;
                    toc.Visible = false;
                    // The notice takes the photo's place: the photo wrapper, the table of contents
                    // and the description are all hidden.
                    awrap.InnerHtml = "<div class=\"msg-warn\"><div class=\"blod font14 pstr\">" + Server.HtmlEncode(pristr) + "</div><div>" + htmtemp + "</div><div class=\"spline\"></div></div>";
                    wrap.Visible = false;
                    photoabout.Visible = false;
                }
            }
            
        }

        //设置是那个用户的相册
        protected void setWhos()
        {
            // Relies on AbInf from setAlbumInfo; for the head album, that owner comes from R.
            UserInfo ui = new User().GetUserInfo(AbInf.UserID);
            WhosUserInfo = ui;
            WhosHeadImage = GetHeadImage(AbInf.UserID);
            if (WhosUserInfo.UserID != UserID)
            {
                Whos = WhosUserInfo.Username + "的";
                uID = WhosUserInfo.UserID;
            }
        }

        protected void setAlbumInfo()
        {
            SollaDor.Home.Album tempAl = new SollaDor.Home.Album();
            // Info is still called for album id 0, and the head-album branch then overwrites the
            // fields this page uses.
            AbInf = tempAl.Info(Convert.ToInt32(r[1]));
            Photo expho = new Photo();
            //如果是头像相册
            if (r[1] == "0")
            {
                AbInf.AlbumID = 0;
                AbInf.Title = "头像相册";
                LinkUrl = "headalbum.aspx";
                AbInf.UserID = Convert.ToInt32(R);
                // The head album's image count comes from HeadCount for the owner in R, not from
                // the album record.
                AbInf.ImagesCount = expho.HeadCount(Convert.ToInt32(r[0]), Convert.ToInt32(R));
            }
        }

        protected void setPhotoInfo()
        {
            Photo tempPho = new Photo();
            Phi = tempPho.Info(Convert.ToInt32(r[0]));
            // PhotoType 0 marks a head picture (photoAdd stores 1 for album photos); its album id
            // becomes 0 and the owner R becomes the uploader, which overrides the query values.
            if (Phi.PhotoType ==0)
            {
                r[1] = "0";
                R = Phi.UploadUser.ToString();
            }
            else
            {
                r[1] = Phi.AlbumID.ToString();
            }
            // Head pictures are stepped through within the owner's head pictures, so the overloads
            // receive R; album photos are stepped through by photo id alone.
            if (r[1] != "0")//不是用户头像
            {
                nextPhotoID = tempPho.NextPhotoID(Phi.PhotoID);
                prePhotoID = tempPho.PrePhotoID(Phi.PhotoID);
                photoTheNumber = tempPho.TheNumber(Phi.PhotoID);
            }
            else
            {
                nextPhotoID = tempPho.NextPhotoID(Phi.PhotoID,Convert.ToInt32(R));
                prePhotoID = tempPho.PrePhotoID(Phi.PhotoID, Convert.ToInt32(R));
                photoTheNumber = tempPho.TheNumber(Phi.PhotoID, Convert.ToInt32(R));
            }
            if (r[1] == "" || string.IsNullOrEmpty(r[1]))
            {
                r[1] = Phi.AlbumID.ToString();
            }
            //增加pv
            tempPho.AddViews(Phi.PhotoID);//add
        }

        //将拍摄大图处理成一个600W图像
        protected void fixPhoto()
        {
            // An empty FilePath leaves photoPath empty, and no image work is done.
            if (Phi.FilePath != "")
            {
                // r[1] is numeric text here because setPhotoInfo set it from the photo record; 0
                // selects the head-picture path helpers.
                if (Convert.ToInt32(r[1]) == 0)
                {
                    // orgPhotoPath keeps the full-size path for the view-original link, while
                    // photoPath may be swapped for a smaller copy below.
                    photoPath = GetOrgHeadPic(Phi.FilePath) ?? "";
                    orgPhotoPath = GetOrgHeadPic(Phi.FilePath) ?? "";
                }
                else
                {
                    photoPath = GetOrgPic(Phi.FilePath) ?? "";
                    orgPhotoPath = GetOrgPic(Phi.FilePath) ?? "";
                }
                // Any failure to open or read the image is swallowed, which leaves photoPath at
                // the full-size path and the default hint.
                try
                {
                    // The file is loaded only to read its width; MapPath turns the site-relative
                    // path into a disk path.
                    System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(Server.MapPath(photoPath));
                    //图片大于600W做缩小缩小处理
                    if(bmp.Width>600)
                    {
                        PhotoTitle = "此照片已经过缩放处理，请点击上面“查看原始图像”查看原始照片";

                        if (Convert.ToInt32(r[1]) == 0)
                        {
                            // Head pictures and album photos use different small-copy helpers and
                            // size arguments.
                            photoPath = Public.GetSmallHeadPic(Phi.FilePath,3);
                        }
                        else
                        {
                            photoPath = GetSmallPic(Phi.FilePath, 6); //用600x
                        }
                    }
                    bmp.Dispose();
                }
                catch
                {

                }
                
            }
            else
            {
                photoPath = "";
            }
        }


        protected void setComments()
        {
            int totalCount, Totalpages;
            int PageIndex = 1;
            // Page comes from the query; when it is absent, page 1 is shown.
            if (Request.QueryString["Page"] != null) PageIndex = Convert.ToInt32(Request.QueryString["Page"]);

            // Fetches 20 comments per page for this photo through the named paging query, which
            // also returns the total count and the page count.
            DataTable dt = Home.UtilPage.GetPage("PhotoCommentList", PageIndex, 20, out totalCount, out Totalpages,new SollaDor.Model.SqlConditionInfo("@PhotoID",Phi.PhotoID,System.TypeCode.Int32));
            string s = "PhotoView.aspx";
            RptData.DataSource = dt;
            // The column is added after DataSource is set but before DataBind, so the repeater
            // sees it; DataTable column lookup ignores case, so availdel below refers to this
            // column.
            dt.Columns.Add("availDel", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The comment's author and admins get a visible delete control; everyone else gets
                // a hidden one.
                if (dt.Rows[i]["userid"].ToString() == UserID.ToString() || IsAdmin())
                {
                    dt.Rows[i]["availdel"] = " class=\"delete\"";
                }
                else
                {
                    dt.Rows[i]["availdel"] = "style=\"display:none\"";
                }              
                dt.Rows[i]["content"] = dt.Rows[i]["content"].ToString();
            }
            RptData.DataBind();
            // Pager links carry the photo and album ids, so every page reloads the same photo.
            s = s + "?r[0]=" + r[0] + "&r[1]=" + r[1];
                // With 20 or fewer comments everything fits on one page, and the pager is hidden.
                if (totalCount > 20)
                {
                    DivPage.InnerHtml =  UI.Control.PageNavigator.Pagination(PageIndex, Totalpages, s);
                }
                else
                {
                    DivPage.Visible = false;
                }
        }

        /// <summary>
        /// Casts the argument straight to int, so it must be a boxed int.
        /// </summary>
        protected SollaDor.Model.UserInfo getUser(object userid)
        {
            User tempuser = new User();
            return tempuser.GetUserInfo((int)userid);
        }

        protected string getArea(object province)
        {
            SollaDor.Home.Dict dt = new SollaDor.Home.Dict();
            return dt.GetAreaName((int)province);
        }

        /// <summary>
        /// Looks up the user, then the area name for that user's Province.
        /// </summary>
        protected string getAreaByUserID(object userid)
        {
            return getArea(getUser(userid).Province);
        }
        
        protected void setPhotoLasso()
        {
            PhotoLasso lass = new PhotoLasso();
            // Each tag marks a friend's rectangle on the photo.
            List<PhotoLassoInfo> lassolist = lass.InfoList(Phi.PhotoID);
            StringBuilder str = new StringBuilder();
            StringBuilder js = new StringBuilder();
            if (lassolist.Count > 0)
            {
                str.Append("<div class=\"cpstr\">");
                str.Append("<strong>照片中有：</strong>");
                for (int i = 0; i < lassolist.Count; i++)
                {
                    PhotoLassoInfo lassinfo = lassolist[i];
                    User expuser = new User();

                    SollaDor.Model.UserInfo expuserinfo = expuser.GetUserInfo(lassinfo.FriendID);

                    // Tag data as id,name,x,y,w,h; the tags are joined with | into photoQuanvalue.
                    // For example, two tags give 5,u1,10,20,30,40|7,u2,50,60,30,40.
                    string jstr = expuserinfo.UserID + "," + expuserinfo.Username + "," + lassinfo.PosX + "," + lassinfo.PosY + "," + lassinfo.PosW + "," + lassinfo.PosH;
                    string delA = "";
                    // Only the user who created a tag gets a link to delete it.
                    if (lassinfo.UserID == UserID)
                    {
                        delA = "&nbsp;&nbsp;<a href=\"javascript:void(0);\" rev=\"plsodelete\" rel=\"../../inc/ajax/album/PhotoOperator.aspx?action=plsoDel&r=" + lassinfo.ID + "\">删除</a>";
                    }
                    js.Append(jstr);
                    str.Append("<span><a value=\"" + Server.HtmlEncode(jstr) + "\" rel=\"rel\" rev=\"quanquanview\" href=\"../../user/" + Common.Public.URLWrite("", "r", expuserinfo.UserID.ToString()) + "\">" + Server.HtmlEncode(expuserinfo.Username) +
                        "</a>(<a href=\"quan.aspx?r=" + expuserinfo.UserID + "&uName=" + Common.Input.URLEncode(expuserinfo.Username) + "\">照片</a>" + delA + ")");
                    // Separators go between entries only, never after the last one.
                    if (i < lassolist.Count - 1)
                    {
                        str.Append("，");
                        js.Append("|");
                    }
                    str.Append("</span>");
                }
                str.Append("</div>");
            }
            quanview.InnerHtml = str.ToString();
            photoQuanvalue = js.ToString();
        }
        /// <summary>
        /// Returns list-item HTML for the notice, or an empty string when uid is the viewer or when
        /// the relation code is anything other than 0, 3 or 4.
        /// </summary>
        protected string AddFriend(int uid, string unm, string upic)
        {
            Friend i = new Friend();
            string onclick = string.Empty;
            int tuid = uid;
            if (tuid != UserID)
            {
                //0=未知关系（未加入任何组），1=朋友（已通过），2=关注, 3=请求加入对方为我的朋友,4=对方请求加入我为他的朋友,5=我的一度关系好友,6=二度关系（值为：100×二度关系可能性 [0.5 - 1] ）
                //设置加为好友（请求对方将我加为好友）
                int rel = i.GetRelation(UserID, tuid);
                if (rel == 0)
                {
                    // The name is JavaScript-string encoded and then HTML encoded because it sits
                    // inside a quoted script argument within an href attribute.
                    onclick = "<li id=\"li_req_" + tuid + "\"><a href=\"javascript:AddFriend(" + tuid + ",'" + Server.HtmlEncode(System.Web.HttpUtility.JavaScriptStringEncode(unm)) + "','" + upic + "','li_req_" + uid + "');\">加为好友</a></li>\r\n";
                }
                else if (rel == 3)
                {
                    onclick = "<li>等待好友验证</li>";
                }
                else if (rel == 4)
                {
                    onclick = "<li><a href=\"../friend/req.aspx\">处理好友请求</a></li>";
                }
            }
            return onclick;
        }

        protected void setimghead()
        {
            // Group id 0 means a personal album, which links to the owner's space with the owner's
            // head image; otherwise the group's portrait and page are used.
            if (AbInf.GroupID == 0)
            {
                imghead.InnerHtml = "<a href=\"../../user/" + Common.Public.URLWrite("", "r", uID.ToString()) + "\"><img src=\"" + WhosHeadImage + "\" alt=\"" + Server.HtmlEncode(WhosUserInfo.Username) + "\" style=\"width:48px;height:48px;\" /></a>";
            }
            else
            {
                UserGroup expug = new UserGroup();
                SollaDor.Model.UserGroupInfo ugi = expug.Info(AbInf.GroupID);
                imghead.InnerHtml = "<a href=\"../group/group.aspx?GroupID=" + AbInf.GroupID + "\"><img src=\"" + GetGroupHead(ugi.Portrait) + "\" alt=\"" + Server.HtmlEncode(ugi.GroupName) + "\" style=\"width:48px;height:48px;\" /></a>";
            }

        }

        /// <summary>
        /// For personal albums the heading is the owner prefix plus the album title; for group
        /// albums it is the group name; both values are HTML encoded.
        /// </summary>
        protected void seth2title()
        {
            if (AbInf.GroupID == 0)
            {
                h2title.InnerHtml = " " + Server.HtmlEncode(Whos) + "的相册<span class=\"pipe\">：</span>" + Server.HtmlEncode(AbInf.Title);
            }
            else
            {
                UserGroup expug = new UserGroup();
                SollaDor.Model.UserGroupInfo ugi = expug.Info(AbInf.GroupID);
                h2title.InnerHtml = "群组相册<span class=\"pipe\">：</span>" + Server.HtmlEncode(ugi.GroupName);
            }

        }

        /// <summary>
        /// The back link goes to the owner's space, or to the group page for group albums.
        /// </summary>
        protected void setreturnaction()
        {
            if (AbInf.GroupID == 0)
            {
                returnaction.InnerHtml = "<a href=\"../../user/" + Common.Public.URLWrite("", "r", uID.ToString()) + "\">返回" + Server.HtmlEncode(Whos) + "的空间</a>";
            }
            else
            {
                UserGroup expug = new UserGroup();
                SollaDor.Model.UserGroupInfo ugi = expug.Info(AbInf.GroupID);
                returnaction.InnerHtml = "<a href=\"../group/group.aspx?GroupID=" + ugi.GroupID + "\">返回" + Server.HtmlEncode(ugi.GroupName) + "群</a>";
            }
        }
    }
}
