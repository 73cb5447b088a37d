/*
 * Renders the site's login front page from the template ~/template/site/default.html, after first
 * deciding whether to redirect instead. Page_Load turns an r query code into an error box held in
 * MSG. Without r, it checks the SNSUserPassPort cookie for a saved login and reads the
 * showIndexPage setting, and either can redirect away. loadPro then fills the province and city
 * fields, and GetReplaceContent swaps each template placeholder for HTML built by the list and
 * helper methods. The finished page is written straight to the response, and the response is then
 * ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.Common;
using SollaDor.UI.Page;
using SollaDor.Config;
using SollaDor.Home;
using SollaDor.Manage;
using SollaDor.Model;

namespace SollaDor.Web
{
    public class index : BasePage
    {
        protected string TishiStr = string.Empty;
        /// <summary>
        /// Holds option elements for top-level areas, appended by loadPro and inserted at
        /// {province}.
        /// </summary>
        protected string province = string.Empty;
        /// <summary>
        /// Holds a comma-joined list of JavaScript new Array(parentID, id, name) entries for child
        /// areas, filled by loadPro and inserted at {cityarray}.
        /// </summary>
        protected string cityarray = string.Empty;
        protected string Pr = null;
        /// <summary>
        /// Error box markup set in Page_Load when r is given; an empty value makes
        /// GetReplaceContent drop the message placeholder.
        /// </summary>
        protected string MSG = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            string r = Request.QueryString["r"];
            string urls = Request.QueryString["urls"];
            if (!string.IsNullOrEmpty(urls))
            {
                // A return link that points back at the home index sends the user to the site root
                // instead. It is matched both with a plain slash and with an encoded %2f, and
                // Response.Redirect ends the response here.
                if (urls.IndexOf("/home%2findex.aspx") > -1 || urls.IndexOf("/home/index.aspx") > -1)
                {
                    Response.Redirect("./");
                }
            }

            // Any r value switches to error display and skips both the cookie login check and the
            // default-page redirect.
            if (!string.IsNullOrEmpty(r))
            {
                string strmsg = string.Empty;
                switch (r)
                {
                    case "out":
                        strmsg = "你访问的页面需要登录后才能查看！";
                        break;
                    case "null":
                        strmsg = "请填写用户名和密码！";
                        break;
                    case "error":
                        strmsg = "用户名和密码错误！";
                        break;
                    case "lock":
                        strmsg = "对不起，您的帐号已经被系统锁定，如有疑问，请与管理员联系！";
                        break;
                    case "email":
                        strmsg = "帐号(" + HttpUtility.HtmlEncode(Request.QueryString["email"]) + ")未通过<a href=\"EmailActive.aspx\">电子邮件激活</a>";
                        break;
                    case "timeout":
                        strmsg = "登录已经过期！";
                        break;
                    case "open":
                        strmsg = "现在暂未开放用户注册功能！";
                        break;
                    // The login code gives an empty message text, but the box header and links are
                    // still shown.
                    case "login":
                        strmsg = "";
                        break;
                    default:
                        // Unknown codes are shown as their own text, HTML-encoded so that the
                        // query value appears as text rather than as markup.
                        strmsg = HttpUtility.HtmlEncode(r ?? "");
                        break;
                }
                // Wraps the message with a close link that clears the tishiErrSuDiv element, plus
                // a link back in history and a link to the site root.
                MSG = "<div class=\"font14 bold reshow nl\">发生了以下错误：</div><div class=\"nr\"><a href=\"javascript:void(0);\" onclick=\"cleardiv($('tishiErrSuDiv'));\"><img src=\"template/images/close_05.gif\" style=\"border:0px;\" /></a></div><div class=\"spline\"></div>"
                + strmsg
                + "<div style=\"text-align:right;\">" + "<a href=\"javascript:history.back();\">返回上一步</a> <a href=\"" + this.rooDir + "/\">返回登录</a>"
                + "</div>"
                + "<div class=\"spline\"></div>";
            }
            else
            {
                // Automatic login: the token is DES-decrypted with the configured user key and IV,
                // then split on the configured separator into user ID, password and client IP.
                HttpCookie userPass = this.Context.Request.Cookies["SNSUserPassPort"];
                if (userPass != null && !string.IsNullOrEmpty(userPass["token"]))
                {
                    string Key = userPass["token"];
                    string value = SollaDor.Common.DES.Decrypt(Key, SollaDor.Config.SecretConfig.UserKey, SollaDor.Config.SecretConfig.UserIV);
                    string[] arr = value.Split(SollaDor.Config.SecretConfig.UserSeparator);
                    // A token that does not split into exactly three parts is ignored, and the
                    // login page is shown.
                    if (arr.Length == 3)
                    {
                        UserID = int.Parse(arr[0]);
                        string vPassword = arr[1];
                        string vIP = arr[2];
                        // A token bound to a different client IP leaves Page_Load at once, so the
                        // template below is not written for this request.
                        if (vIP != SollaDor.Common.Public.GetClientIP())
                        {
                            return;
                        }
                        User user = new User();
                        EnumLoginState loginStatus = user.CheckLogin(UserID, vPassword);
                        // Only a successful CheckLogin sends the user to /home; any other state
                        // falls through to the login page.
                        if(loginStatus== EnumLoginState.验证成功) Response.Redirect(this.rooDir + "/home");
                    }

                }

                // The default.aspx redirect applies only when no return URL was given, so a
                // pending return target keeps the login page.
                if (string.IsNullOrEmpty(urls))
                {
                    string showIndexPage = SollaDor.Common.Public.GetXMLValue("showIndexPage");
                    if (showIndexPage == "1")
                    {//跳到默认页面
                        Response.Redirect(this.rooDir + "/default.aspx");
                    }
                }
            };

            // loadPro must run before GetReplaceContent, because it fills province and cityarray,
            // which two placeholders use.
            loadPro();
            string tempPath = "~/template/site/default.html";
            string sContent = Public.GetTempleContent(tempPath, false);
            sContent = GetReplaceContent(sContent);
            Response.Write(sContent);
            // Response.End stops the request after the template is written, so markup in the .aspx
            // itself is not rendered.
            Response.End();

        }
        /// <summary>
        /// Replaces each placeholder by plain string substitution, with Public.ReplacePublic
        /// running first for the site-wide tokens. A placeholder missing from the template is left
        /// alone by Replace.
        /// </summary>
        protected string GetReplaceContent(string sContent)
        {
            string returnString = string.Empty;
            sContent = Public.ReplacePublic(sContent);
            sContent = sContent.Replace("{GetHtmlHead}", GetHtmlHead());
            // Query values echoed into the page, {Email} and {URL}, are HTML-encoded; a missing
            // value removes the placeholder.
            sContent = sContent.Replace("{Email}", HttpUtility.HtmlEncode(Request.QueryString["Email"]));
            sContent = sContent.Replace("{loginCode}", LoginCode());
            sContent = sContent.Replace("{URL}", HttpUtility.HtmlEncode(Request.QueryString["urls"]));
            sContent = sContent.Replace("{MyAlbumList}", GetNewAlbum());
            sContent = sContent.Replace("{RecUser}", GetRecUser());
            sContent = sContent.Replace("{RecGroupList}", GetRecGroup());
            sContent = sContent.Replace("{province}", province);
            sContent = sContent.Replace("{cityarray}", cityarray);
            sContent = sContent.Replace("{BlogList}", GetRecBlog());
            sContent = sContent.Replace("{GetHtmlFoot}", GetHtmlFoot());
            sContent = sContent.Replace("{RegCount}", GetRegisterCount());
            // The message box is shown with display:block only when Page_Load set MSG; otherwise
            // the placeholder is removed.
            if (MSG != string.Empty)
            {
                sContent = sContent.Replace("{LtrMsgRContent}", "<div class=\"divstyleMSG\" id=\"tishiErrSuDiv\" style=\"display:block;\">" + MSG + "</div>");
            }
            else
            {
                sContent = sContent.Replace("{LtrMsgRContent}", "");
            }
            returnString = sContent;
            return returnString;
        }
        /// <summary>
        /// The ShowRegCount setting is read as flag|offset. With flag 1, the member count shown is
        /// the real count plus the offset: 250 users and "1|100" show 350. Otherwise a join
        /// invitation is returned.
        /// </summary>
        protected string GetRegisterCount()
        {
            string strTemp = string.Empty;
            JUser userbll = new JUser();
            int temp = userbll.GetUserCount();
            string str1 = "<div>欢迎您！<a href=\"" + rooDir + "/Register.aspx\">加入" + SollaDor.Config.UiConfig.SiteName + "</a>！建立您的人脉关系。</div>";
            string res = SollaDor.Common.Public.GetXMLValue("ShowRegCount");
            var strs = res.Split('|');
            if (strs[0] == "1")
            {
                string str2 = "欢迎您！共有 <span><a href=\"" + rooDir + "/home/search\">" + (temp + Convert.ToInt32(strs[1])) + "</a></span> 个会员加入了" + SollaDor.Config.UiConfig.SiteName + "!";
                str1 = str2;
            }
            return str1;
        }

        //登录验证码
        protected string LoginCode()
        {
            string sHtml = string.Empty;
            // Captcha markup is emitted only when the loginCode setting is 1.
            if (SollaDor.Common.Public.GetXMLValue("loginCode") == "1")
            {
                sHtml = sHtml + "<div>请输入下面4位随机字符:</div>";
                sHtml = sHtml
                + "<div><input type=\"text\" name=\"TxtLogCode\" id=\"TxtLogCode\" class=\"f-text s30\" maxlength=\"6\" />";
                // The script requests Image.aspx with a random k so the image is not cached.
                // Clicking the image appends another random number, which reloads it with a new
                // code.
                sHtml = sHtml
                    + "<script type=\"text/javascript\" language=\"JavaScript\">var numkey = Math.random();numkey = Math.round(numkey*10000);document.write(\"<img src='Image.aspx?k='+ numkey +'' width='70' onClick='this.src+=Math.random()' alt='图片看不清？点击重新得到验证码' style='cursor:pointer;' height='23' hspace='4' align='absmiddle' />\");</script></div>";
            }
            return sHtml;
        }

        //最新相册
        protected string GetNewAlbum()
        {
            string reString = string.Empty;
            int nZongHang, nZongYe;


            int pageIndex = 1;

            // Takes the first page of 6 albums from the Friend_Album_List_All_Index paging query;
            // GetPage requires the total row and page outputs.
            DataTable dt = UtilPage.GetPage("Friend_Album_List_All_Index", pageIndex, 6, out  nZongHang, out nZongYe, null);

            Album albumBll = new Album();
            User userBll = new User();
            int idtCount = dt.Rows.Count;
            for (int i = 0; i < idtCount; i++)
            {
                // Both the image and the caption link to the same AlbumView page, passing the
                // owner user ID as r[0] and the album ID as r[1].
                reString += "<li><a href=\"home/album/AlbumView.aspx?r[0]=" + dt.Rows[i]["UserID"] + "&r[1]=" + dt.Rows[i]["AlbumID"] + "\">\n";
                {
                    // The cover comes from Album.CoverPath for the album ID and is passed to
                    // GetSmallPic; AlbumID must be an int column for the cast to succeed.
                    reString += "<img alt=\"" + dt.Rows[i]["Title"] + ",有" + dt.Rows[i]["ImagesCount"] + "张照片\" src=\"" + GetSmallPic(albumBll.CoverPath((int)dt.Rows[i]["AlbumID"]), 1) + "\" align=\"absmiddle\" /></a>\n";
                }
                reString += "<span><a href=\"home/album/AlbumView.aspx?r[0]=" + dt.Rows[i]["UserID"] + "&r[1]=" + dt.Rows[i]["AlbumID"] + "\">"
                + SollaDor.Common.Input.GetSubString(dt.Rows[i]["Title"].ToString(), 14) + "</a></span>\n";
                reString += "</li>\n";
            }
            return reString;

        }

        //发出推荐列表
        protected string GetRecUser()
        {
            string reString = string.Empty;
            int nZongHang, nZongYe;


            int pageIndex = 1;

            // Up to 12 recommended users. Each is linked through Public.URLWrite with the user ID
            // as r and shown with GetHeadImage, with the name passed through GetSubString with 8.
            DataTable dt = UtilPage.GetPage("Friend_Index_Rec_aspx", pageIndex, 12, out  nZongHang, out nZongYe, null);

            Album albumBll = new Album();
            User userBll = new User();
            int idtCount = dt.Rows.Count;

            for (int i = 0; i < idtCount; i++)
            {
                reString += "<li><a href=\"user/" + SollaDor.Common.Public.URLWrite(string.Empty, "r", dt.Rows[i]["UserID"].ToString()) + "\">\n";

                reString += "<img alt=\"" + dt.Rows[i]["UserName"] + "\" src=\"" + GetHeadImage(Convert.ToInt32(dt.Rows[i]["UserID"].ToString()), 1) + "\"  align=\"absmiddle\" />\n";

                reString += "<span>" + SollaDor.Common.Input.GetSubString(dt.Rows[i]["UserName"].ToString(), 8) + "</span></a>\n";

                reString += "</li>\n";
            }
            return reString;
        }

        //发出推荐列表
        protected string GetRecBlog()
        {
            string reString = string.Empty;
            int nZongHang, nZongYe;


            int pageIndex = 1;

            // Up to 10 recommended blog posts, each linked as rooDir/blog/b{ID}.aspx; ID 42 gives
            // /blog/b42.aspx.
            DataTable dt = UtilPage.GetPage("BlogList_Index_Rec_aspx", pageIndex, 10, out  nZongHang, out nZongYe, null);

            Album albumBll = new Album();
            User userBll = new User();
            int idtCount = dt.Rows.Count;
            for (int i = 0; i < idtCount; i++)
            {
                reString += "<li><a href=\"" + rooDir + "/blog/b" + dt.Rows[i]["ID"].ToString() + ".aspx\">"
                + SollaDor.Common.Input.GetSubString(dt.Rows[i]["Title"].ToString(), 32) + "</a>\n";
                reString += "</li>\n";
            }
            return reString;
        }

        //热门主题
        protected string GetRecGroup()
        {
            string reString = string.Empty;
            int nZongHang, nZongYe;

            int pageIndex = 1;

            // Up to 3 recommended groups, and each one costs a further query for its discussions.
            DataTable dt = UtilPage.GetPage("Group_Index_Rec_aspx", pageIndex, 3, out  nZongHang, out nZongYe, null);

            int idtCount = dt.Rows.Count;
            for (int i = 0; i < idtCount; i++)
            {
                reString += "<li><div class=\"nl\"><a href=\"home/group/group.aspx?GroupID=" + dt.Rows[i]["GroupID"].ToString() + "\"  target=\"_blank\">\n";
                {
                    reString += "<img alt=\"" + dt.Rows[i]["GroupName"] + "\" src=\"" + GetGroupHead(dt.Rows[i]["Portrait"].ToString()) + "\"  align=\"absmiddle\" /></a></div>\n";
                }
                reString += "<div class=\"nl padding10\"><div class=\"bold\"><a target=\"_blank\" href=\"home/group/group.aspx?GroupID=" + dt.Rows[i]["GroupID"].ToString()
                + "\">" + dt.Rows[i]["GroupName"].ToString() + "</a></div>\n";

                reString += "<div class=\"gmg\">\n";
                //主题的讨论
                UserGroup ug = new UserGroup();
                // Asks for at most 3 discussions of this group; topics are HTML-encoded before
                // output.
                var dtdis = ug.GetUserGroupDis(Convert.ToInt32(dt.Rows[i]["GroupID"].ToString()), 3);
                if (dtdis != null && dtdis.Rows.Count > 0)
                {
                    for (int j = 0; j < dtdis.Rows.Count; j++)
                    {
                        reString += "<div>· <a href=\"home/group/topic.aspx?disID=" + dtdis.Rows[j]["ID"].ToString() + "\" target=\"_blank\">"
                        + HttpUtility.HtmlEncode(dtdis.Rows[j]["Topic"].ToString()) + "</a></div>\n";
                    }
                }
                else
                {
                    // A group without discussions shows its bulletin text in their place.
                    reString += dt.Rows[i]["Bulletin"].ToString() + "\n";
                }

                reString += "</div></div></li>\n";
                dtdis.Clear();
                dtdis.Dispose();
            }

            return reString;
        }

        /// <summary>
        /// Walks every area from Dict.GetArea once. ParentID 0 marks a province, and any other row
        /// is a city tied to its parent: ID 12 under 1, named X, adds new Array('1','12','X'). The
        /// comma goes before every entry but the first, so cityarray forms a JavaScript list body.
        /// </summary>
        protected void loadPro()
        {
            Dict dic = new Dict();
            IList<DictAreaInfo> listProvince = dic.GetArea();
            foreach (DictAreaInfo Pro in listProvince)
            {
                //如果是父ID等于0则绑定省市
                if (Pro.ParentID.Equals(0))
                {
                    province += "<option value=\"" + Pro.ID + "\">" + Pro.Name + "</option>";
                }
                else
                {
                    //事先缓存下市
                    if (!cityarray.Equals(string.Empty)) cityarray += ",";
                    cityarray += "new Array('" + Pro.ParentID + "','" + Pro.ID + "','" + Pro.Name + "')";
                }
            }
            this.DataBind();
        }
    }
}
