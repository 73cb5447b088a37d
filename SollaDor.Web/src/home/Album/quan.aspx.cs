/*
 * Renders album grids of lassoed photos. When a user id is given in query r, it shows that user's
 * lassoed photos as two four-column grids, split by the boolean passed to PhotoLasso.UserInfoList.
 * Without r, it shows a paged three-column grid of the signed-in user's friends' lassoed photos.
 * Each grid is built as a one-column DataTable of finished HTML fragments and then bound to a
 * DataList. QuangCount is shared by the binders: setPhotos sets it to the paged total, and the two
 * per-user binders set it only while it is still zero.
 */
namespace SollaDor.Web.home.Album
{
    using Common;
    using SollaDor.UI.Control;
    using SollaDor.UI.Page;
    using Model;
    using System;
    using System.Data;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class quan : UserPage
    {
        protected string a = "";
        protected string Title = "";
        protected UserInfo UI = new UserInfo();

        /// <summary>
        /// Fills selfTag from UserInfoList(CU.UserID, true). Each entry becomes a thumbnail linking
        /// to Photoview.aspx with the photo id in r[0].
        /// </summary>
        protected void bindDataMytag()
        {
            SollaDor.Home.PhotoLasso bln = new SollaDor.Home.PhotoLasso();
            System.Collections.Generic.List<PhotoLassoInfo> uilist = bln.UserInfoList(CU.UserID, true);
            DataTable dt = new DataTable();
            dt.Columns.Add("d1", typeof(string));
            // This method runs before bindDataOtherTag. QuangCount therefore takes this list's
            // count, and it takes the other list's count only when this one is empty.
            if (QuangCount == 0)
            {
                QuangCount = uilist.Count;
            }
            // An empty list hides the myh heading, but an empty table is still bound.
            if(uilist.Count<1)
            {
                myh.Visible = false;
            }
            for (int i = 0; i < uilist.Count; i++)
            {
                DataRow dr = dt.NewRow();
                PhotoInfo ptinfo = getPhotoInfo(uilist[i].PhotoID);
                string smallpic = GetSmallPic(ptinfo.FilePath, 2);
                // For PhotoType 0, the thumbnail is the uploader's head image at size 3 instead of
                // the small picture from FilePath.
                if (ptinfo.PhotoType == 0)
                {
                  
                    smallpic = GetHeadImage(ptinfo.UploadUser, 3);
                }
                dr["d1"] = "<div class=\"quanofablum\"><a href=\"Photoview.aspx?r[0]=" + uilist[i].PhotoID + "\"><img src=\"" + smallpic + "\" alt=\"\" /></a></div>";
           
                dt.Rows.Add(dr);
            }
            // A vertical layout with four columns fills each column from top to bottom. Six items
            // form two rows: items 1 and 2 go in the first column, 3 and 4 in the second, and 5
            // and 6 in the third.
            selfTag.RepeatColumns = 4;
            selfTag.RepeatDirection = RepeatDirection.Vertical;
            selfTag.DataSource = dt;
            selfTag.DataBind();
           
        }
        /// <summary>
        /// Mirrors bindDataMytag with flag false, filling otherTag and hiding otherh when the list
        /// is empty. For PhotoType 0, the thumbnail comes from Public.GetSmallHeadPic on the
        /// photo's own FilePath rather than from the uploader.
        /// </summary>
        protected void bindDataOtherTag()
        {
            SollaDor.Home.PhotoLasso bln = new SollaDor.Home.PhotoLasso();
            System.Collections.Generic.List<PhotoLassoInfo> uilist = bln.UserInfoList(CU.UserID, false);
            DataTable dt = new DataTable();
            if (QuangCount == 0)
            {
                QuangCount = uilist.Count;
            }
            if (uilist.Count < 1)
            {
                otherh.Visible = false;
            }
            dt.Columns.Add("d1", typeof(string));
            for (int i = 0; i < uilist.Count; i++)
            {
                DataRow dr = dt.NewRow();
                PhotoInfo ptinfo = getPhotoInfo(uilist[i].PhotoID);
                string smallpic = GetSmallPic(ptinfo.FilePath, 2);
                if (ptinfo.PhotoType == 0)
                {
                    smallpic = Public.GetSmallHeadPic(ptinfo.FilePath, 3);
                }
                dr["d1"] = "<div class=\"quanofablum\"><a href=\"Photoview.aspx?r[0]=" + uilist[i].PhotoID + "\"><img src=\"" + smallpic + "\" /></a></div>";

                dt.Rows.Add(dr);
            }
            otherTag.RepeatColumns = 4;
            otherTag.RepeatDirection = RepeatDirection.Vertical;
            otherTag.DataSource = dt;
            otherTag.DataBind();
        }
        protected string h2Title = "相册";
        protected string HeadImage = "";

        /// <summary>
        /// Holds the total from the paged query in setPhotos, or the first non-empty list count in
        /// the r branch.
        /// </summary>
        protected int QuangCount = 0;
        /// <summary>
        /// The user whose page is shown: either the r user or the signed-in user.
        /// </summary>
        protected UserInfo CU = new UserInfo();
        protected string r = "";
        protected string spaceTitle = "我的空间";
        protected string visiteUserID = "";
        protected HtmlGenericControl otherh;
        protected DataList otherTag;
        protected string Photos = "";
        protected HtmlGenericControl wrap;
        protected HtmlGenericControl wrap_a;
        protected DataList FriendLasso;
        protected HtmlGenericControl wrap_b;
        protected HtmlGenericControl myh;
        protected DataList selfTag;
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl DivPage;

        /// <summary>
        /// A non-numeric r makes Convert.ToInt32 throw, and Page_Load does not catch it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.r = base.Request.QueryString["r"];
            this.a = base.Request.QueryString["a"];
            if (!string.IsNullOrEmpty(this.r))
            {
                this.visiteUserID = this.r;
                
               
               
                this.CU = this.getUserInfo(Convert.ToInt32(this.r));
                this.HeadImage = base.GetHeadImage(Convert.ToInt32(this.r));
                this.Title = this.CU.Username + "最新被圈照片";
                this.h2Title = this.CU.Username + "最新被圈照片";
                // The back-link title is changed only when the viewer is looking at someone else's
                // page.
                if (Convert.ToInt32(this.r) != base.UserID)
                {
                    this.spaceTitle = "返回" + this.CU.Username + "的空间";
                }
                // Only one wrapper is shown. wrap_b holds the two per-user grids, and wrap_a holds
                // the friends list.
                wrap_a.Visible = false;
                wrap_b.Visible = true;
                Enum_Privacy_Type = EnumPrivacyType.userName;
                VisitedUserID = Convert.ToInt32(r);
                this.bindDataMytag();
                this.bindDataOtherTag();
            }
            else
            {
                // Without r, the signed-in user's id is used, and only the friends grid is built.
                this.visiteUserID = base.UserID.ToString();
                this.Title = "最新被圈好友";
                this.CU = this.getUserInfo(base.UserID);
                this.HeadImage = base.GetHeadImage(base.UserID);
                this.setPhotos();
                wrap_a.Visible = true;
                wrap_b.Visible = false;
            }
        }

