/*
 * Lists shares and, on request, deletes one. A request with a non-empty "action" query value
 * deletes the share given by "Id" for the current user. Any other request chooses a tab from the
 * "r" query value: none shows the user's own shares, an integer shows one user's shares (or
 * friends' shares for "0"), and any other text shows everyone's. Page_Load sets the tab markers
 * and name prefix, then BindData picks a paged query by the same "r" rule and binds 20 rows per
 * page. The remaining helpers take row values as objects and return text or HTML fragments for
 * each share.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.UI;

namespace SollaDor.Web.user.share
{
    public partial class index : SollaDor.UI.Page.BasePage
    {
        /// <summary>
        /// True only when the request has no "r" value, that is, on the user's own share list.
        /// </summary>
        public bool isMy = false;
        /// <summary>
        /// When a single user's list is shown, this holds that user's name followed by "的", so a
        /// user named "abc" gives "abc的"; otherwise it is empty.
        /// </summary>
        public string sUserName = string.Empty;
        /// <summary>
        /// Exactly one of the three CurrentCSS fields gets ` class="current"` on a list request:
        /// CurrentCSS for an integer "r", CurrentCSS1 for no "r", and CurrentCSS2 for any
        /// non-integer "r".
        /// </summary>
        protected string CurrentCSS = string.Empty;
        protected string CurrentCSS1 = string.Empty;
        protected string CurrentCSS2 = string.Empty;
        /// <summary>
        /// Empty for signed-in users; for user id 0 it holds an onclick attribute that calls
        /// unlogin() and cancels the click.
        /// </summary>
        protected string checkstr = string.Empty;
        protected int myid;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (GetUserID() == 0)
            {
                checkstr = " onclick=\"javascript:{unlogin();return false}\"";
            }
            string type = Request.QueryString["action"];
            // The value of "action" is never inspected; any non-empty value takes the delete
            // branch.
            if (type != string.Empty && type != null)
            {
                // Convert.ToInt32 turns a missing "Id" into 0 and throws FormatException on
                // non-numeric text.
                int sid = Convert.ToInt32(Request.QueryString["Id"]);
                int uid = GetUserID();
                Share sh = new Share();
                // Del receives the current user id along with the share id; only a positive return
                // writes the reply and ends the response. On zero the method simply returns, with
                // no data binding.
                if (sh.Del(sid, uid) > 0)
                {
                    Response.Write("成功！");
                    // Response.End stops the rest of the page lifecycle, so the reply is just the
                    // success text.
                    Response.End();
                }
            }
            else
            {
                //页面读取数据
                string r = Request.QueryString["r"];
                // With no "r", the own-shares tab is used.
                if (!string.IsNullOrEmpty(r))
                {
                    if (Input.IsInteger(r))
                    {
                        // The privacy check runs before any data is loaded. On failure PageError
                        // gets the message and a history.back() link.
                        if (!PrivacyAvailable(EnumPrivacyType.Share, GetUserID(),Convert.ToInt32(r)))    //验证用户是否可访问
                        {
                            PageError("用户的隐私设置，你无法查看", "javascript:history.back();");
                        }
                        
                        CurrentCSS = " class=\"current\"";
                        CurrentCSS1 = "";
                        CurrentCSS2 = "";
                        // "0" selects the friends' list, which is built from the current user, so
                        // no name prefix is shown.
                        isMy = false; if (r != "0")
                        {
                            User us = new User();
                            UserInfo ui = new UserInfo();
                            ui = us.GetUserInfo(Convert.ToInt32(r));
                            sUserName = ui.Username + "的";
                        }
                        else
                        {
                            sUserName = string.Empty;
                        }
                    }
                    else
                    {
                        // Non-integer "r", for example "all", marks the third tab.
                        CurrentCSS = "";
                        CurrentCSS1 = "";
                        CurrentCSS2 = " class=\"current\"";
                        isMy = false;
                        sUserName = string.Empty;
                    }
                }
                else
                {
                    isMy = true;
                    CurrentCSS = "";
                    CurrentCSS2 = "";
                    CurrentCSS1 = " class=\"current\"";
                    sUserName = string.Empty;
                }
                BindData();
                this.DataBind();
            }
        }

        protected void BindData()
        {
            int recordCount, pageCount;
            int pageIndex = 1;
            // A missing or non-integer "Page" leaves pageIndex at 1.
            if (Input.IsInteger(Request.QueryString["Page"]))
            {
                pageIndex = Convert.ToInt32(Request.QueryString["Page"]);
            }
            DataTable Dt = new DataTable();
            SqlConditionInfo[] sqlWhere = null;
            string r = Request.QueryString["r"];
            // Query choice: "all" → User_share_index_all, "0" → User_share_index_Friend, another
            // integer → User_share_index_UserID with that id, anything else → User_share_index_my.
            // Every query except the single-user one gets the current user's id.
            if (r == "all")
            {
                ptitle.InnerText = "所有人的分享";
                sqlWhere = new SqlConditionInfo[] { new SqlConditionInfo("@UserID", GetUserID(), TypeCode.Int32) };
                // GetPage returns one page of 20 rows and fills recordCount and pageCount through
                // out parameters.
                Dt = UtilPage.GetPage("User_share_index_all", pageIndex, 20, out recordCount, out pageCount, sqlWhere);
            }
            else
            {
                if (Input.IsInteger(r))
                {
                    ptitle.InnerText = "朋友的分享";
                    if (r == "0")
                    {
                        sqlWhere = new SqlConditionInfo[] { new SqlConditionInfo("@UserID", GetUserID(), TypeCode.Int32) };
                        Dt = UtilPage.GetPage("User_share_index_Friend", pageIndex, 20, out recordCount, out pageCount, sqlWhere);
                    }
                    else
                    {
                        sqlWhere = new SqlConditionInfo[] { new SqlConditionInfo("@UserID", Convert.ToInt32(r), TypeCode.Int32) };
                        Dt = UtilPage.GetPage("User_share_index_UserID", pageIndex, 20, out recordCount, out pageCount, sqlWhere);
                    }
                }
                else
                {
                    ptitle.InnerText = "我的分享";
                    sqlWhere = new SqlConditionInfo[] { new SqlConditionInfo("@UserID", GetUserID(), TypeCode.Int32) };
                    Dt = UtilPage.GetPage("User_share_index_my", pageIndex, 20, out recordCount, out pageCount, sqlWhere);
                }
            }

            RptData.DataSource = Dt;
            RptData.DataBind();
            LtrCount.Text = recordCount.ToString();
            // The pager is built only when there is more than one page of 20, for example for 21
            // records but not for 20. Its links keep the current "r" value.
            if (recordCount > 20)
            {
                DivPage.InnerHtml = UI.Control.PageNavigator.Pagination(pageIndex, pageCount, "index.aspx?r=" + Request.QueryString["r"]);
            }
        }
        protected string GetURL(object ID, object ShareID, object UserID, object ShareType)
        {
            // Returns an empty string whatever the arguments.
            return string.Empty;
        }

        protected string GetLinkCaseID(object ID, object caseID, object type)
        {
            // For type "1" the share's own ID is used, for every other type the caseID; with ID 5,
            // caseID 9 and type 1 the result is "5".
            if (type.ToString() == "1")
                return ID.ToString();
            else
                return caseID.ToString();
        }
        //取得分享描述
        protected string GetShareDesc(object shareid, object sharetype, object sharedesc, object shareurl, object caseid)
        {
            // This Share instance is used only by the type "3" branch.
            Share share = new Share();            
            string returnstr = sharedesc.ToString();
            switch (sharetype.ToString())
            {
                case "1":
                    // Web shares put the URL on a grey line above the description.
                    returnstr = "<span style=\"color:#999999;font-size:11.5px;\">" + shareurl + "</span><br />" + sharedesc.ToString();
                    break;
                case "2":
                    returnstr = sharedesc.ToString();
                    break;
                case "3":
                    // Album shares put the photo count first: a count of 12 gives "12张照片<br />"
                    // followed by the description. int.Parse throws if caseid is not numeric.
                    returnstr = share.AlbumCount(int.Parse(caseid.ToString())) + "张照片<br />" + sharedesc.ToString();
                    break;
                case "4":
                    returnstr = sharedesc.ToString();
                    // Blog shares add a "阅读全文" link to links.aspx. For type 4 GetLinkCaseID
                    // returns caseid, so the id is the blog's case id.
                    returnstr = returnstr + "<br /><a href=\"links.aspx?type=" + sharetype.ToString() + "&id=" + GetLinkCaseID(shareid,caseid,sharetype) + "\">阅读全文</a>";
                    break;
                case "5":
                    returnstr = sharedesc.ToString();   
                    break;
                case "6":
                    returnstr = sharedesc.ToString();   
                    break;
                case "7":                    
                    returnstr = sharedesc.ToString();   
                    break;
                case "8":
                    returnstr = sharedesc.ToString();
                    break;
                // All other types show the description unchanged.
                default:
                    returnstr = sharedesc.ToString();
                    break;
            }
            return returnstr;
        }
               
        //取得分享图像样式
        protected string GetSharePicStyle(object shareid, object sharetype, object userid, object caseid)
        {
            string strResult = string.Empty;
            
            Share share = new Share();
            // Only types 2, 3, 5 and 6 produce a picture block; every other type returns an empty
            // string.
            switch (sharetype.ToString())
            {
                case "3":
                    SollaDor.Home.Album album = new SollaDor.Home.Album();
                    // The album cover path goes through GetSmallPic. An empty result falls back to
                    // the skin's 000.jpg image.
                    string picimgs = base.GetSmallPic(album.CoverPath(Convert.ToInt32(caseid.ToString())),1);
                    if (!string.IsNullOrEmpty(picimgs))
                    {
                        strResult = "<div class=\"nl image\" style=\"margin-right:10px;\"><a title=\"相册\" href=\"links.aspx?Id=" + caseid.ToString() + "&type=" + sharetype.ToString() + "&userid=" + userid.ToString() + "\"><img src=\"" + picimgs + "\" style=\"width:100px;\"  align=\"left\"/></a></div>";
                    }
                    else
                    {
                        strResult = "<div class=\"nl image\" style=\"margin-right:10px;\"><a title=\"相册\" href=\"links.aspx?Id=" + caseid.ToString() + "&type=" + sharetype.ToString() + "&userid=" + userid.ToString() + "\"><img src=\"" + rooDir + "/template/" + UiConfig.SkinStyle + "/images/000.jpg\"  align=\"left\" /></a></div>";
                    }
                    break;
                case "2":
                    // The photo URL is looked up by case id and passed through GetSmallPic before
                    // use.
                    string imgURL = share.PhotoURL(Convert.ToInt32(caseid.ToString()));
                    strResult = "<div class=\"nl image\" style=\"margin-right:10px;\"><a title=\"照片\" href=\"links.aspx?Id=" + caseid.ToString() + "&type=" + sharetype.ToString() + "&userid=" + userid.ToString() + "\"><img src=\"" + base.GetSmallPic(imgURL,1) + "\" style=\"width:100px;\"  align=\"left\"/></a></div>";
                    break;
                case "5":
                    // Videos show a fixed icon, and the link only does javascript:void(0).
                    strResult = "<div class=\"nl image\" style=\"margin-right:10px;\"><a title=\"视频\" href=\"javascript:void(0);\" class=\"share-content-vthumb\"><img src=\"" + rooDir + "/template/images/vd.gif\"  align=\"absmiddle\" /></a></div>";
                    break;
                case "6":
                    // For friend shares the case id is treated as a user id. It links to that
                    // user's profile and uses their head image at size 2.
                    strResult = "<div class=\"nl\" style=\"margin-right:10px;\"><a href=\"../../user/?r="+caseid.ToString() +"\"><img src=\"" + base.GetHeadImage(Convert.ToInt32(caseid.ToString()), 2) + "\" style=\"width:100px;\" align=\"absmiddle\" /></a></div>";
                    break;
                default:
                    break;
            }
            
            return strResult;

        }

        //取得用户名
        protected string GetUserName(object userid)
        {
            User us = new User();
            UserInfo ui = new UserInfo();
            // Each call does its own user lookup, so a page makes one lookup per row that uses it.
            ui = us.GetUserInfo(Convert.ToInt32(userid));
            string getusername = ui.Username;
            return getusername;
        }

        //取得用户头像
        protected string GetUserHeadPic(object userid)
        {
            // Returns a 48×48 head image tag for the given user.
            return "<img src=\"" + base.GetHeadImage(Convert.ToInt32(userid.ToString())) + "\" style=\"width:48px;height:48px;\" /></a>";
        }


        //取得分享的发布时间
        protected string GetSharePostTime(object PostTime)
        {
            // Values that are not dates give an empty string; dates are parsed and passed to
            // Public.getTimeSpan.
            if (Input.IsDate(PostTime.ToString()))
            {
                return Public.getTimeSpan(DateTime.Parse(PostTime.ToString()));
            }
            else
            {
                return string.Empty;
            }
        }

        //获取共享类型显示
        protected string GetUserShareSingleType(object sharetype)
        {
            string strresult = string.Empty;
            // Codes 1 to 7 have labels; 8 and any other value show "其他".
            switch (sharetype.ToString())
            {
                case "1":
                    strresult = "网页";
                    break;
                case "2":
                    strresult = "照片";
                    break;
                case "3":
                    strresult = "相册";
                    break;
                case "4":
                    strresult = "日志";
                    break;
                case "5":
                    strresult = "视频";
                    break;
                case "6":
                    strresult = "朋友";
                    break;
                case "7":
                    strresult = "新闻";
                    break;
                default:
                    strresult = "其他";
                    break;
            }
            return strresult;
        }

        //共享评论回复统计数量
        protected string GetShareCommentCount(object userid, object shareid)
        {
            // Returned unchanged when the share has no comments.
            string shareComment = "没有评论";

            Share share = new Share();

            int shareCommentCount = share.CommentsCount(int.Parse(shareid.ToString()));

            if (shareCommentCount > 0)
            {
                // With comments, the count becomes a link that calls showCommentContent with the
                // share id, for example "共3个评论".
                shareComment = "<a href=\"javascript:void(0);\" onclick=\"showCommentContent('" + shareid.ToString()
                + "');\">共" + shareCommentCount + "个评论</a>";
            }

            return shareComment;
        }

        //取得操作类型
        protected string GetOperType(object id, object userid)
        {
            Share share = new Share();
            ShareInfo shareinfo = new ShareInfo();

            // The share record is loaded on every call, though only the non-owner branch reads it.
            shareinfo = share.Info(Convert.ToInt32(id.ToString()));

            // Ids are compared as strings. Viewers who do not own the share get a "分享" link, and
            // the owner gets a "删除" link.
            if (GetUserID().ToString() != userid.ToString())
            {
                // ShowShareDiv gets the type, link id, title, URL, description and owner id as
                // quoted strings built from the loaded record.
                return "<span  class=\"share\"><a href=\"javascript:;\" onclick=\"javascript:ShowShareDiv('" + (int)shareinfo.ShareType
               + "','" + GetLinkCaseID(shareinfo.ID, shareinfo.CaseID, (int)shareinfo.ShareType) + "','" + shareinfo.Title + "','"
               + shareinfo.Url + "','" + shareinfo.Description + "','" + shareinfo.UserID + "');\" >分享</a></span>";
            }
            else
            {
                // The delete link first asks Confirm and only then calls DelShareID with the share
                // id and owner id.
                return "<span  class=\"delete\"><a href=\"javascript:;\" onclick=\"Confirm(this,'确定删除共享吗？','删除',function(){DelShareID('" + id.ToString() + "','" + userid.ToString() + "')});\" >删除</a></span>";
            }
        }

    }
}
