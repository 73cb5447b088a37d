/*
 * Shows one album's photos twenty per page as editable rows, and applies the edits on postback. On
 * a postback, Page_Load runs SaveEdit first. It then loads the album named by r, where 0 stands
 * for the portrait album built in memory for the current user, checks ownership, and calls
 * formContent. formContent pages through the photos with a stored query and renders each one as a
 * list item in a one-column table for the Repeater. It also collects the photo IDs in PhotoIDS.
 * SaveEdit reads the posted ID list back and, for each photo, checks the uploader, then either
 * deletes the photo or saves its caption and any cover or portrait choice.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.UI.Control;
using SollaDor.UI.Page;

namespace SollaDor.Web.user.Album
{
    /// <summary>
    /// user.Album.PhotoEdit 的摘要说明
    /// </summary>
    public class PhotoEdit : UserPage
    {
        #region 构造函数
        public PhotoEdit()
        {
        }
        #endregion

        #region 变量
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl isSuc;
        protected HtmlForm form1;
        protected HtmlGenericControl wrap;
        protected Repeater formrpt;
        protected HtmlGenericControl DivPage;
        /// <summary>
        /// Album key taken from the query string. It has to be numeric, and 0 means the portrait
        /// album.
        /// </summary>
        protected string R = string.Empty;
        protected string errmsg = string.Empty;
        public string FormContent = string.Empty;
        protected int PhotoCount = 0;
        protected AlbumInfo AbInf = new AlbumInfo();
        /// <summary>
        /// Comma-separated IDs of the photos on the current page, filled by formContent.
        /// </summary>
        protected string PhotoIDS = string.Empty;

        #endregion

        #region Load
        protected void Page_Load(object sender, EventArgs e)
        {
            GetIsNotEmail();
            // SaveEdit runs before R is read and before the album ownership check below. It does
            // its own uploader check for each photo instead.
            if (Page.IsPostBack)
            {
                //修改图片
                this.SaveEdit();
            }
            string s = Request.QueryString["s"];
            if (s == "1")
            {
                isSuc.Visible = true;
            }
            else
            {
                isSuc.Visible = false;
            }

            if (!string.IsNullOrEmpty(Request.QueryString["r"]))
            {
                R = Request.QueryString["r"];
            }
            SollaDor.Home.Album Abs = new SollaDor.Home.Album();			//添加一个相册实例
            // Album 0 has no stored record, so its info is built here with the current user as
            // owner. This makes the ownership check below pass for that user.
            if (Convert.ToInt32(R) == 0)
            {
                AbInf.Title = "头像相册";
                AbInf.AlbumID = 0;
                AbInf.Description = "";
                AbInf.UserID = UserID;			//设置成当前UserID
            }
            else
            {
                AbInf = Abs.Info(Convert.ToInt32(R));
            }
            if (UserID != AbInf.UserID && !IsAdmin())
            {
                PageError("不是你的相册，您没有权限修改", RawUrl);
            }
            formContent();
        }
        #endregion

        #region 修改相片
        protected void formContent()
        {
            int totalCount, pageCount;
            int page = 1;
            string PName = "Album_View";
            // The portrait album uses a different stored query name. Both queries get the same
            // @UserID and @AlbumID parameters.
            if (Convert.ToInt32(R) == 0)
            {
                PName = "Album_Head_View";
            }
            // The page number defaults to 1 when the Page parameter is absent.
            if (Request.QueryString["Page"] != null) page = Convert.ToInt32(Request.QueryString["Page"]);

            // Fetches one page of 20 rows and reports the total row count and the page count
            // through the out parameters.
            DataTable DT = UtilPage.GetPage(PName, page, 20, out totalCount, out pageCount,
                                    new SqlConditionInfo("@UserID", UserID, TypeCode.Int32),
                                    new SqlConditionInfo("@AlbumID", Convert.ToInt32(R), TypeCode.Int32)
                                    );
            //分页连接
            string url = "photoedit.aspx";
            //创建图片修改表
            DataTable dtNew = new DataTable();
            dtNew.Columns.Add("d1", typeof(string));

            PhotoCount = totalCount;


            //修改图片:
            for (int c = 0; c < DT.Rows.Count; c++)
            {
                PhotoIDS = PhotoIDS + DT.Rows[c]["PhotoID"] + ",";

                DataRow newrow = dtNew.NewRow();
                StringBuilder stb = new StringBuilder();

                string coverchecked = "";

                // Marks the cover radio as checked for the row whose IsCover flag is set.
                if (Convert.ToBoolean(DT.Rows[c]["IsCover"]))
                {
                    coverchecked = "checked";
                }

                //用户头像
                string user_PortraitChecked = "";
                // The portrait radio is checked when the row's FilePath exactly equals the user's
                // current portrait path.
                if (UserPortrait == DT.Rows[c]["FilePath"].ToString())
                {
                    user_PortraitChecked = "checked";
                }

                stb.Append(" <li class=\"nl border-eee margins5 paddings10\">\n");
                stb.Append("     <div class=\"nl w150\">\n");
                // PhotoType 1 rows get a regular thumbnail and the coverid radio. Other types get
                // a head thumbnail and the headid radio. Radio values are photo IDs, which
                // SaveEdit compares against each posted ID.
                if (Convert.ToInt32(DT.Rows[c]["PhotoType"]) == 1)
                {
                    stb.Append("         <div class=\"cpstr\"><img src=\"" + GetSmallPic(DT.Rows[c]["FilePath"].ToString(), 2) + "\" /></div>\n");
                }
                else
                {
                    stb.Append("         <div class=\"cpstr\"><img src=\"" + Public.GetSmallHeadPic(DT.Rows[c]["FilePath"], 2) + "\" /></div>\n");
                }
                if (Convert.ToInt32(DT.Rows[c]["PhotoType"]) == 1)
                {
                    stb.Append("         <div class=\"pstr\"><label for=\"p-cov-" + c + "\"><input type=\"radio\" name=\"coverid\" value=\"" + DT.Rows[c]["PhotoID"] + "\" id=\"p-cov-" + c + "\" " + coverchecked + "/> 设置为封面</label></div>\n");
                }
                else
                {
                    stb.Append("         <div class=\"pstr\"><label for=\"p-head-" + c + "\"><input type=\"radio\" name=\"headid\" value=\"" + DT.Rows[c]["PhotoID"] + "\" id=\"p-head-" + c + "\" " + user_PortraitChecked + " " + user_PortraitChecked + "/> 设为默认头像</label></div>\n");
                }

                //封面不能删除
                if (Convert.ToInt32(DT.Rows[c]["PhotoType"]) == 0 && c > 0)
                {
                    // Delete boxes are emitted only for PhotoType 0 rows, and never for the first
                    // row on a page (c > 0). SaveEdit checks the name delete[ID], whose value is
                    // the ID.
                    stb.Append("         <div class=\"pstr\"><label for=\"p-del-" + c + "\"><input type=\"checkbox\" value=\"" + DT.Rows[c]["PhotoID"] + "\" name=\"delete[" + DT.Rows[c]["PhotoID"] + "]\" id=\"p-del-" + c + "\" /> 删除</label></div>\n");
                }

                stb.Append("     </div>");
                stb.Append("     <div class=\"nr w530\">\n");
                stb.Append("         <div class=\"cpstr\">描述：</div>\n");
                // Named caption[ID] so that SaveEdit can find each photo's text by its ID. The
                // stored description is HTML-encoded before it is placed inside the textarea.
                stb.Append("         <div class=\"cpstr\"><textarea name=\"caption[" + DT.Rows[c]["PhotoID"] + "]\" maxlength=\"300\" class=\"f-text s70 height120\">" + Server.HtmlEncode(Convert.ToString(DT.Rows[c]["Description"])) + "</textarea></div>\n");
                stb.Append("     </div>\n");
                stb.Append("     <div class=\"line1\"></div>\n");
                stb.Append(" </li>\n");

                newrow["d1"] = stb.ToString();
                dtNew.Rows.Add(newrow);
            }

            if (PhotoIDS != "")
            {
                // Drops the trailing comma: rows 5, 8 and 9 give "5,8,9," and then "5,8,9", the
                // shape SaveEdit splits.
                PhotoIDS = PhotoIDS.Substring(0, PhotoIDS.Length - 1);
            }
            //结果转到Repeater中
            formrpt.DataSource = dtNew;
            formrpt.DataBind();
            url = url + "?r=" + R;
            // The pager appears only when there are more than 20 photos. With exactly 20,
            // everything fits on one page and the pager is hidden.
            if (totalCount > 20)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(page, pageCount, url);
            }
            else
            {
                DivPage.Visible = false;
            }
            dtNew.Dispose();
            DT.Dispose();
        }
        #endregion

        #region 保存修改
        protected void SaveEdit()
        {
            Photo Pot = new Photo();
            //获取要操作的图片ID
            string formcoverid = Request.Form["coverid"];
            string formheadid = Request.Form["headid"];
            string formphotoids = Request.Form["formphotoids"];
            // Every entry must parse as an integer, since each one is passed to Convert.ToInt32.
            string[] arrPhotoIDS = formphotoids.Split(',');
            int AbumID = 0;

            for (int c = 0; c < arrPhotoIDS.Length; c++)
            {
                PhotoInfo picInfo = Pot.Info(Convert.ToInt32(arrPhotoIDS[c]));
                if (picInfo.UploadUser != UserID && !IsAdmin())
                {
                    PageError("不是你的相册，你没有权限修改", RawUrl);
                }
                //如果设置为删除
                string delResult = Request.Form["delete[" + arrPhotoIDS[c] + "]"];
                // A checked delete box posts its photo ID as its value, so equality means delete.
                // A deleted photo gets no caption, cover or portrait update.
                if (delResult == arrPhotoIDS[c])
                {
                    //删除图片
                    Pot.Del(Convert.ToInt32(arrPhotoIDS[c]));
                }
                else
                {
                    AbumID = picInfo.AlbumID;
                    //修改图片信息
                    picInfo.Description = Request.Form["caption[" + arrPhotoIDS[c] + "]"];
                    // The caption is written for every photo that is not deleted, whether or not
                    // it changed.
                    Pot.Edit(picInfo);
                    if (formcoverid == arrPhotoIDS[c])
                    {
                        //封面
                        Pot.SetCover(Convert.ToInt32(arrPhotoIDS[c]), UserID, false);
                    }
                    // The portrait choice goes through SetCover with true. In the same step, the
                    // cookie's headpic value is updated to the new file path.
                    if (formheadid == arrPhotoIDS[c])
                    {
                        //设为默认头像
                        Pot.SetCover(Convert.ToInt32(arrPhotoIDS[c]), UserID, true);
                        //刷新缓存
                        SNSToKenCookie["headpic"] = picInfo.FilePath;
                    }
                }
            }
            // Runs after all photos are processed. The success target is the user's album home,
            // not this page.
            PageRight("图片操作成功。", rooDir + "/home/album/?r=" + GetUserID());
        }
        #endregion
    }
}