        /// <summary>
        /// Fetches one page of 21 rows from FriendLasso_List for the signed-in user. All is
        /// compared with the page size below, and Num is passed to the pager as the page count.
        /// </summary>
        protected void setPhotos()
        {
            int All;
            int Num;
            int Page = 1;
            // Page defaults to 1 when absent. A non-numeric value throws.
            if (Request.QueryString["Page"] != null)
                Page = Convert.ToInt32(Request.QueryString["Page"]);
            DataTable dt = SollaDor.Home.UtilPage.GetPage("FriendLasso_List", Page, 21, out All, out Num, new SollaDor.Model.SqlConditionInfo("@UserID", base.UserID, System.TypeCode.Int32));
         
            this.QuangCount = All;
            string rURL = "quan.aspx";
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("d1", typeof(string));

            SollaDor.Home.Album album = new SollaDor.Home.Album();
            SollaDor.Home.User us = new SollaDor.Home.User();

            // For each row, it loads the friend's user record, the friend's province entry through
            // Dict and the photo, then writes one HTML block into dt1.
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                UserInfo ui = us.GetUserInfo((int)dt.Rows[j]["FriendID"]);
                SollaDor.Home.Dict area = new SollaDor.Home.Dict();
                DictAreaInfo dai = area.Info(ui.Province);
               
                StringBuilder str = new StringBuilder();

                PhotoInfo pinfo = this.getPhotoInfo((int)dt.Rows[j]["PhotoID"]);
               

                DataRow da1 = dt1.NewRow();
                string smallpic = base.GetSmallPic(pinfo.FilePath, 1);
                // For PhotoType 0, the uploader's head image at size 1 replaces the small picture.
                if (pinfo.PhotoType == 0)
                {
                    smallpic = GetHeadImage(pinfo.UploadUser, 1);
                }

                str.Append("                        <div class=\"photo-album nl\">\n");
                str.Append("                                    <div class=\"image nl\">\n");
                // Usernames pass through Server.HtmlEncode in text and alt attributes, and through
                // Input.URLEncode in the query string.
                str.Append("                                         <a href=\"photoview.aspx?r[0]=" + dt.Rows[j]["PhotoID"] + "\"><img src=\"" + smallpic + "\" alt=\"" + Server.HtmlEncode(ui.Username) + "\" /></a>\n");
                str.Append("                                    </div>\n");
                str.Append("                                     <div class=\"nr paddings10 w120\">\n");
                str.Append("                                        <div class=\"pstr\"><a href=\"../../user/" + Public.URLWrite("", "r", ui.UserID.ToString()) + "\" class=\"bold\">" + Server.HtmlEncode(ui.Username) + "</a> (" + dai.Name + ")</div>\n");
                str.Append("                                        <div class=\"pstr\"><a href=\"quan.aspx?r=" + ui.UserID + "&uName=" + Input.URLEncode(ui.Username) + "\">" + Server.HtmlEncode(ui.Username) + "被圈的照片</a></div>\n");
                // The age is shown in days, computed by Public.getDaySpan from the row's PostTime.
                str.Append("                                        <div class=\"time1\">被圈于" + Public.getDaySpan(Convert.ToDateTime(dt.Rows[j]["PostTime"])) + " 天前</div>\n");
                str.Append("                                     </div>\n");
                str.Append("                        </div>\n");
                
                da1["d1"] = str.ToString();
                dt1.Rows.Add(da1);
            }

            this.FriendLasso.Visible = true;

            this.FriendLasso.DataSource = dt1;
            this.FriendLasso.RepeatColumns = 3;
            this.FriendLasso.RepeatDirection = RepeatDirection.Vertical;
            this.FriendLasso.DataBind();
            rURL = rURL + "?a=all";
            // The pager appears only when more than one page exists. For example, All = 22 at 21
            // per page gives a pager, while All = 21 hides DivPage.
            if (All > 21)
            {
                this.DivPage.InnerHtml = PageNavigator.Pagination(Page, Num, rURL);
            }
            else
            {
                this.DivPage.Visible = false;
            }
        }

        /// <summary>
        /// Creates a new Photo object for each call, so each grid row costs its own lookup.
        /// </summary>
        private PhotoInfo getPhotoInfo(int photoid)
        {
            SollaDor.Home.Photo bln = new SollaDor.Home.Photo();
            return bln.Info(photoid);
        }

        private UserInfo getUserInfo(int userid)
        {
            SollaDor.Home.User bln = new SollaDor.Home.User();
            return bln.GetUserInfo(userid);
        }
        private DictAreaInfo getArea(int dict)
        {
            return new SollaDor.Home.Dict().Info(dict);
        }
    }
}
