/*
 * Displays one blog post with its comments, read count, recent visitors and the author's other
 * posts, and also handles three form posts on the same URL. Page_Load answers DelComment and
 * DelBlog posts with a bare "1" or "0". It saves a submitted comment and redirects back. Otherwise
 * it loads the post and comments through GetAllInfo, fills the literals and binds the page.
 * ShowDelComm decides for each comment whether a delete link appears.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using SollaDor.UI.Page;
using SollaDor.Common;
using SollaDor.Manage;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.Config;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace SollaDor.Web.user.blog
{
    public class article : SollaDor.UI.Page.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlGenericControl c1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl c2;
        protected System.Web.UI.WebControls.Literal LtrNum;
        protected System.Web.UI.WebControls.HyperLink HypList;
        protected System.Web.UI.WebControls.Literal LtrTitle;
        protected System.Web.UI.WebControls.Literal LtrTime;
        protected System.Web.UI.WebControls.Literal LtrContent;
        protected System.Web.UI.WebControls.Literal LtrReads;
        protected System.Web.UI.WebControls.Literal LtrComments;
        protected System.Web.UI.HtmlControls.HtmlGenericControl isFootUser;
        protected System.Web.UI.HtmlControls.HtmlGenericControl FootID;
        protected System.Web.UI.WebControls.Repeater RptComment;
        protected System.Web.UI.HtmlControls.HtmlGenericControl IDMoreBlog;
        protected int blid;
        protected int uid;
        protected string unm;
        protected bool isFoot = false;
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!string.IsNullOrEmpty(Request.QueryString["r"]))
            {
                blid = int.Parse(Request.QueryString["r"]);
            }

            // When both r and id are present, id wins because it is read second. A non-numeric
            // value makes int.Parse throw, and with neither present blid stays 0.
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                blid = int.Parse(Request.QueryString["id"]);
            }

            string headPath = GetHeadPath(GetUserID());

            // isblogHead turns false only when the viewer has no head picture, head upload is
            // enabled in UiConfig, and GetHeadLimite(3) returns false.
            if (string.IsNullOrEmpty(headPath))
            {
                if (UiConfig.isUpHeadPic == "1" && !Public.GetHeadLimite(3))
                {

                    isblogHead = false;
                }
            }

            //我添加的连接
            if (GetUserID() == 0)
            {
                // Anonymous viewers get the same links with an onclick that calls unlogin() and
                // cancels navigation.
                c1.InnerHtml = "<a href=\"" + rooDir + "/home/blog/\" onclick=\"javascript:{unlogin();return false}\">好友的日志</a>";
                c2.InnerHtml = "<a href=\"" + rooDir + "/home/blog/?r=my\" onclick=\"javascript:{unlogin();return false}\">我的日志</a>";
            }
            else
            {
                c1.InnerHtml = "<a href=\"" + rooDir + "/home/blog/\">好友的日志</a>";
                c2.InnerHtml = "<a href=\"" + rooDir + "/home/blog/?r=my\">我的日志</a>";
            }


            SollaDor.Home.Blog hmBlog = new SollaDor.Home.Blog();

            // Delete requests get a plain-text answer: 1 on success, or 0 if parsing the ID or the
            // delete call throws. Response.End then stops the page so nothing else is written.
            if (Request.Form["Option"] == "DelComment")
            {
                try
                {
                    int commid = int.Parse(Request.Form["ID"]);
                    hmBlog.DelComment(base.GetUserID(), commid);
                    Response.Write("1");
                }
                catch
                {
                    Response.Write("0");
                }
                Response.End();
            }
            else if (Request.Form["Option"] == "DelBlog")
            {
                try
                {
                    int id = int.Parse(Request.Form["ID"]);
                    hmBlog.DelBlog(base.GetUserID(), id);
                    Response.Write("1");
                }
                catch
                {
                    Response.Write("0");
                }
                Response.End();
            }
            // Only signed-in users may comment. After saving, the redirect sends the browser back
            // to the post's URL with a GET, so reloading does not resubmit the form.
            if (Request.Form["Comment"] == "Submit")
            {
                if (GetUserID() == 0)
                    PageError("需要登录才能发表回复。", rooDir + "/blog/b" + blid + ".aspx");

                Comment(blid);

                Response.Redirect(rooDir + "/blog/b" + blid + ".aspx");
            }

            bool isUpdateTimers = false;
            // The cookie is keyed by post and viewer and lasts ten years; for example, post 15
            // read by user 3 uses BlogReadA_15_3. The flag passed to GetAllInfo is true only when
            // that cookie is missing or not "1", that is, on the first visit per browser, viewer
            // and post.
            string cookiename = "BlogReadA_" + blid + "_" + GetUserID();
            if (Request.Cookies[cookiename] == null || Request.Cookies["BlogReadA_" + blid + "_" + GetUserID()].Value != "1")
            {
                HttpCookie myCookie = new HttpCookie(cookiename);
                Response.Cookies[cookiename].Value = "1";
                Response.Cookies[cookiename].Expires = System.DateTime.Now.AddYears(10);
                isUpdateTimers = true;
            }


            BlogInfo info;
            List<BlogCommentInfo> commlist;
            // GetAllInfo returns the number shown in LtrNum and fills the post and its comment
            // list. uid and unm take the author's values before the self check below rewrites unm.
            int BNum = hmBlog.GetAllInfo(base.GetUserID(), blid, isUpdateTimers, out info, out commlist);
            this.uid = info.UserID;//作者ID
            this.unm = info.UserName;//作者昵称
            IDMoreB(info.UserID, blid);

            // When authors view their own post, the labels switch to first person and isSelf is
            // set. Other signed-in viewers are recorded through UpdateBlogFoot; anonymous viewers
            // are not.
            if (info.UserID == base.GetUserID())
            {
                unm = "我";
                this.HypList.Text = "返回我的日志列表";
                this.HypList.NavigateUrl = "../blog/?r=my";
                uName = "我的日志";
                isSelf = true;
            }
            else
            {
                //增加访问量
                if (GetUserID() > 0)
                {
                    hmBlog.UpdateBlogFoot(blid, GetUserID());
                }



                unm = info.UserName;
                this.HypList.Text = "返回" + info.UserName + "的日志列表";
                this.HypList.NavigateUrl = "../blog/?r=" + info.UserID;
                uName = info.UserName + "的日志";
            }

            this.LtrNum.Text = BNum.ToString();

            if (info.Reads > 0)
            {
                this.LtrReads.Text = info.Reads.ToString() + " 次阅读";
            }
            else
            {
                this.LtrReads.Text = "没有阅读";
            }
            if (info.Comments > 0)
            {
                this.LtrComments.Text = info.Comments.ToString() + " 个评论";
            }
            else
            {
                this.LtrComments.Text = "没有评论";
            }
            // An all-whitespace title shows 无标题 and leaves gtitle empty. ptitle still gets the raw
            // title, which InnerText encodes.
            if (info.Title.Trim() == string.Empty)
            {
                this.LtrTitle.Text = "无标题";
            }
            else
            {
                this.LtrTitle.Text = SollaDor.Common.Input.HtmlEncode(info.Title);
                gtitle = SollaDor.Common.Input.HtmlEncode(info.Title);
            }
            ptitle.InnerText = info.Title;//浏览器标题
            this.LtrContent.Text = info.Content;
            // gcontent is a plain-text excerpt: the content passes through ForTXT and LostHTML and
            // is cut by GetSubString with length 100.
            gcontent = SollaDor.Common.Input.GetSubString(SollaDor.Common.Input.LostHTML(SollaDor.Common.Input.ForTXT(info.Content)), 100);
            // hh is the 12-hour hour with no AM/PM marker, so 14:05 renders as "02:05".
            this.LtrTime.Text = info.PostTime.ToString("yyyy-MM-dd hh:mm");
            this.RptComment.DataSource = commlist;
            this.RptComment.DataBind();
            // Evaluates the page's own data-binding expressions after every field above has been
            // set.
            this.DataBind();
            ///显示访问此日志的人
            FootIDdiv(blid);
        }// End Page_Load

        /// <summary>
        /// 访问此日志的人
        /// </summary>
        protected void FootIDdiv(int sblid)
        {
            // Lists the visitors returned by blogFootID, called with a count of 8. Each gets a
            // 48-pixel head image and an encoded name linking to their page, and each row triggers
            // a separate GetUserInfo lookup. isFootUser becomes visible only if at least one row
            // is read.
            string str = "<ul>";
            SollaDor.Home.JUser home = new SollaDor.Home.JUser();
            IDataReader dr = home.blogFootID(sblid, 8,GetUserID());
            while (dr.Read())
            {
                isFoot = true;
                UserInfo userinfo = home.GetUserInfo(Convert.ToInt32(dr["UserID"].ToString()));
                str += "<li><a href=\"../../user/" + SollaDor.Common.Public.URLWrite("", "r", dr["UserID"].ToString()) + "\"><img src=\"" + GetHeadImage(userinfo.UserID, 1) + "\" style=\"width:48px;height:48px;\" /> <br />" + HttpUtility.HtmlEncode(userinfo.Username) + "</a></li>\r\n";
            }
            dr.Close();

            if (isFoot)
            {
                isFootUser.Visible = true;
            }
            str += "</ul>";
            this.FootID.InnerHtml = str;
        }
        /// <summary>
        /// 相关的日志
        /// </summary>
         protected void IDMoreB(int UserId,int sblid)
        {
            // Lists the author's other posts from BlogMoreID, called with a count of 10. Each
            // links to /blog/b{id}.aspx with an encoded title and a relative time from
            // getTimeSpan.
            string str = "<ul>";
            SollaDor.Home.JUser home = new SollaDor.Home.JUser();
            IDataReader dr = home.BlogMoreID(UserId,sblid,10);
            while (dr.Read())
            {
                str += "<li><a href=\"" + rooDir + "/blog/b" + dr["ID"].ToString() + ".aspx\">" + HttpUtility.HtmlEncode(dr["title"].ToString()) + "</a> <span class=\"time\">" + SollaDor.Common.Public.getTimeSpan(DateTime.Parse(dr["PostTime"].ToString())) + "</span></li>\r\n";
            }
            dr.Close();
            
            str += "</ul>";
            this.IDMoreBlog.InnerHtml = str;
        }
        private void Comment( int blogid)
        {
            // CheckKey returns a matched term or an empty string. When a term is returned, every
            // occurrence of it becomes *** before the comment is saved under the current user.
            string name = Request.Form["TxtComment"];
            string r = SollaDor.Common.Public.CheckKey(name, true);
            if (r != string.Empty)
            {
                name = name.Replace(r, "***");
            }

            SollaDor.Home.Blog home = new SollaDor.Home.Blog();
            home.CommentsBlog(blogid,base.GetUserID(), name);
        }

        /// <summary>
        /// 显示删除按钮
        /// </summary>
        /// <param name="commuserid"></param>
        /// <param name="bloguserid"></param>
        /// <param name="commid"></param>
        /// <returns></returns>
        protected string ShowDelComm(object commuserid, object bloguserid, object commid)
        {
            // The delete link appears for the blog's author and for the comment's author. Both id
            // arguments must be boxed ints, or the casts throw InvalidCastException.
            if (base.GetUserID() == (int)bloguserid || base.GetUserID() == (int)commuserid)
                return "<span class=\"delete\"><a href=\"javascript:DeleteComment(" + commid + ");\">删除</a></span>";
            else
                return string.Empty;

        }
        /// <summary>
        /// These fields are filled during Page_Load and keep their defaults when their branch does
        /// not run; for example, isSelf stays false for everyone but the author.
        /// </summary>
        public string uName = string.Empty;
        public bool isSelf = false;
        protected bool isblogHead = true;
        protected string gtitle = string.Empty;
        protected string gcontent = string.Empty;
    }
}
