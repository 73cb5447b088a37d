/*
 * Renders a member's personal space as a raw HTML template written straight to the response.
 * Page_Load picks whose space it is, checks login, the account, the viewer's head photo and the
 * space privacy, records the visit and click, loads the template named in the owner's XML config,
 * and passes it to ReplaceLabel. ReplaceLabel calls a builder method only for placeholders the
 * template contains. Each builder reads rows through sp.getUserInfo with a numeric selector,
 * filters them by privacy, fills count fields and returns HTML. Shared fields such as IsFriend,
 * userName and Photo1 are set early and read later, so call order matters.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace SollaDor.Web.user
{
    /// <summary>
    /// Picks the head image size passed to GetHeadImage. The numeric values are 1 to 3.
    /// </summary>
    public enum Head { Small = 1, Middle = 2, Big = 3 }
    public partial class index : SollaDor.UI.Page.BasePage
    {

        #region Private Property

        /// <summary>
        /// 用户ID
        /// </summary>
        public int uID = 0;
        /// <summary>
        /// Holds the raw "r" query value. It decides whose space is shown. The {LoginUserID}
        /// placeholder reads the query string again rather than this field.
        /// </summary>
        public string r = string.Empty;

        /// <summary>
        /// 用户名
        /// </summary>
        public string userName = string.Empty;
        /// <summary>
        /// 用户头像大
        /// </summary>
        public string Photo = string.Empty;
        /// <summary>
        /// 用户头像小
        /// </summary>
        public string Photo1 = string.Empty;
        /// <summary>
        /// 所在地网络
        /// </summary>
        public string Network = string.Empty;
        /// <summary>
        /// 所在地省份
        /// </summary>
        public string Province = string.Empty;
        /// <summary>
        /// 空间点击量
        /// </summary>
        public int Click = 0;
        /// <summary>
        /// 积分
        /// </summary>
        public string integral = "0";
        /// <summary>
        /// 小毛币
        /// </summary>
        public string inteyb = "0";

        /// <summary>
        /// 好友
        /// </summary>
        public int IsFriend = 0;
        /// <summary>
        /// 好友数量
        /// </summary>
        public int FriendNum = 0;
        /// <summary>
        /// 心情日志的数量
        /// </summary>
        public int BlogNum = 0;
        /// <summary>
        /// 相册数量
        /// </summary>
        public int AlbumListCount = 0;
        /// <summary>
        /// 分享的条数
        /// </summary>
        public int ShareCount = 0;
        /// <summary>
        /// 电影的数量
        /// </summary>
        public int MovieCount = 0;
        /// <summary>
        /// 群的数量
        /// </summary>
        public int GroupCount = 0;
        /// <summary>
        /// 用户日志数量
        /// </summary>
        public int BlogCount = 0;
        /// <summary>
        /// 最后一条心情日志
        /// </summary>
        public string LastMini = string.Empty;

        /// <summary>
        /// frd and mdl are shadowed by locals of the same name in IsFriends and in the privacy
        /// checks.
        /// </summary>
        private SollaDor.Home.Friend frd = new SollaDor.Home.Friend();
        private SollaDor.Home.User us = new SollaDor.Home.User();
        /// <summary>
        /// The main data source. Nearly every builder calls its getUserInfo(uID, n), where n picks
        /// which data set comes back.
        /// </summary>
        private SollaDor.Home.Space sp = new SollaDor.Home.Space();
        private SollaDor.Model.UserInfo mdl = new Model.UserInfo();
        /// <summary>
        /// Used only by DynList to fetch the activity log entries.
        /// </summary>
        private SollaDor.Home.HomeIndex uHome = new SollaDor.Home.HomeIndex();

        #endregion



        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // An integer "r" other than "0" means a visit to another member's space. A missing,
            // non-numeric or "0" value falls back to the logged-in user's own space.
            r = Request.QueryString["r"];
            if (SollaDor.Common.Input.IsInteger(r) && r!="0")
            {
                uID = Convert.ToInt32(r);  //有用户ID是访问别人的
            }
            else
            { uID = GetUserID(); }//访问者自己的
            // A zero id means no "r" was given and no user is logged in.
            if (uID == 0)//有可能Cookie过期
            {
                // PageError is asked to go to the home page with a login message.
                PageError("需要登录！", rooDir + "/home", true);
            }
            // Rejects ids that CheckUser does not accept, such as a numeric "r" for a member that
            // does not exist.
            if (!us.CheckUser(uID))
            {
                PageError("访问发生了错误", rooDir + "/home");
            }
            #region 判断好友头像是否开启，如果开启，且没有头像，则必须上传头像
            // This check applies only when viewing someone else's space. It looks up the viewer's
            // own head photo, not the owner's.
            if (uID != GetUserID())
            {
                string head = base.GetHeadPath(GetUserID());
                if (string.IsNullOrEmpty(head))
                {
                    string error = "您需要上传了头像后，才能正常浏览 <b>朋友空间</b>！";
                    // The redirect needs both the config flag isUpHeadPic == "1" and
                    // GetHeadLimite(0) returning false. Otherwise a viewer with no photo still
                    // gets through.
                    if (SollaDor.Config.UiConfig.isUpHeadPic == "1" && !SollaDor.Common.Public.GetHeadLimite(0))
                    {
                        Response.Redirect(this.rooDir + "/home/space/userheadphoto.aspx?h=1&Err=" + SollaDor.Common.Input.URLEncode(error));
                    }
                }
            }
            #endregion

            // Must run before any CheckSpace call, because CheckSpace, GetDZ and DeShareFriend
            // read IsFriend. For the owner, IsFriend stays 0.
            IsFriends();//判断是否是好友
            if (GetUserID() != uID)
            {
                // A visit is recorded only for logged-in viewers of another member's space.
                // Anonymous views are not stored.
                if (GetUserID() > 0) { sp.InserVisit(uID, GetUserID()); }
                SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
                // A visitor who fails the whole-space privacy rule is sent to the search page for
                // this uID and sees none of the template.
                if (!CheckSpace(mdl.PrivacySpace))
                {
                    Response.Redirect(rooDir + "/user/search.aspx?a=uid&r=" + uID);
                }
            }
            // Fills userName, Photo, Photo1, Click, integral, Network and Province before the
            // template is built. The returned HTML is discarded here; ReplaceLabel calls the
            // method again for {Info}.
            GetUserInfo();

            // Passes the click count read just above plus one. For example, a stored 10 is sent as
            // 11, while {Click} still shows 10 unless {Info} makes GetUserInfo read the row again
            // after this call.
            sp.InsertClick(uID, Click + 1);//访问的话 点击量加一
            //加载样式
            string Path = string.Empty;//模板的路径
            string getCssTemplatePath = string.Empty;//样式的目录
            // The per-user config file is named after uID. It holds the chosen style directory
            // under the "stylename" key, with "default" given as the fallback argument.
            string fileName = rooDir + "/user/config/xml/" + uID + ".xml";//这个配置文件里面记录样式和模板的目录 

            getCssTemplatePath = SollaDor.Common.Public.getXML(fileName, "stylename", "default", 1);//从配置文件里面那道样式的目录
            // An empty style name falls back to the "default" directory. getCssTemplatePath is
            // also reset so that {SpaceCSSSKin} and {CSSPath} point at default.
            if (!string.IsNullOrEmpty(getCssTemplatePath))
            {
                Path = GetTemplet(rooDir + "/template/space/" + getCssTemplatePath + "/index.html");//加载默认的模板
            }
            else
            {
                getCssTemplatePath = "default";
                Path = GetTemplet(rooDir + "/template/space/default/index.html");//加载默认的模板
            }


            // The filled template is the whole response body. The page's own WebForms markup is
            // never rendered.
            Response.Write(ReplaceLabel(Path, getCssTemplatePath));

            // Response.End stops the page lifecycle so nothing more is written after the template.
            Response.End();
        }

        /// <summary>
        /// 读模板
        /// </summary>
        /// <param name="tPath">模板路径</param>
        /// <returns>模板内容</returns>
        protected string GetTemplet(string tPath)
        {
            // Delegates to the shared template reader. The path is built from rooDir and the style
            // directory by the caller.
            return SollaDor.Common.Public.GetTempleContent(tPath);

        }

        /// <summary>
        /// 替换模板标签
        /// </summary>
        /// <param name="TemplateContent">模板内容</param>
        /// <param name="getTemplatePath">模板的样式目录名称</param>
        /// <returns></returns>
        protected string ReplaceLabel(String TemplateContent, string getTemplatePath)
        {
            // Every check looks in the original TemplateContent, while replacements apply to
            // htmlContent. A placeholder is therefore filled only if the template itself contained
            // it, and builders whose placeholders are absent never run their queries.
            string htmlContent = TemplateContent;
            #region 替换标签
            // The quick menu links always point at the space owner (uID), whoever is viewing.
            if (TemplateContent.IndexOf("{UserItem}") > -1)//快捷操作的菜单
                htmlContent = htmlContent.Replace("{UserItem}", GetItem());
            if (TemplateContent.IndexOf("{ThisUserID}") > -1)//登录用户的uid
                htmlContent = htmlContent.Replace("{ThisUserID}", GetUserID().ToString());
            // Bind reads the logged-in viewer's bindings, not those of the space owner.
            if (TemplateContent.IndexOf("{Bind}") > -1)//获取联系方式
                htmlContent = htmlContent.Replace("{Bind}", Bind());
            #region

            if (TemplateContent.IndexOf("{rootDir}") > -1)//获取空间虚拟目录
                htmlContent = htmlContent.Replace("{rootDir}", rooDir);
            if (TemplateContent.IndexOf("{ShortMenu}") > -1)//短菜单
                htmlContent = htmlContent.Replace("{ShortMenu}", base.GetHtmlShort());
            if (TemplateContent.IndexOf("{Head}") > -1)//顶部菜单
                htmlContent = htmlContent.Replace("{Head}", base.GetHtmlHead());
            if (TemplateContent.IndexOf("{Foot}") > -1)//底部菜单
                htmlContent = htmlContent.Replace("{Foot}", base.GetHtmlFoot());
            if (TemplateContent.IndexOf("{sysDefaultCSS}") > -1)//获取系统的样式
                htmlContent = htmlContent.Replace("{sysDefaultCSS}", SollaDor.Config.UiConfig.SkinStyle);
            if (TemplateContent.IndexOf("{SpaceCSSSKin}") > -1)//获取空间的样式目录
                htmlContent = htmlContent.Replace("{SpaceCSSSKin}", getTemplatePath);
            if (TemplateContent.IndexOf("{UserID}") > -1)//空间的用户uid
                htmlContent = htmlContent.Replace("{UserID}", uID.ToString());
            if (TemplateContent.IndexOf("{CSSPath}") > -1)//获取空间CSS文件
            {
                string cssPath = rooDir + "/template/space/" + getTemplatePath + "/style.css";
                htmlContent = htmlContent.Replace("{CSSPath}", cssPath);
            }
            if (TemplateContent.IndexOf("{defineBGPIC}") > -1)//获取空间uid，空间自定义 背景图片
                htmlContent = htmlContent.Replace("{defineBGPIC}", uID.ToString());

            #region 覆盖空间前缀地址
            // Builds an absolute space URL from the configured host, rooDir and the rewritten "r"
            // parameter for the owner.
            if (TemplateContent.IndexOf("{SpaceURL}") > -1)//如果包含空间前缀地址正则
                htmlContent = htmlContent.Replace("{SpaceURL}", "http://" + SollaDor.Config.UiConfig.URL + rooDir + "/user/" +
                    SollaDor.Common.Public.URLWrite("", "r", uID.ToString()));
            #endregion

            #region 用户的信息
            //头像
            if (TemplateContent.IndexOf("{HeadPic}") > -1)
                htmlContent = htmlContent.Replace("{HeadPic}", Photo);
            if (TemplateContent.IndexOf("{HeadPicSmall}") > -1)
                htmlContent = htmlContent.Replace("{HeadPicSmall}", Photo1);
            // The user name is HTML-encoded here. Most other text pieces are inserted as built.
            if (TemplateContent.IndexOf("{UserName}") > -1)//用户名
                htmlContent = htmlContent.Replace("{UserName}", HttpUtility.HtmlEncode(userName));
            if (TemplateContent.IndexOf("{Network}") > -1)//所在地的网络
                htmlContent = htmlContent.Replace("{Network}", Network);
            #region //个人信息
            // GetUserInfo runs a second time and refreshes all the profile fields. An empty
            // result, for example when PrivacyFavourite hides the profile from this viewer, hides
            // the block with display:none.
            if (TemplateContent.IndexOf("{Info}") > -1 || TemplateContent.IndexOf("{InfoDisplay}") > -1)//个人信息
            {
                string Info = GetUserInfo();
                if (!String.IsNullOrEmpty(Info))
                {
                    htmlContent = htmlContent.Replace("{InfoDisplay}", "block");
                    htmlContent = htmlContent.Replace("{Info}", Info);
                }
                else
                {
                    htmlContent = htmlContent.Replace("{InfoDisplay}", "none");
                    htmlContent = htmlContent.Replace("{Info}", Info);
                }
            }
            #endregion
            #region //动作
            if (TemplateContent.IndexOf("{DongZhuo}") > -1)
                htmlContent = htmlContent.Replace("{DongZhuo}", GetDZ());
            #endregion
            #region //好友
            // {FriendDisplay} is replaced only inside this block. A template that has
            // {FriendDisplay} but neither {FriendCount} nor {FriendList} keeps the placeholder
            // text. The share, movie, group, album, blog and vote blocks follow the same rule.
            if ((TemplateContent.IndexOf("{FriendCount}") > -1) || (TemplateContent.IndexOf("{FriendList}") > -1))
            {
                string FriendInfo = GetFriendInfo();
                // An empty result covers both a privacy refusal and a member with no friends. In
                // both cases the count shows "0" rather than FriendNum.
                if (FriendInfo == string.Empty)
                {
                    if (TemplateContent.IndexOf("{FriendDisplay}") > -1)//读取好友
                        htmlContent = htmlContent.Replace("{FriendDisplay}", "none");
                    if (TemplateContent.IndexOf("{FriendCount}") > -1)//好友数量
                        htmlContent = htmlContent.Replace("{FriendCount}", "0");
                    if (TemplateContent.IndexOf("{FriendList}") > -1)
                        htmlContent = htmlContent.Replace("{FriendList}", "");
                }
                else
                {
                    if (TemplateContent.IndexOf("{FriendDisplay}") > -1)//读取好友
                        htmlContent = htmlContent.Replace("{FriendDisplay}", "");
                    if (TemplateContent.IndexOf("{FriendCount}") > -1)//好友数量
                        htmlContent = htmlContent.Replace("{FriendCount}", FriendNum.ToString());
                    if (TemplateContent.IndexOf("{FriendList}") > -1)
                        htmlContent = htmlContent.Replace("{FriendList}", FriendInfo);
                }
            }
            #endregion
            #region //心情为标题的信息
            // GetBlogInfo returns "1" as its marker for "hidden by privacy", which hides the mood
            // section. Any other string, including the "no mood posts" text, shows it.
            if (TemplateContent.IndexOf("{MiniList}") > -1 || TemplateContent.IndexOf("{MinCount}") > -1 || TemplateContent.IndexOf("{LastMini}") > -1 || TemplateContent.IndexOf("{moodDisplay}") > -1)
            {
                string blogInfo = GetBlogInfo();
                if (blogInfo == "1")
                {
                    if (TemplateContent.IndexOf("{moodDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{moodDisplay}", "none");

                    if (TemplateContent.IndexOf("{LastMini}") > -1)
                        htmlContent = htmlContent.Replace("{LastMini}", "");
                    if (TemplateContent.IndexOf("{MinCount}") > -1)
                        htmlContent = htmlContent.Replace("{MinCount}", "");
                    if (TemplateContent.IndexOf("{MiniList}") > -1)
                        htmlContent = htmlContent.Replace("{MiniList}", "");
                }
                else
                {
                    if (TemplateContent.IndexOf("{moodDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{moodDisplay}", "");
                    if (TemplateContent.IndexOf("{LastMini}") > -1)
                        htmlContent = htmlContent.Replace("{LastMini}", LastMini);
                    // BlogNum is the total number of mood rows, set inside GetBlogInfo. It can
                    // exceed the three listed items.
                    if (TemplateContent.IndexOf("{MinCount}") > -1)
                        htmlContent = htmlContent.Replace("{MinCount}", BlogNum.ToString());
                    if (TemplateContent.IndexOf("{MiniList}") > -1)
                        htmlContent = htmlContent.Replace("{MiniList}", blogInfo);
                }
            }
            #endregion
            #region //分享
            if ((TemplateContent.IndexOf("{ShareList}") > -1) || (TemplateContent.IndexOf("{ShareCount}") > -1))
            {
                string ShareInfo = GetShareInfo();
                // GetShareInfo also returns empty when every share is hidden from this viewer. The
                // count then still shows "0" rather than ShareCount.
                if (ShareInfo == string.Empty)
                {

                    if (TemplateContent.IndexOf("{ShareDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{ShareDisplay}", "none");
                    if (TemplateContent.IndexOf("{ShareCount}") > -1)
                        htmlContent = htmlContent.Replace("{ShareCount}", "0");
                    if (TemplateContent.IndexOf("{ShareList}") > -1)
                        htmlContent = htmlContent.Replace("{ShareList}", "");
                }
                else
                {
                    if (TemplateContent.IndexOf("{ShareDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{ShareDisplay}", "");
                    if (TemplateContent.IndexOf("{ShareCount}") > -1)
                        htmlContent = htmlContent.Replace("{ShareCount}", ShareCount.ToString());
                    if (TemplateContent.IndexOf("{ShareList}") > -1)
                        htmlContent = htmlContent.Replace("{ShareList}", ShareInfo);
                }
            }
            #endregion
            #region //电影
            if ((TemplateContent.IndexOf("{MovieList}") > -1) || (TemplateContent.IndexOf("{MovieCount}") > -1))
            {
                string MovieInfo = GetMovieInfo();
                // An empty MovieInfo means either privacy refusal or no movie rows.
                if (MovieInfo == string.Empty)
                {
                    if (TemplateContent.IndexOf("{MovieDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{MovieDisplay}", "none");
                    if (TemplateContent.IndexOf("{MovieCount}") > -1)
                        htmlContent = htmlContent.Replace("{MovieCount}", "0");
                    if (TemplateContent.IndexOf("{MovieList}") > -1)
                        htmlContent = htmlContent.Replace("{MovieList}", "");
                }
                else
                {
                    if (TemplateContent.IndexOf("{MovieDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{MovieDisplay}", "");
                    if (TemplateContent.IndexOf("{MovieCount}") > -1)
                        htmlContent = htmlContent.Replace("{MovieCount}", MovieCount.ToString());
                    if (TemplateContent.IndexOf("{MovieList}") > -1)
                        htmlContent = htmlContent.Replace("{MovieList}", MovieInfo);
                }
            }
            #endregion
            #region //群
            if ((TemplateContent.IndexOf("{GroupList}") > -1) || (TemplateContent.IndexOf("{GroupCount}") > -1))
            {
                string GroupInfo = GetGroupInfo();
                // The branches appear in the reverse order of the other sections, but an empty
                // result still means hidden with a count of 0.
                if (GroupInfo != string.Empty)
                {
                    if (TemplateContent.IndexOf("{GroupDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{GroupDisplay}", "");
                    if (TemplateContent.IndexOf("{GroupCount}") > -1)
                        htmlContent = htmlContent.Replace("{GroupCount}", GroupCount.ToString());
                    if (TemplateContent.IndexOf("{GroupList}") > -1)
                        htmlContent = htmlContent.Replace("{GroupList}", GroupInfo);
                }
                else
                {
                    if (TemplateContent.IndexOf("{GroupDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{GroupDisplay}", "none");
                    if (TemplateContent.IndexOf("{GroupCount}") > -1)
                        htmlContent = htmlContent.Replace("{GroupCount}", "0");
                    if (TemplateContent.IndexOf("{GroupList}") > -1)
                        htmlContent = htmlContent.Replace("{GroupList}", "");
                }
            }
            #endregion
            #region //最近动态
            if (TemplateContent.IndexOf("{PreNews}") > -1)
                htmlContent = htmlContent.Replace("{PreNews}", DynList(Convert.ToInt32(SollaDor.Common.Public.GetXMLValue("HomedynNumber"))));
            if (TemplateContent.IndexOf("{PreNewsCount}") > -1)
                htmlContent = htmlContent.Replace("{PreNewsCount}", GetLeaveNum(false));
            #endregion
            #region //相册
            if ((TemplateContent.IndexOf("{AlbumList}") > -1) || (TemplateContent.IndexOf("{AlbumListCount}") > -1))
            {
                string AlbumlistInfo = GetAlbumInfo();
                // Unlike the other sections, both branches write AlbumListCount, which counts
                // every album row before the privacy filter. With 4 albums all private to this
                // viewer, the list is empty and hidden, but the count still shows 4.
                if (AlbumlistInfo == string.Empty)
                {
                    if (TemplateContent.IndexOf("{AlbumDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{AlbumDisplay}", "none");
                    if (TemplateContent.IndexOf("{AlbumListCount}") > -1)
                        htmlContent = htmlContent.Replace("{AlbumListCount}", AlbumListCount.ToString());
                    if (TemplateContent.IndexOf("{AlbumList}") > -1)
                        htmlContent = htmlContent.Replace("{AlbumList}", AlbumlistInfo);
                }
                else
                {
                    if (TemplateContent.IndexOf("{AlbumDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{AlbumDisplay}", "");
                    if (TemplateContent.IndexOf("{AlbumListCount}") > -1)
                        htmlContent = htmlContent.Replace("{AlbumListCount}", AlbumListCount.ToString());
                    if (TemplateContent.IndexOf("{AlbumList}") > -1)
                        htmlContent = htmlContent.Replace("{AlbumList}", AlbumlistInfo);
                }
            }
            #endregion
            #region //日志
            #region //个人日志
            if ((TemplateContent.IndexOf("{BlogList}") > -1) || (TemplateContent.IndexOf("{BlogCount}") > -1))
            {
                // GetUserBlogInfo applies the PrivacyMiniBlog rule even when the owner views their
                // own space.
                string BloglistInfo = GetUserBlogInfo();
                if (BloglistInfo == string.Empty)
                {
                    if (TemplateContent.IndexOf("{BlogDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{BlogDisplay}", "none");
                    if (TemplateContent.IndexOf("{BlogCount}") > -1)
                        htmlContent = htmlContent.Replace("{BlogCount}", "0");
                    if (TemplateContent.IndexOf("{BlogList}") > -1)
                        htmlContent = htmlContent.Replace("{BlogList}", "");
                }
                else
                {
                    if (TemplateContent.IndexOf("{BlogDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{BlogDisplay}", "");
                    // GetUserVoteInfo also writes BlogCount. Because this blog block runs before
                    // the vote block, {BlogCount} still shows the diary count here.
                    if (TemplateContent.IndexOf("{BlogCount}") > -1)
                        htmlContent = htmlContent.Replace("{BlogCount}", BlogCount.ToString());
                    if (TemplateContent.IndexOf("{BlogList}") > -1)
                        htmlContent = htmlContent.Replace("{BlogList}", BloglistInfo);
                }
            }
            #endregion
            #region //投票
            if ((TemplateContent.IndexOf("{VoteList}") > -1) || (TemplateContent.IndexOf("{VoteCount}") > -1))
            {
                // The vote list has no privacy check. Only {VoteDisplay} and {VoteList} are
                // replaced.
                string VotelistInfo = GetUserVoteInfo();
                if (VotelistInfo == string.Empty)
                {
                    if (TemplateContent.IndexOf("{VoteDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{VoteDisplay}", "none");
                    if (TemplateContent.IndexOf("{VoteList}") > -1)
                        htmlContent = htmlContent.Replace("{VoteList}", "");
                }
                else
                {
                    if (TemplateContent.IndexOf("{VoteDisplay}") > -1)
                        htmlContent = htmlContent.Replace("{VoteDisplay}", "");
                    if (TemplateContent.IndexOf("{VoteList}") > -1)
                        htmlContent = htmlContent.Replace("{VoteList}", VotelistInfo);
                }
            }
            #endregion
            #endregion
            #region //个人资料
            if (TemplateContent.IndexOf("{UserInfo}") > -1)
            {
                // The career, school and contact/hobby pieces are joined into one block. Only the
                // school piece has its own privacy check; the contact items are filtered field by
                // field in ChecPrivacy.
                string CareerInfo = GetCareerInfo();
                string ShoolInfo = GetShoolInfo();
                string LXInfo = GetLXInfo();

                string uInfo = CareerInfo + ShoolInfo + LXInfo;
                // {LianDisplay} is replaced without checking the template, so it only has an
                // effect when {UserInfo} is present.
                if (uInfo != string.Empty)
                {
                    htmlContent = htmlContent.Replace("{LianDisplay}", "");
                    htmlContent = htmlContent.Replace("{UserInfo}", uInfo);
                }
                else
                {
                    htmlContent = htmlContent.Replace("{LianDisplay}", "none");
                    htmlContent = htmlContent.Replace("{UserInfo}", "");
                }
            }
            #endregion
            #region //留言
            if ((TemplateContent.IndexOf("{GuestBook}") > -1) || (TemplateContent.IndexOf("{GuestDisplay}") > -1))
            {
                // GetMsgInfo returns empty when PrivacyLeaveWord denies this viewer, yet
                // {GuestDisplay} is still set visible, so the section shows with no entries.
                string MsgInfo = GetMsgInfo();

                htmlContent = htmlContent.Replace("{GuestDisplay}", "");
                htmlContent = htmlContent.Replace("{GuestBook}", MsgInfo);
            }
            // {BookFormDisplay} is replaced on every render without a template check. Anonymous
            // viewers (id 0) get the guestbook form hidden.
            if (GetUserID() == 0)
            {
                htmlContent = htmlContent.Replace("{BookFormDisplay}", "none");
            }
            else
            {
                htmlContent = htmlContent.Replace("{BookFormDisplay}", "block");
            }
            #region //留言数量
            if (TemplateContent.IndexOf("{GuestCount}") > -1)
                htmlContent = htmlContent.Replace("{GuestCount}", GetLeaveNum(true));
            #endregion
            #endregion
            #region //取消好友  或者  分享
            // The delete link appears only when IsFriend is 2. The share link also requires
            // viewing another member's space.
            if (TemplateContent.IndexOf("{DeleteFriend}") > -1)
                htmlContent = htmlContent.Replace("{DeleteFriend}", DeShareFriend(true));
            if (TemplateContent.IndexOf("{ShareFriend}") > -1)
                htmlContent = htmlContent.Replace("{ShareFriend}", DeShareFriend(false));
            #endregion


            #endregion
            #region //空间点击量
            if (TemplateContent.IndexOf("{Click}") > -1)
                htmlContent = htmlContent.Replace("{Click}", Click.ToString());
            #endregion
            #region //积分
            if (TemplateContent.IndexOf("{integral}") > -1)
                htmlContent = htmlContent.Replace("{integral}", integral);
            #region //请求中的用户ID
            if (TemplateContent.IndexOf("{LoginUserID}") > -1)
                htmlContent = htmlContent.Replace("{LoginUserID}", HttpUtility.HtmlEncode(Request.QueryString["r"]));
            #endregion
            #endregion
            #endregion
            #endregion
            return htmlContent;
        }

        /// <summary>
        /// 联系方式
        /// </summary>
        /// <returns></returns>
        protected string Bind()
        {
            // Adds one icon link for each non-empty binding (MSN, GTalk, mobile), all pointing at
            // the same binding page. No binding gives an empty string.
            string Bind = string.Empty;
            SollaDor.Model.UserBasicInfo ud = us.GetUserBasic(GetUserID());
            if (!String.IsNullOrEmpty(ud.MSN))
                Bind = Bind + "<a href=\"" + rooDir + "/home/ibase/msn.aspx\" title=\"捆绑了MSN\"><img src=\"/template/images/msn.gif\" align=\"absmiddle\" /></a>&nbsp;";
            if (!String.IsNullOrEmpty(ud.GTalk))
                Bind = Bind + "<a href=\"" + rooDir + "/home/ibase/msn.aspx\" title=\"捆绑了GTalk\"><img src=\"/template/images/gtalk.gif\" align=\"absmiddle\" /></a>&nbsp;";
            if (!String.IsNullOrEmpty(ud.Mobile))
                Bind = Bind + "<a href=\"" + rooDir + "/home/ibase/msn.aspx\" title=\"捆绑了手机\"><img src=\"/template/images/mobile.gif\" align=\"absmiddle\" /></a>";
            return Bind;
        }

        /// <summary>
        /// 判断权限，是否显示用户空间
        /// </summary>
        public bool CheckSpace(SollaDor.Model.EnumPrivacy Privacy) { return CheckSpace((int)Privacy); }
        /// <summary>
        /// Maps a privacy level to a yes/no for the current viewer: 0 lets everyone in; 1 needs a
        /// friend (IsFriend 2) or a shared network; 2 needs a friend or the owner; 3 lets only the
        /// owner in. Any other value denies.
        /// </summary>
        public bool CheckSpace(int Privacy)
        {
            bool flag = false;
            switch (Privacy)
            {
                case 0:
                    flag = true; break;
                case 1:
                    // The double negative reduces to IsFriend == 2 || CheckSameNet(viewer, owner).
                    // Case 1 has no separate owner test.
                    if (!(IsFriend != 2 && !sp.CheckSameNet(GetUserID(), uID)))
                        flag = true;
                    break;
                case 2:
                    if (IsFriend == 2 || uID == GetUserID())
                        flag = true;
                    break;
                case 3:
                    if (uID == GetUserID())
                        flag = true;
                    break;
            }
            return flag;
        }

        /// <summary>
        /// Sets IsFriend only for a visitor. The rest of the page reads 2 as friends, 0 as offer
        /// add-friend, 3 as a pending request shown as waiting, and 4 as a request to handle.
        /// </summary>
        protected void IsFriends()
        {
            if (GetUserID() != uID)
            {
                SollaDor.Home.Friend frd = new SollaDor.Home.Friend();
                IsFriend = frd.GetRelation(GetUserID(), uID);
            }
        }

        /// <summary>
        /// 获取个人信息
        /// </summary>
        /// <returns></returns>
        public string GetUserInfo()
        {
            string Info = string.Empty;
            // Selector 0 returns the owner's profile row. Only row 0 is read.
            DataTable data = sp.getUserInfo(uID, 0);//读取用户表
            if (data != null && data.Rows.Count > 0)
            {
                userName = data.Rows[0]["UserName"].ToString();
                Photo = GetHeadImage(uID, Head.Big);
                Photo1 = GetHeadImage(uID, Head.Middle);
                // Click, integral and inteyb keep their previous values when the column is not an
                // integer, so a second call never resets them to defaults.
                if (SollaDor.Common.Input.IsInteger(data.Rows[0]["Click"].ToString()))
                    Click = Convert.ToInt32(data.Rows[0]["Click"].ToString());
                if (SollaDor.Common.Input.IsInteger(data.Rows[0]["integral"].ToString()))
                    integral = data.Rows[0]["integral"].ToString();
                if (SollaDor.Common.Input.IsInteger(data.Rows[0]["inteyb"].ToString()))
                    inteyb = data.Rows[0]["inteyb"].ToString();
                data.Columns.Add("Info", typeof(string));

                //根据隐私设置展示
                #region //所在地显示
                if (data.Rows[0]["Province"].ToString() != "")
                {
                    // Network becomes a link to the network page keyed by the "Pro" column,
                    // labelled with the province name.
                    Network = "<a href=\"" + rooDir + "/home/network/?r=" + data.Rows[0]["Pro"].ToString() + "\">" +
                        data.Rows[0]["Province"].ToString() + "</a>";
                    Province = data.Rows[0]["Province"].ToString();
                }
                #endregion
                #region //性别
                if (data.Rows[0]["Sex"].ToString() != "")
                {
                    Info = Info + "<div class=\"baseuserinfo\"><label class=\"f-info\">性别：</label>" + data.Rows[0]["Sex"].ToString() + "</div>";
                }
                #endregion
                #region //星座
                if (data.Rows[0]["Constellation"].ToString() != "")
                {
                    Info = Info + "<div class=\"baseuserinfo\"><label class=\"f-info\">星座：</label>" + data.Rows[0]["Constellation"].ToString() + "</div>";
                }
                #endregion
                #region //生日
                string Birthday = string.Empty;
                if (!string.IsNullOrEmpty(data.Rows[0]["Birthday"].ToString()) && SollaDor.Common.Input.IsDate(data.Rows[0]["Birthday"].ToString()))
                {
                    DateTime dtTemp = Convert.ToDateTime(data.Rows[0]["Birthday"].ToString());
                    // BirthidayDisplay picks the format: "0" gives year, month and day; "1" gives
                    // month and day only; "2" gives year only. Any other value leaves Birthday
                    // empty, so the line is omitted. For example, 1990-05-03 with "1" gives 5月3日.
                    switch (data.Rows[0]["BirthidayDisplay"].ToString())
                    {
                        case "0":
                            Birthday = dtTemp.Year + "年" + dtTemp.Month + "月" + dtTemp.Day + "日";
                            break;
                        case "1":
                            Birthday = dtTemp.Month + "月" + dtTemp.Day + "日";
                            break;
                        case "2":
                            Birthday = dtTemp.Year + "年"; break;
                    }
                }
                if (Birthday != string.Empty)
                {
                    Info = Info + "<div class=\"baseuserinfo\"><label class=\"f-info\">生日：</label>" + Birthday + "</div>";
                }
                #endregion
                #region //所在地
                if (data.Rows[0]["Province"].ToString() != "")
                {
                    Info = Info + "<div class=\"baseuserinfo\"><label class=\"f-info\">所在地：</label>" + data.Rows[0]["Province"].ToString() + " " + data.Rows[0]["City"].ToString() + "</div>";
                }
                #endregion
                #region //家乡
                if (data.Rows[0]["HomeProv"].ToString() != "")
                {
                    Info = Info + "<div class=\"baseuserinfo\"><label class=\"f-info\">家乡：</label>" + data.Rows[0]["HomeProv"].ToString() + " " + data.Rows[0]["HomeCity"].ToString() + "</div>";

                }
                #endregion
                #region //行业
                if (data.Rows[0]["VocName"].ToString() != "")
                {
                    Info = Info + "<div class=\"baseuserinfo\"><label class=\"f-info\">行业：</label>" + data.Rows[0]["VocName"].ToString() + "</div>";
                }
                #endregion
                #region //积分
                if (data.Rows[0]["integral"].ToString() != "")
                {
                    Info = Info + "<div class=\"baseuserinfo\"><label class=\"f-info\">积分：</label>" + data.Rows[0]["integral"].ToString() + "</div>";
                }
                #endregion
                #region //小毛币
                if (data.Rows[0]["inteyb"].ToString() != "")
                {
                    // The label for the inteyb value comes from the UiConfig.gName setting.
                    Info = Info + "<div class=\"baseuserinfo\"><label class=\"f-info\">" + SollaDor.Config.UiConfig.gName + "：</label>" + data.Rows[0]["inteyb"].ToString() + "</div>";
                }
                #endregion
            }
            data.Clear(); data.Dispose();
            // The privacy check runs after the fields are filled. userName, Photo and Click are
            // therefore set even when a visitor gets an empty Info because of PrivacyFavourite.
            if (GetUserID() != uID)
            {
                //根据隐私设置进行判断输出内容
                SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
                if (!CheckSpace(mdl.PrivacyFavourite))
                {
                    return string.Empty;
                }
            }
            return Info;
        }

        /// <summary>
        /// 获得动作
        /// </summary>
        /// <returns></returns>
        public string GetDZ()
        {
            string html = string.Empty;
            string XML = string.Empty;
            // A visitor who passes PrivacyLasso gets the tagged-photo link, private message,
            // greeting, an optional gift link, and a friend action chosen by IsFriend. A denied
            // visitor gets only a plain privacy notice. The owner gets the tagged-photo link plus
            // an edit-profile link.
            if (GetUserID() != uID)
            {
                SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
                if (CheckSpace(mdl.PrivacyLasso))//根据隐私设置进行判断输出内容
                {
                    html = quanR();
                    html = html + "<li><a href=\"" + rooDir + "/home/mail/to.aspx?userid=" + uID + "\">发送私信</a></li>";
                    // The name is escaped with JsAttr because it sits inside a JavaScript string
                    // in an onclick attribute. Photo1 must already be set by GetUserInfo.
                    html = html + "<li><a href=\"javascript:\" onclick=\"javascript:Greet('" + uID + "','" + SollaDor.Common.Input.JsAttr(userName) + "','" + Photo1 + "');\">打招呼</a></li>";
                    string file = "~/user/config/xml/" + uID.ToString() + ".xml";
                    // The gift link appears only when the owner's XML config has isOpenGift set to
                    // "1". The default is "0".
                    if (SollaDor.Common.Public.getXML(file, "isOpenGift", "0", 1) == "1")//如果打开兑换
                    {
                        html = html + "<li><a href=\"" + rooDir + "/home/gift?r=" + uID.ToString() + "&uName=" + SollaDor.Common.Input.URLEncode(userName) + "\">给他送礼物</a></li>";
                    }
                    // IsFriend 2 (already friends) and any other code add no friend action.
                    if (IsFriend == 0)
                    {
                        html = html + "<li><a href=\"javascript:;\" onclick=\"javascript:AddFrd(" + uID + ",'" + SollaDor.Common.Input.JsAttr(userName) + "','" + Photo1 + "','addok(" + uID + ")');\" id=\"add_as_friend\">加为好友</a></li>";
                    }
                    else if (IsFriend == 3)
                    {
                        html += "<li>等待好友验证</li>";
                    }
                    else if (IsFriend == 4)
                    {
                        html = html + "<li><a href=\"" + rooDir + "/home/friend/req.aspx\">处理好友请求</a></li>";
                    }
                }
                else
                {
                    html = "该好友已设置隐私！";
                }
            }
            else
            {
                html = quanR();
                html = html + "<li><a href=\"" + rooDir + "/home/space/edit.aspx\">编辑我的资料</a></li>";
            }
            return html;
        }

        /// <summary>
        /// 返回圈人HTML
        /// </summary>
        /// <returns></returns>
        public string quanR()
        {
            // Selector 23 returns the tagged-photo count in column "number". count starts as "0"
            // and is then reused to hold the finished list item HTML.
            DataTable data = sp.getUserInfo(uID, 23);
            string count = "0";
            if (data != null) { if (data.Rows.Count > 0) { count = data.Rows[0]["number"].ToString(); } } //获取被圈照片的数量
            if (uID == GetUserID())
            {
                count = "<li><a href=\"" + rooDir + "/home/album/Quan.aspx?r=" + uID + "\">我被圈的照片(" + count + ")</a></li>";
            }
            else
            {
                count = "<li><a href=\"" + rooDir + "/home/album/Quan.aspx?r=" + uID + "\">" + HttpUtility.HtmlEncode(userName) + "被圈的照片(" + count + ")</a></li>";
            }
            return count;
        }

        /// <summary>
        /// 获取好友
        /// </summary>
        /// <returns></returns>
        public string GetFriendInfo()
        {
            // A visitor denied by PrivacyFriends gets an empty string, and FriendNum stays 0.
            if (GetUserID() != uID)//根据隐私设置进行判断输出内容
            {
                SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
                if (!CheckSpace(mdl.PrivacyFriends))
                {
                    return string.Empty;
                }
            }
            string FriendInfo = string.Empty;
            DataTable data = sp.getUserInfo(uID, 1);//读取朋友信息
            if (data != null && data.Rows.Count > 0)
            {
                // FriendNum is the full row count, but at most 24 friends are rendered. For
                // example, 30 friends gives a count of 30 and 24 items.
                FriendNum = data.Rows.Count;
                int calNum = data.Rows.Count;
                if (calNum > 24) { calNum = 24; }
                for (int iNum = 0; iNum < calNum; iNum++)
                {
                    // The head image path is written into the row's FilePath column before it is
                    // used. The user name is encoded both as an attribute and as text.
                    data.Rows[iNum]["FilePath"] = GetHeadImage(int.Parse(data.Rows[iNum]["UserID"].ToString()));
                    FriendInfo = FriendInfo + "<li><div class=\"imageq\"><a" + " href=\"" + rooDir + "/user/" + SollaDor.Common.Public.URLWrite("", "r", data.Rows[iNum]["UserID"].ToString()) + "\"><img src=\"" + data.Rows[iNum]["FilePath"].ToString() + "\" style=\"width:48px;height:48px;\" alt=\"" + HttpUtility.HtmlAttributeEncode(data.Rows[iNum]["UserName"].ToString()) + "\"" + "/></div><div style=\"margin-top:5px;\">" + HttpUtility.HtmlEncode(data.Rows[iNum]["UserName"].ToString()) + "</div></a></li>";
                }
            }
            data.Clear();
            data.Dispose();
            return FriendInfo;
        }

        /// <summary>
        /// 心情日志
        /// </summary>
        /// <returns></returns>
        public string GetBlogInfo()
        {
            if (GetUserID() != uID)//根据隐私设置进行判断输出内容
            {
                SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
                if (!CheckSpace(mdl.PrivacyMiniBlog))
                {
                    // Returns "1", not empty, so that ReplaceLabel can tell a privacy refusal
                    // apart from an empty list.
                    return "1";
                }
            }
            // This text is returned only when there are no mood rows. Once rows exist it is
            // cleared.
            string BlogInfo = "还没有心情日志";
            DataTable data = sp.getUserInfo(uID, 2);//读取心情日志
            if (data != null && data.Rows.Count > 0)
            {
                BlogNum = data.Rows.Count;
                data.Columns.Add("Time", typeof(string));
                int calNum = data.Rows.Count;
                BlogInfo = string.Empty;
                // Up to 4 rows are read. Row 0 becomes LastMini and rows 1 to 3 become list items.
                // With 10 moods, BlogNum is 10 and 3 items are listed; with exactly 1 mood, the
                // list is an empty string.
                if (calNum > 4) { calNum = 4; }
                string GetType = string.Empty;
                string fmtContent = string.Empty;
                for (int iNum = 0; iNum < calNum; iNum++)
                {

                    // CheckSma is applied to the mood text before it is placed in either the
                    // latest-mood line or the list.
                    string content = SollaDor.Common.Public.CheckSma(data.Rows[iNum]["Content"].ToString());
                    //获取最后一条心情日志
                    if (iNum == 0)
                    {
                        LastMini = content
                            + " <a id=\"addcomment\"  href=\"" + rooDir + "/home/mood/?mid=" + data.Rows[iNum]["ID"].ToString() + "#re_" + data.Rows[iNum]["ID"].ToString() + "\">回复(" + data.Rows[iNum]["MCount"].ToString() + ")</a>";
                    }
                    else
                    {
                        // Only list rows get a relative time. LastMini carries no time.
                        data.Rows[iNum]["Time"] = SollaDor.Common.Public.getTimeSpan(Convert.ToDateTime(data.Rows[iNum]["PostTime"].ToString()));
                        BlogInfo = BlogInfo + "<li>"
                            + content
                            + " <a id=\"addcomment\"  href=\"" + rooDir + "/home/mood/?mid=" + data.Rows[iNum]["ID"].ToString() + "#re_" + data.Rows[iNum]["ID"].ToString() + "\">回复(" + data.Rows[iNum]["MCount"].ToString() + ")</a> " +
                            " <span class=\"time\">" + data.Rows[iNum]["Time"].ToString() + "</span></li>";
                    }
                }
            }
            data.Clear();
            data.Dispose();
            return BlogInfo;
        }

        /// <summary>
        /// 留言（便签）数量
        /// </summary>
        /// <returns></returns>
        public string GetLeaveNum(bool fg)
        {
            string leaveNum = "0";
            DataTable data = null;
            // true counts guestbook rows (selector 12) and false counts note rows (selector 13).
            // The result is the row count as a string, "0" when there are no rows.
            if (fg) { data = sp.getUserInfo(uID, 12); }//留言本
            else { data = sp.getUserInfo(uID, 13); }//便签

            if (data != null && data.Rows.Count > 0)
            {
                leaveNum = data.Rows.Count.ToString();
            }
            data.Clear();
            data.Dispose();
            return leaveNum;
        }

        /// <summary>
        /// 获取相册
        /// </summary>
        /// <returns></returns>
        public string GetAlbumInfo()
        {
            string AlbumInfo = string.Empty;
            DataTable data = sp.getUserInfo(uID, 6);//相册

            if (data != null && data.Rows.Count > 0)
            {
                SollaDor.Home.Album nzc = new SollaDor.Home.Album();
                // AlbumListCount counts all albums before the per-album privacy filter.
                AlbumListCount = data.Rows.Count;
                data.Columns.Add("FilePath", typeof(string));
                data.Columns.Add("Time", typeof(string));
                int calNum = data.Rows.Count;
                // Only the first 3 album rows are considered. A hidden row is not replaced by a
                // later one, so a visitor may see fewer than 3.
                if (calNum > 3) { calNum = 3; }
                for (int iNum = 0; iNum < calNum; iNum++)
                {
                    bool CanVisit = false;//是否可访问
                    if (GetUserID() != uID)//根据隐私设置进行判断输出内容
                    {
                        // Each album has its own Privacy level, checked with the same CheckSpace
                        // rules used for whole sections.
                        if (CheckSpace(int.Parse(data.Rows[iNum]["Privacy"].ToString())))
                        {
                            CanVisit = true;
                        }
                    }
                    if (CanVisit || uID == GetUserID())
                    {
                        // The cover image comes from the album's cover path, turned into a
                        // small-picture path by GetSmallPic with argument 1.
                        data.Rows[iNum]["FilePath"] = base.GetSmallPic(nzc.CoverPath(int.Parse(data.Rows[iNum]["AlbumID"].ToString())), 1);//图片路径文件名修改

                        // Albums with no LastUploadTime leave the Time column null, so the update
                        // line renders empty.
                        if (data.Rows[iNum]["LastUploadTime"].ToString() != "")
                        {
                            data.Rows[iNum]["Time"] = "更新于 " + SollaDor.Common.Public.getTimeSpan(Convert.ToDateTime(data.Rows[iNum]["LastUploadTime"].ToString()));
                        }
                        AlbumInfo += "<li class=\"sp_nl\">";
                        AlbumInfo += "<div class=\"sp_nl images\"><a href=\"" + rooDir + "/home/Album/AlbumView.aspx?r[0]=" + uID + "&r[1]=" + data.Rows[iNum]["AlbumID"].ToString() + "\"><img src=\"" + data.Rows[iNum]["FilePath"].ToString() + "\" style=\"width:80px;\" /></a></div>";
                        AlbumInfo += "<div class=\"sp_nr title\">";
                        AlbumInfo += "<span class=\"sp_bold\"><a href=\"" + rooDir + "/home/Album/AlbumView.aspx?r[0]=" + uID + "&r[1]=" + data.Rows[iNum]["AlbumID"].ToString() + "\">" + data.Rows[iNum]["Title"].ToString() + "</a></span>";
                        AlbumInfo += "<span>" + data.Rows[iNum]["ImagesCount"].ToString() + "张照片</span>";
                        AlbumInfo += "<span>" + data.Rows[iNum]["Time"].ToString() + "</span></li>";
                        AlbumInfo += "</div></li>";
                    }
                }
            }

            data.Clear();
            data.Dispose();
            return AlbumInfo;
        }

        /// <summary>
        /// 分享
        /// </summary>
        /// <returns></returns>
        public string GetShareInfo()
        {
            if (GetUserID() != uID)//根据隐私设置进行判断输出内容
            {
                SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
                // A visitor denied by PrivacyShare gets an empty string, and ShareCount stays 0.
                if (!CheckSpace(mdl.PrivacyShare))
                {
                    return string.Empty;
                }
            }
            string ShareInfo = string.Empty;
            DataTable data = sp.getUserInfo(uID, 3);//分享

            if (data != null && data.Rows.Count > 0)
            {
                int shareType = 0;
                // ShareCount comes from the "Num" column of the first row, not from the row count.
                // Unlike the other lists, every returned row is iterated with no cap.
                ShareCount = Convert.ToInt32(data.Rows[0]["Num"].ToString());
                data.Columns.Add("Css", typeof(string));
                data.Columns.Add("Time", typeof(string));
                for (int iNum = 0; iNum < data.Rows.Count; iNum++)
                {
                    bool CanVisit = false;//是否可访问
                    if (GetUserID() != uID)//根据隐私设置进行判断输出内容
                    {
                        // Per-share visibility is decided by sp.CheckPar with the share's privacy,
                        // the owner and the viewer, rather than by CheckSpace.
                        if (sp.CheckPar(int.Parse(data.Rows[iNum]["Privacy"].ToString()), uID, GetUserID()))
                        {
                            CanVisit = true;
                        }
                    }
                    if (CanVisit || uID == GetUserID())
                    {
                        shareType = int.Parse(data.Rows[iNum]["ShareType"].ToString());
                        // Maps the share type to a CSS suffix: 1 web, 2 photo, 3 album, 4 blog, 6
                        // friend, 7 news, 9 music. Any other type leaves Css null, so the class
                        // renders as just "share-".
                        if (shareType == 1)
                        {
                            data.Rows[iNum]["Css"] = "ShareWeb";
                        }
                        else if (shareType == 2)
                        {
                            data.Rows[iNum]["Css"] = "SharePhoto";
                        }
                        else if (shareType == 6)
                        {
                            data.Rows[iNum]["Css"] = "ShareFriend";
                        }
                        else if (shareType == 3)
                        {
                            data.Rows[iNum]["Css"] = "ShareAlbum";
                        }
                        else if (shareType == 7)
                        {
                            data.Rows[iNum]["Css"] = "ShareNews";
                        }
                        else if (shareType == 9)
                        {
                            data.Rows[iNum]["Css"] = "ShareMusic";
                        }
                        else if (shareType == 4)
                        {
                            data.Rows[iNum]["Css"] = "ShareBlog";
                        }
                        // Titles are shortened to 30 by GetSubString before rendering. Every item
                        // links to the owner's share page, not to the item itself.
                        data.Rows[iNum]["Title"] = SollaDor.Common.Input.GetSubString(data.Rows[iNum]["Title"].ToString(), 30);


                        data.Rows[iNum]["Time"] = SollaDor.Common.Public.getTimeSpan(Convert.ToDateTime(data.Rows[iNum]["PostTime"].ToString()));

                        ShareInfo += "<li class=\"share-" + data.Rows[iNum]["Css"].ToString() + "\"><a href=\"" + rooDir + "/home/share/?r=" + uID + "\">" + data.Rows[iNum]["Title"].ToString() + "</a><div>" + data.Rows[iNum]["Time"].ToString() + "</div></li>";
                    }
                }
            }
            data.Clear();
            data.Dispose();
            return ShareInfo;
        }

        /// <summary>
        /// 投票
        /// </summary>
        /// <returns></returns>
        public string GetUserVoteInfo()
        {
            string mTitle = string.Empty;
            string mLi = string.Empty;
            DataTable data = sp.getUserInfo(uID, 29);//投票
            if (data != null && data.Rows.Count > 0)
            {
                // The vote count is stored in BlogCount. {BlogCount} is filled earlier in
                // ReplaceLabel, so this value is not the one shown there.
                BlogCount = data.Rows.Count;
                data.Columns.Add("Time", typeof(string));
                data.Columns.Add("Comment", typeof(string));
                int calNum = data.Rows.Count;
                // Up to 5 votes are listed, each with a relative time from AddTime.
                if (calNum > 5) { calNum = 5; }
                for (int iNum = 0; iNum < calNum; iNum++)
                {
                    data.Rows[iNum]["Time"] = SollaDor.Common.Public.getTimeSpan(Convert.ToDateTime(data.Rows[iNum]["AddTime"].ToString()));

                    // A comment link is added only when the Comments column is not "0".
                    if (data.Rows[iNum]["Comments"].ToString() == "0")
                    {
                        data.Rows[iNum]["Comment"] = "";
                    }
                    else
                    {
                        data.Rows[iNum]["Comment"] = "<span class=\"sp_pipe\">|</span> <a href=\"" + rooDir + "/home/vote/vote.aspx?r=" + data.Rows[iNum]["ID"].ToString() + "\">" + data.Rows[iNum]["Comments"].ToString() + "&nbsp;个评论</a>";
                    }

                    mLi = mLi + "<li><a href=\"" + rooDir + "/home/vote/vote.aspx?r=" + data.Rows[iNum]["ID"].ToString() + "\">" + data.Rows[iNum]["Title"].ToString() + "</a>"
                        + " <span class=\"sp_time\">" + data.Rows[iNum]["Time"] + "</span>"
                        + data.Rows[iNum]["Comment"].ToString()
                        + "</li>";

                }
            }
            data.Clear();
            data.Dispose();
            // mTitle is never assigned in this method, so the result is just the list items.
            return mTitle + mLi;
        }

        /// <summary>
        /// 日志
        /// </summary>
        /// <returns></returns>
        public string GetUserBlogInfo()
        {
            //根据隐私设置进行判断输出内容
            SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
            if (!CheckSpace(mdl.PrivacyMiniBlog))
            {
                return string.Empty;
            }
            string mTitle = string.Empty, mLi = string.Empty;
            DataTable data = sp.getUserInfo(uID, 8);//日志
            if (data != null && data.Rows.Count > 0)
            {
                BlogCount = data.Rows.Count;

                data.Columns.Add("Time", typeof(string));
                data.Columns.Add("Comment", typeof(string));
                int calNum = data.Rows.Count;
                // Up to 5 diary rows are considered, and each is checked against its own Privacy
                // level for visitors.
                if (calNum > 5) { calNum = 5; }
                for (int iNum = 0; iNum < calNum; iNum++)
                {
                    bool CanVisit = false;//是否可访问
                    if (GetUserID() != uID)//根据隐私设置进行判断输出内容
                    {
                        if (CheckSpace(int.Parse(data.Rows[iNum]["Privacy"].ToString())))
                        {
                            CanVisit = true;
                        }
                    }
                    if (CanVisit || uID == GetUserID())
                    {
                        data.Rows[iNum]["PicPath"] = SollaDor.Config.PicConfig.BlogOrigDir + data.Rows[iNum]["PicPath"].ToString();
                        data.Rows[iNum]["Time"] = SollaDor.Common.Public.getTimeSpan(Convert.ToDateTime(data.Rows[iNum]["LastModTime"].ToString()));
                        if (data.Rows[iNum]["Comments"].ToString() == "0")
                        {
                            data.Rows[iNum]["Comment"] = "";
                        }
                        else
                        {
                            data.Rows[iNum]["Comment"] = "<span class=\"sp_pipe\">|</span> <a href=\"" + rooDir + "/home/blog/article.aspx?r=" + data.Rows[iNum]["ID"].ToString() + "#comment\">" + data.Rows[iNum]["Comments"].ToString() + "&nbsp;个评论</a>";
                        }

                        // Only row 0 is rendered as the headline with an excerpt. If row 0 is
                        // hidden from the viewer, no headline appears, and visible rows 1 to 4
                        // still go to the plain list.
                        if (iNum == 0)
                        {
                            // The excerpt is the content after FilterLogHTML, trimmed and cut to
                            // the first 50 characters.
                            data.Rows[iNum]["Content"] = SollaDor.Common.Input.FilterLogHTML(data.Rows[iNum]["Content"].ToString()).Trim();
                            if (data.Rows[iNum]["Content"].ToString().Length > 50)
                            {
                                data.Rows[iNum]["Content"] = data.Rows[iNum]["Content"].ToString().Substring(0, 50);
                            }
                            mTitle = "<li><div class=\"sp_bold\"><a href=\"" + rooDir + "/home/blog/article.aspx?r=" + data.Rows[iNum]["ID"].ToString() + "\">" + data.Rows[iNum]["Title"].ToString() + "</a></div>";
                            mTitle = mTitle + data.Rows[iNum]["Content"].ToString();
                            mTitle = mTitle + "<div><a href=\"" + rooDir + "/home/blog/article.aspx?r=" + data.Rows[iNum]["ID"].ToString() + "\">阅读全文</a>"
                                + " <span class=\"sp_time\">" + data.Rows[iNum]["Time"].ToString() + "</span> " + data.Rows[iNum]["Comment"].ToString() + "</div></li>";

                        }
                        else
                        {
                            mLi = mLi + "<li><div class=\"bloglist\"><span class=\"sp_bold\"><a href=\"" + rooDir + "/home/blog/article.aspx?r=" + data.Rows[iNum]["ID"].ToString() + "\">" + data.Rows[iNum]["Title"].ToString() + "</a></span>";

                            mLi = mLi + " <span class=\"sp_time\">" + data.Rows[iNum]["Time"].ToString() + "</span>";

                            mLi = mLi + data.Rows[iNum]["Comment"].ToString() + "</div></li>";
                        }
                    }
                }
            }

            data.Clear();
            data.Dispose();
            return mTitle + mLi;
        }

        /// <summary>
        /// 获取工作经验
        /// </summary>
        /// <returns></returns>
        public string GetCareerInfo()
        {
            string careerInfo = "";
            // Selector 9 returns the work history. This section has no privacy check.
            DataTable data = sp.getUserInfo(uID, 9);//工作经验
            if (data != null && data.Rows.Count > 0)
            {
                data.Columns.Add("Career", typeof(string));
                data.Columns.Add("Time", typeof(string));
                data.Columns.Add("Temp", typeof(string));
                // The owner's header includes a link to the work edit page. Visitors get the plain
                // header.
                if (uID == GetUserID())
                {
                    careerInfo = careerInfo + "<div class=\"sp_bold height25\">工作信息<a href=\"" + rooDir
                        + "/home/space/edit_work.aspx\">(编辑)</a></div>";
                }
                else
                {
                    careerInfo += "<div class=\"sp_bold height25\">工作信息</div>";
                }
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    // The label is stored on row 0 on every pass and read back from row 0. The
                    // first entry shows the company label and every later entry shows an empty
                    // label.
                    if (i == 0) { data.Rows[0]["Career"] = "公司:"; }
                    else { data.Rows[0]["Career"] = ""; }
                    // A join year or month that is missing or 0 gives no date. A missing or 0
                    // leave date gives an open range. For example, join 2008/3 with leave 0 gives
                    // "(2008-3  -  现在)".
                    if (data.Rows[i]["JoinYear"].ToString() == "" || data.Rows[i]["JoinMonth"].ToString() == "" || data.Rows[i]["JoinYear"].ToString() == "0" || data.Rows[i]["JoinMonth"].ToString() == "0")
                    {
                        data.Rows[i]["Time"] = "";
                    }
                    else if (data.Rows[i]["LeaveYear"].ToString() == "" || data.Rows[i]["LeaveMonth"].ToString() == "" || data.Rows[i]["LeaveYear"].ToString() == "0" || data.Rows[i]["LeaveMonth"].ToString() == "0")
                    {
                        data.Rows[i]["Time"] = "(" + data.Rows[i]["JoinYear"].ToString() + "-" + data.Rows[i]["JoinMonth"].ToString() + "  -  现在)";
                    }
                    else
                    {
                        data.Rows[i]["Time"] = "(" + data.Rows[i]["JoinYear"].ToString() + "-" + data.Rows[i]["JoinMonth"].ToString() + "  -  " + data.Rows[i]["LeaveYear"].ToString() + "-" + data.Rows[i]["LeaveMonth"].ToString() + ")"; ;
                    }
                    // The company name is URL-encoded for the search link and HTML-encoded for
                    // display. The description is inserted as stored.
                    careerInfo = careerInfo + "<p><label class=\"f-content\">" + data.Rows[0]["Career"].ToString() + "</label><a href=\"" + rooDir
                        + "/home/Space/Search.aspx?r[0]=Company&r[1]=" + SollaDor.Common.Input.URLEncode(data.Rows[i]["Company"].ToString()) + "\">"
                        + HttpUtility.HtmlEncode(data.Rows[i]["Company"].ToString()) + "</a> " + data.Rows[i]["Time"].ToString() + "</p>";
                    careerInfo = careerInfo + "<p><label class=\"f-content\">&nbsp;</label>" + data.Rows[i]["Description"].ToString() + "</p>";
                }

            }
            return careerInfo;
        }

        /// <summary>
        /// 获取教育信息
        /// </summary>
        /// <returns></returns>
        public string GetShoolInfo()
        {
            //根据隐私设置进行判断输出内容
            SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
            // PrivacyEducate is applied even when the owner views their own space.
            if (!CheckSpace(mdl.PrivacyEducate))
            {
                return string.Empty;
            }

            string shoolInfo = "";
            DataTable data = sp.getUserInfo(uID, 10);//教育信息
            if (data != null && data.Rows.Count > 0)
            {
                int DegreeID = 0;
                string Sr = "";//初中
                string Sc = "";//高中
                string Ju = "";//大学
                string Az = "";//研究生
                string Bsr = "";//博士后
                string mYear = "";
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    string fmt = string.Empty;
                    // Every entry except the last row of the whole table ends with an empty label,
                    // so that the next line lines up under the text. The last row is judged across
                    // all degrees, not within each degree.
                    if ((i + 1) != data.Rows.Count)
                    { fmt = "<label class=\"f-content\">&nbsp;</label>"; }
                    DegreeID = int.Parse(data.Rows[i]["DegreeID"].ToString());
                    mYear = "";
                    // The enrolment year is shown only when MatriculationYear is not "0".
                    if (data.Rows[i]["MatriculationYear"].ToString() != "0")
                        mYear = "(" + data.Rows[i]["MatriculationYear"].ToString() + " 年入学)";
                    // Rows are grouped by DegreeID 1 to 5 into separate strings. Any other
                    // DegreeID is dropped. The groups are then written in a fixed order, whatever
                    // the row order.
                    if (DegreeID == 1)
                    {
                        Sr = Sr + "<a href=\"" + rooDir + "/home/space/Search.aspx?r[0]=SchoolID&r[1]=" + data.Rows[i]["SchoolID"].ToString() + "\">"
                        + data.Rows[i]["SchoolName"].ToString() + " </a> - " + data.Rows[i]["Name"].ToString() + mYear + "<br/>" + fmt;
                    }
                    else if (DegreeID == 2)
                    {
                        Sc = Sc + "<a href=\"" + rooDir + "/home/space/Search.aspx?r[0]=SchoolID&r[1]=" + data.Rows[i]["SchoolID"].ToString() + "\">"
                        + data.Rows[i]["SchoolName"].ToString() + " </a> - " + data.Rows[i]["Name"].ToString() + mYear + "<br/>" + fmt;

                    }
                    else if (DegreeID == 3)
                    {
                        Ju = Ju + "<a href=\"" + rooDir + "/home/space/Search.aspx?r[0]=SchoolID&r[1]=" + data.Rows[i]["SchoolID"].ToString() + "\">"
                        + data.Rows[i]["SchoolName"].ToString() + " </a>- " + data.Rows[i]["Name"].ToString() + mYear + "<br/>" + fmt;

                    }
                    else if (DegreeID == 4)
                    {
                        Az = Az + "<a href=\"" + rooDir + "/home/space/Search.aspx?r[0]=SchoolID&r[1]=" + data.Rows[i]["SchoolID"].ToString() + "\">"
                        + data.Rows[i]["SchoolName"].ToString() + " </a> - " + data.Rows[i]["Name"].ToString() + mYear + "<br/>" + fmt;

                    }
                    else if (DegreeID == 5)
                    {
                        Bsr = Bsr + "<a href=\"" + rooDir + "/home/space/Search.aspx?r[0]=SchoolID&r[1]=" + data.Rows[i]["SchoolID"].ToString() + "\">"
                        + data.Rows[i]["SchoolName"].ToString() + " </a> - " + data.Rows[i]["Name"].ToString() + mYear + "<br/>" + fmt;

                    }
                }
                if (!string.IsNullOrEmpty(Sr))
                {
                    shoolInfo = shoolInfo + "<div class=\"c\"></div><p><label class=\"f-content\">初中："
                        + "</label>" + Sr + "</p>";
                }
                if (!string.IsNullOrEmpty(Sc))
                {
                    shoolInfo = shoolInfo + "<div class=\"c\"></div><p><label class=\"f-content\">高中："
                        + "</label>" + Sc + "</p>";
                }
                if (!string.IsNullOrEmpty(Ju))
                {
                    shoolInfo = shoolInfo + "<div class=\"c\"></div><p><label class=\"f-content\">大学："
                        + "</label>" + Ju + "</p>";
                }
                if (!string.IsNullOrEmpty(Az))
                {
                    shoolInfo = shoolInfo + "<div class=\"c\"></div><p><label class=\"f-content\">研究生："
                        + "</label>" + Az + "</p>";
                }
                if (!string.IsNullOrEmpty(Bsr))
                {
                    shoolInfo = shoolInfo + "<div class=\"c\"></div><p><label class=\"f-content\">博士："
                        + "</label>" + Bsr + "</p>";
                }
                // The header, with an edit link for the owner, is added only when at least one
                // degree group has content.
                if (!string.IsNullOrEmpty(shoolInfo))
                {
                    if (uID == GetUserID())
                    {
                        shoolInfo = "<div class=\"c\"></div><p  class=\"sp_bold\" height25>学校信息<a href=\"" + rooDir + "/home/space/edit_edu.aspx\">(编辑)</a></p>" + shoolInfo;
                    }
                    else
                    {
                        shoolInfo = "<div class=\"c\"></div><p  class=\"sp_bold\" height25>学校信息</p>" + shoolInfo;
                    }
                }

            }
            data.Clear();
            data.Dispose();
            return shoolInfo;
        }

        /// <summary>
        /// 获取联系方式
        /// </summary>
        /// <returns></returns>
        public string GetLXInfo()
        {
            string Info = string.Empty;
            DataTable data = sp.getUserInfo(uID, 11);//联系信息
            if (data != null && data.Rows.Count > 0)
            {
                data.Columns.Add("Career", typeof(string));
                data.Columns.Add("Contact", typeof(string));
                string LinkInfo = string.Empty;
                string LikeInfo = string.Empty;

                // Each contact field carries its own privacy level in the owner's basic info, and
                // ChecPrivacy decides for each field whether it shows.
                SollaDor.Model.UserBasicInfo ud = us.GetUserBasic(uID);

                LinkInfo += ChecPrivacy(ud.EmailPrivacy, data.Rows[0]["Email"].ToString(), "Email", true, "");
                LinkInfo += ChecPrivacy(ud.MSNPrivacy, data.Rows[0]["MSN"].ToString(), "MSN", true, "");
                LinkInfo += ChecPrivacy(ud.GTalkPrivacy, data.Rows[0]["GTalk"].ToString(), "GTalk", true, "");
                LinkInfo += ChecPrivacy(ud.QQPrivacy, data.Rows[0]["QQ"].ToString(), "QQ", true, "");
                LinkInfo += ChecPrivacy(ud.SkypePrivacy, data.Rows[0]["Skype"].ToString(), "Skype", true, "");
                LinkInfo += ChecPrivacy(ud.MobilePrivacy, data.Rows[0]["Mobile"].ToString(), "手机", true, "");
                LinkInfo += ChecPrivacy(ud.TelPrivacy, data.Rows[0]["Tel"].ToString(), "电话", true, "");
                LinkInfo += ChecPrivacy(ud.AddrPrivacy, data.Rows[0]["Addr"].ToString(), "住址", true, "");

                // The website is shown through the site's url.aspx redirect page. The address is
                // URL-encoded, then attribute-encoded inside href, and HTML-encoded as the link
                // text.
                if (data.Rows[0]["WebSite"].ToString().Trim() != "")
                {
                    LinkInfo += ChecPrivacy(ud.WebSitePrivacy, "<a href='" + rooDir + "/home/url.aspx?url="
                        + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(data.Rows[0]["WebSite"].ToString())) + "' target='_blank'>" + HttpUtility.HtmlEncode(data.Rows[0]["WebSite"].ToString()) + "</a>",
                        "网站", true, "");
                }

                // Hobby fields pass privacy 0 and flag false. They are always shown when
                // non-empty, split into search links keyed by the column name.
                LikeInfo += ChecPrivacy(0, data.Rows[0]["Favourite"].ToString(), "兴趣爱好", false, "Favourite");
                LikeInfo += ChecPrivacy(0, data.Rows[0]["FavMusics"].ToString(), "喜欢的音乐", false, "FavMusics");
                LikeInfo += ChecPrivacy(0, data.Rows[0]["FavMovies"].ToString(), "喜欢的电影", false, "FavMovies");
                LikeInfo += ChecPrivacy(0, data.Rows[0]["FavCartoons"].ToString(), "喜欢的动漫", false, "FavCartoons");
                LikeInfo += ChecPrivacy(0, data.Rows[0]["FavGames"].ToString(), "喜欢的游戏", false, "FavGames");
                LikeInfo += ChecPrivacy(0, data.Rows[0]["FavSports"].ToString(), "喜欢的运动", false, "FavSports");
                LikeInfo += ChecPrivacy(0, data.Rows[0]["FavBooks"].ToString(), "喜欢的书", false, "FavBooks");
                LikeInfo += ChecPrivacy(0, data.Rows[0]["AppreciateMen"].ToString(), "欣赏的人", false, "AppreciateMen");
                LikeInfo += ChecPrivacy(0, data.Rows[0]["FavAdages"].ToString(), "喜欢的格言", false, "FavAdages");
                LikeInfo += ChecPrivacy(0, data.Rows[0]["Presentation"].ToString(), "自述", false, "Presentation");

                // Each section header, with an edit link for the owner, is written only when that
                // section has at least one visible field.
                if (LinkInfo != string.Empty)
                {
                    if (uID == GetUserID())
                    {
                        Info += "<div class=\"c\"></div><p class=\"sp_bold height25\">联系信息<a href=\"" + rooDir + "/home/ibase/msn.aspx\">(编辑)</a></p>";
                    }
                    else
                    {
                        Info += "<div class=\"c\"></div><p class=\"sp_bold height25\">联系信息</p>";
                    }
                    Info += LinkInfo;
                }
                if (LikeInfo != string.Empty)
                {
                    if (uID == GetUserID())
                    {
                        Info += "<p class=\"sp_bold height25\">个人爱好<a href=\"" + rooDir + "/home/space/edit_like.aspx\">(编辑)</a></p>";
                    }
                    else
                    {
                        Info += "<p class=\"sp_bold height25\">个人爱好</p>";

                    }
                    Info += LikeInfo;
                }
            }
            return Info;
        }

        /// <summary>
        /// 控制隐私内容，flag=true获取具体定义的内容，flag=false获取用逗号分隔的内容
        /// </summary>
        /// <param name="IPrivacy">隐私值</param>
        /// <param name="Content">内容</param>
        /// <param name="title">标题</param>
        /// <param name="flag">返回是否具体内容</param>
        /// <param name="hrefTitle">返回新搜索连接</param>
        /// <returns></returns>
        public string ChecPrivacy(int IPrivacy, string Content, string title, bool flag, string hrefTitle)
        {
            string Info = string.Empty;
            // Empty content always gives an empty string, whatever the privacy or flag.
            if (!string.IsNullOrEmpty(Content))
            {
                if (flag)
                {
                    // With flag true, the privacy levels follow the same rules as CheckSpace, and
                    // any other level gives nothing.
                    switch (IPrivacy)
                    {
                        case 0: Info = "<p><label class=\"f-content\">" + title + "：</label>" + Content + "</p>";
                            break;
                        case 1:
                            if (IsFriend == 2 || sp.CheckSameNet(GetUserID(), uID))//判断是否是共同网络成员和好友有浏览权
                                Info = "<p><label class=\"f-content\">" + title + "：</label>" + Content + "</p>";
                            break;
                        case 2:
                            if (IsFriend == 2 || uID == GetUserID())
                                Info = "<p><label class=\"f-content\">" + title + "：</label>" + Content + "</p>"; break;
                        case 3:
                            if (uID == GetUserID())
                                Info = "<p><label class=\"f-content\">" + title + "：</label>" + Content + "</p>";
                            break;
                    }
                }
                else
                {
                    Info = string.Empty;
                    // The adage and self-description fields are shown as one plain paragraph
                    // instead of being split into search links.
                    if (title == "喜欢的格言" || title == "自述")
                    {
                        Info = "<p class=\"c\"><label class=\"f-content1\">" + title + "</label>：" + Content + "</p>";
                        return Info;
                    }
                    // Comma-separated pieces become one search link each. Blank pieces are
                    // skipped, and the untrimmed piece is used for both text and query. For
                    // example, "football, chess" gives links for "football" and " chess".
                    string[] Data = Content.Split(',');
                    string hrf = string.Empty;
                    for (int iNum = 0; iNum < Data.Length; iNum++)
                    {
                        if (Data[iNum].ToString().Trim() != "")
                        {
                            hrf += "<a href=\"" + rooDir + "/home/space/Search.aspx?r[0]=" + hrefTitle + "&r[1]=" + SollaDor.Common.Input.URLEncode(Data[iNum].ToString()) + "\">"
                                + Data[iNum].ToString() + "</a>  ";
                        }
                    }
                    Info = "<p class=\"c\"><label class=\"f-content1\">" + title + "</label>：" + hrf + "</p>";
                }
            }
            return Info;
        }

        /// <summary>
        /// 访客留言
        /// </summary>
        public string GetMsgInfo()
        {
            string MsgInfo = string.Empty;
            //根据隐私设置进行判断输出内容
            SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
            // Messages are shown only if PrivacyLeaveWord allows the viewer. Otherwise the result
            // is empty.
            if (CheckSpace(mdl.PrivacyLeaveWord))
            {
                // Only the first page of 6 messages is fetched, filtered by @Receiver equal to the
                // owner's id.
                int iPageNo = 1, iPageSize = 6, TotalCount = 0, TotalPageCount = 0;
                SollaDor.Model.SqlConditionInfo[] mContion = new SollaDor.Model.SqlConditionInfo[1];
                mContion[0] = new SollaDor.Model.SqlConditionInfo("@Receiver", uID, TypeCode.Int32);
                DataTable data = SollaDor.Home.UtilPage.GetPage("leaveword_aspx", iPageNo, iPageSize, out TotalCount, out TotalPageCount, mContion);
                for (int iNum = 0; iNum < data.Rows.Count; iNum++)
                {
                    MsgInfo = MsgInfo + "<li class=\"nl\"  id=\"book_li_" + data.Rows[iNum]["ID"].ToString() + "\">";
                    MsgInfo = MsgInfo + "<div  class=\"nl body-m-left image\">";
                    MsgInfo = MsgInfo + "<a href=\"../user/" + SollaDor.Common.Public.URLWrite("", "r", data.Rows[iNum]["SendID"].ToString()) + "\"><img style=\"width:48px;height:48px;\" src=\"" + GetHeadImage(Convert.ToInt32(data.Rows[iNum]["SendID"].ToString()), Head.Small) + "\" /> </a>";
                    MsgInfo = MsgInfo + "</div>";
                    MsgInfo = MsgInfo + "<div class=\"nl body-m-right\">";
                    MsgInfo = MsgInfo + "<div class=\"nl hdtitle s97\">";
                    string Del = string.Empty;
                    string ReContent = string.Empty;
                    string mail = string.Empty;
                    // Only the owner gets delete, reply and message links for each message.
                    if (GetUserID() == uID)//具有删除权限
                    {
                        Del = "<a href=\"javascript:void(0);\" onclick=\"javascript:Confirm(this,'<ul><li>确定要删除留言吗？删除留言将删除回复！</li></ul>','删除留言',function(){delbook('" + data.Rows[iNum]["ID"].ToString() + "','" + data.Rows[iNum]["RecID"].ToString() + "')})\">删除</a>";
                        ReContent = "<a href=\"" + rooDir + "/home/gbook?r=" + data.Rows[iNum]["SendID"].ToString() + "\">回复(" + data.Rows[iNum]["ReplayCount"].ToString() + ")</a>&nbsp;";
                        mail = "<a href=\"javascript:void(0);\" onclick=\"mailto('"
                            + data.Rows[iNum]["SendID"].ToString() + "','')\">发消息</a>&nbsp;";
                    }
                    // Logged-in viewers also get a view-replies link. The conversation link is
                    // shown to everyone. The element ids carry the message ID.
                    MsgInfo = MsgInfo + "  <a href=\"../user/" + SollaDor.Common.Public.URLWrite("", "r", data.Rows[iNum]["SendID"].ToString()) + "\">" + data.Rows[iNum]["UserName"].ToString()
                        + "</a><span class=\"tshow\">(" + data.Rows[iNum]["Name"].ToString() + ")</span>  " + ReContent + " " + mail + " " + Del +
                        (GetUserID() == 0 ? "" : " <a href=\"javascript:void(0);\" onclick=\"replaybook('" + data.Rows[iNum]["ID"] + "','" + data.Rows[iNum]["SendID"] + "','" + data.Rows[iNum]["RecID"] + "')\">查看回复</a>") +
                        " <a href=\"../home/gbook?s="+data.Rows[iNum]["SendID"].ToString() + "&r=" + data.Rows[iNum]["RecID"].ToString() + "&a=record\">对话录</a> <span class=\"tshow\">" + SollaDor.Common.Public.getTimeEXPINSpan(System.DateTime.Parse(data.Rows[iNum]["PostTime"].ToString())) + "</span>";
                    MsgInfo = MsgInfo + "</div>";
                    MsgInfo = MsgInfo + "<div class=\"nl content s97\" style=\"padding:6px;\">";
                    // Message content goes through CheckSma before insertion. The sender name is
                    // inserted as stored.
                    MsgInfo = MsgInfo + SollaDor.Common.Public.CheckSma(data.Rows[iNum]["Content"].ToString());
                    MsgInfo = MsgInfo + "</div>";
                    MsgInfo = MsgInfo + "<div class=\"repbook\" id=\"repay_book_" + data.Rows[iNum]["ID"].ToString() + "\" style=\"display:none;\">"
                        + "</div>";
                    MsgInfo = MsgInfo + "</div>";
                    MsgInfo = MsgInfo + "</li>";
                }
            }
            return MsgInfo;
        }

        /// <summary>
        /// 取消好友或者分享
        /// </summary>
        /// <param name="fg">true=删除好友，false=分享</param>
        /// <returns></returns>
        public string DeShareFriend(bool fg)
        {
            string list = string.Empty;
            if (fg)//删除
            {
                if (IsFriend == 2)
                {
                    list = list + "<span class=\"delb\"><a href=\"javaScript:DelFriend(" + uID + ");\">删除</a></span>";
                }
            }
            else//分享
            {
                if (uID != GetUserID())
                {
                    if (IsFriend == 2)
                    {
                        // The name is escaped with JsAttr and then has "%" turned into "%25",
                        // because it sits inside a javascript: URL.
                        list = list + "<span class=\"share\"><a href=\"javascript:ShowShareDiv(6," + uID + ",'" + SollaDor.Common.Input.JsAttr(userName).Replace("%", "%25") + "','','','" + GetUserID() + "');\">分享</a></span>";
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 电影
        /// </summary>
        /// <returns></returns>
        public string GetMovieInfo()
        {
            //根据隐私设置进行判断输出内容
            if (GetUserID() != uID)
            {
                SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
                // A visitor denied by PrivacyMovies gets an empty string, and MovieCount stays 0.
                if (!CheckSpace(mdl.PrivacyMovies))
                {
                    return string.Empty;
                }
            }
            string MovieInfo = string.Empty;
            DataTable data = sp.getUserInfo(uID, 5);//电影
            if (data != null && data.Rows.Count > 0)
            {
                SollaDor.Home.Movie mv = new SollaDor.Home.Movie();
                MovieCount = data.Rows.Count;
                data.Columns.Add("Type", typeof(string));
                int calNum = data.Rows.Count;
                // MovieCount is the total row count, but at most 5 movies are rendered, each with
                // a poster path under rooDir and a synopsis cut to 50 by GetSubString.
                if (calNum > 5) { calNum = 5; }
                for (int iNum = 0; iNum < calNum; iNum++)
                {
                    MovieInfo = MovieInfo + "<li class=\"sp_nl\"><div class=\"sp_m1_nl\"><a  href=\"" + rooDir + "/home/movie/movie.aspx?ID=" + data.Rows[iNum]["MovieID"].ToString()
                            + "\"><img src=\"" + rooDir + "/" + data.Rows[iNum]["PosterFile"].ToString() + "\" alt=\"" +
                            data.Rows[iNum]["Title"].ToString() + "\" align=\"left\" style=\"width:70px;height:100px\" /></a></div>";
                    MovieInfo = MovieInfo + "<div class=\"sp_m1_nr\"><div class=\"sp_bold\"><a href=\"" + rooDir + "/home/movie/movie.aspx?Id=" +
                        data.Rows[iNum]["MovieID"].ToString() + "\">" + data.Rows[iNum]["title"].ToString() + "</a>";
                    MovieInfo = MovieInfo + " </div>";
                    MovieInfo = MovieInfo + "<div class=\"film_content\">"
                                    + SollaDor.Common.Input.GetSubString(data.Rows[iNum]["gut"].ToString(), 50)
                                    + " <a href=\"" + rooDir + "/home/movie/movie.aspx?Id=" + data.Rows[iNum]["MovieID"].ToString() + "#comment\">评论</a></div></div></li>";
                    
                }
            }
            data.Clear();
            data.Dispose();
            return MovieInfo;
        }

        /// <summary>
        /// Maps a rating value to an icon span: "-1" not interested, "0" want to see, "1" to "5"
        /// star levels. Any other value gives an empty string.
        /// </summary>
        protected string GetCSS(object type)
        {
            string css = "";
            switch (type.ToString())
            {
                case "-1": css = "<span class=\"movie-notinterested\"></span>"; break;
                case "0": css = "<span class=\"movie-wannasee\"></span>"; break;
                case "1": css = "<span class=\"rate-star rate-star1\"></span>"; break;
                case "2": css = "<span class=\"rate-star rate-star2\"></span>"; break;
                case "3": css = "<span class=\"rate-star rate-star3\"></span>"; break;
                case "4": css = "<span class=\"rate-star rate-star4\"></span>"; break;
                case "5": css = "<span class=\"rate-star rate-star5\"></span>"; break;
            }
            return css;
        }

        /// <summary>
        /// 群
        /// </summary>
        /// <returns></returns>
        public string GetGroupInfo()
        {
            if (GetUserID() != uID)//根据隐私设置进行判断输出内容
            {
                SollaDor.Model.PrivacyInfo mdl = us.GetPrivacy(uID);
                if (!CheckSpace(mdl.PrivacyGroup))
                {
                    return string.Empty;
                }
            }
            string GroupInfo = string.Empty;
            DataTable data = sp.getUserInfo(uID, 4);//群
            if (data != null && data.Rows.Count > 0)
            {
                GroupCount = data.Rows.Count;
                int calNum = data.Rows.Count;
                // At most 30 groups are rendered and GroupCount keeps the full total. A separator
                // follows every rendered name except the last one shown.
                if (calNum > 30) { calNum = 30; }
                GroupInfo += "<p class=\"qunzu\">";
                for (int iNum = 0; iNum < calNum; iNum++)
                {
                    if ((iNum + 1) != calNum)
                    {
                        GroupInfo = GroupInfo + "<a href=\"" + rooDir + "/home/group/group.aspx?GroupID=" + data.Rows[iNum]["GroupID"].ToString() + "\">" + HttpUtility.HtmlEncode(data.Rows[iNum]["GroupName"].ToString()) + "</a>，";
                    }
                    else
                    {
                        GroupInfo = GroupInfo + "<a href=\"" + rooDir + "/home/group/group.aspx?GroupID=" + data.Rows[iNum]["GroupID"].ToString() + "\">" + HttpUtility.HtmlEncode(data.Rows[iNum]["GroupName"].ToString()) + "</a>";
                    }
                }
                GroupInfo += "</p>";
            }
            data.Clear();
            data.Dispose();
            return GroupInfo;
        }

        protected string DynList(int Num)
        {
            List<SollaDor.Model.UserLogInfo> userLogs = null;
            #region //获取
            // Num comes from the HomedynNumber config. The owner's log entries are fetched by
            // DynlistID.
            userLogs = uHome.DynlistID(uID, Num, string.Empty);
            #endregion
            string strDyn = string.Empty;
            string retValue = string.Empty;
            if (userLogs == null || userLogs.Count < 1)
            {
                retValue = "<ul></ul>\r";
            }
            else
            {
                #region //好友动态
                string lastDay = string.Empty;
                bool isBefore = false;
                foreach (SollaDor.Model.UserLogInfo mDyn in userLogs)
                {
                    // Each entry is rendered relative to the viewer. Entries that parse to an
                    // empty string are skipped and do not affect the day headers.
                    string _retValue = SollaDor.Home.ParseUserLog.Parse(mDyn, GetUserID());
                    if (_retValue != string.Empty)//有摘要
                    {
                        DateTime dt = DateTime.Now;
                        string DayStr = string.Empty;
                        //这是用于显示天数
                        if (lastDay != mDyn.LogTime.ToString("MM-dd"))
                        {
                            if (mDyn.LogTime.ToString("MM-dd") == dt.ToString("MM-dd"))
                            {
                                DayStr = "<li class=\"dyncli\"><span class=\"legend\">今天</span></li>";
                            }
                            else if (mDyn.LogTime.ToString("MM-dd") == dt.AddDays(-1).ToString("MM-dd"))
                            {
                                DayStr = "<li class=\"dyncli\"><span class=\"legend\">昨天</span></li>";
                            }
                            else if (mDyn.LogTime.ToString("MM-dd") == dt.AddDays(-2).ToString("MM-dd"))
                            {
                                DayStr = "<li class=\"dyncli\"><span class=\"legend\">前天</span></li>";
                            }

                            else
                            {
                                if (!isBefore)
                                {
                                    DayStr = "<li class=\"dyncli\"><span class=\"legend\">更早</span></li>";
                                    isBefore = true;
                                }
                            }
                        }
                        else
                        {
                            DayStr = string.Empty;
                        }
                        strDyn += DayStr;

                        strDyn += "<li class=\"ico-" + mDyn.DynType + "\">" + _retValue + "</li>\r";

                        // The placeholder is replaced right after each append. Each entry's
                        // {UserHeadPic} therefore gets the head image of the user id in that
                        // entry's infoarr.
                        if (strDyn.IndexOf("{UserHeadPic}") > -1)//{UserHeadPic}
                            strDyn = strDyn.Replace("{UserHeadPic}", "<a href=\"../user/" + SollaDor.Common.Public.URLWrite("", "r", mDyn.infoarr) + "\"><img src=\"" + GetHeadImage(Convert.ToInt32(mDyn.infoarr), Head.Small) + "\" style=\"width:48px;\" /></a>");
                        strDyn = strDyn.Replace("{CloseDyn}", string.Empty);
                        lastDay = mDyn.LogTime.ToString("MM-dd");
                    }
                }

                retValue = "<ul>" + strDyn + "</ul>\r";
                // {Email} is removed and {sUserID} becomes the viewer's id across the whole list.
                // The list then goes through CheckSma like the other user text.
                retValue = retValue.Replace("{Email}", "");
                retValue = retValue.Replace("{sUserID}", GetUserID().ToString());
                #endregion
            }
            return SollaDor.Common.Public.CheckSma(retValue); ;
        }

        /// <summary>
        /// 快捷操作的菜单
        /// </summary>
        /// <returns></returns>
        protected string GetItem()
        {
            // Builds ten fixed links to the owner's sections, each opening in a new window. None
            // depend on privacy or on who is viewing.
            string Item = string.Empty;
            Item = Item + "<li><a href=\"" + rooDir + "/home/mood?r=" + uID + "\" target=\"_blank\">心情</a></li>";//心情网址
            Item = Item + "<li><a href=\"" + rooDir + "/home/blog?r=" + uID + "\" target=\"_blank\">日记</a></li>";//日记
            Item = Item + "<li><a href=\"" + rooDir + "/home/album?r=" + uID + "\" target=\"_blank\">相册</a></li>";//相册
            Item = Item + "<li><a href=\"" + rooDir + "/home/group/my.aspx?r=" + uID + "&a=creat\" target=\"_blank\">群组</a></li>";
            Item = Item + "<li><a href=\"" + rooDir + "/home/share?r=" + uID + "\" target=\"_blank\">分享</a></li>";
            Item = Item + "<li><a href=\"" + rooDir + "/home/bill?r=" + uID + "\" target=\"_blank\">账本</a></li>";
            Item = Item + "<li><a href=\"" + rooDir + "/home/movie?r=" + uID + "\" target=\"_blank\">电影</a></li>";
            Item = Item + "<li><a href=\"" + rooDir + "/home/vote?r=" + uID + "\" target=\"_blank\">投票</a></li>";
            Item = Item + "<li><a href=\"" + rooDir + "/home/gbook?r=" + uID + "\" target=\"_blank\">留言</a></li>";
            Item = Item + "<li><a href=\"" + rooDir + "/home/friend?r=" + uID + "\" target=\"_blank\">朋友</a></li>";
            return Item;
        }




    }
}
