/*
 * Renders the limited view of another user's space for a visitor who is not that user's friend.
 * Page_Load resolves the owner uID from r and redirects to the full space page when the owner is
 * the viewer or already a friend. It reports an error for unknown users, then fills protected
 * string fields with profile details, action links, recent mood entries and friends. IsFriends
 * must run before GetDZ, because the relation code it stores picks the friend-request item.
 * GetUserInfo must also run before GetDZ and quanR, since it sets userName and Photo1, which they
 * use.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Config;
using SollaDor.UI;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.ApiInterface;


namespace SollaDor.Web.user
{
    public class search : SollaDor.UI.Page.BasePage
    {
        protected HtmlGenericControl ptitle;

        private Friend frd = new Friend();
        private User us = new User();
        private Space sp = new Space();
        private UserInfo mdl = new UserInfo();

        /// <summary>
        /// uID is the space owner being viewed. Every getUserInfo call and every built link uses
        /// it.
        /// </summary>
        protected int uID = 0;
        protected string r = string.Empty;
        protected string userName = string.Empty;
        protected string Photo = string.Empty;
        protected string Photo1 = string.Empty;
        protected string Click = string.Empty;
        protected string integral = string.Empty;
        protected string inteyb = string.Empty;

        /// <summary>
        /// IsFriend holds Friend.GetRelation's code for viewer and owner. In GetDZ, 3 adds a
        /// waiting item and sets isAddFriend, and 4 links to the friend request page. CheckSpace
        /// treats 2 as friendship.
        /// </summary>
        protected int IsFriend = 0;
        protected string dongz = string.Empty;
        protected string gGetUserInfo = string.Empty;

        protected string LastMini = string.Empty;
        protected string MiniList = string.Empty;
        protected string BlogNum = string.Empty;

        protected string FriendNum = string.Empty;
        protected string FriendList = string.Empty;
        protected string Network = string.Empty;
        protected bool isAddFriend = false;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A numeric r picks the owner; anything else falls back to the viewer and so meets the
            // redirect below. For example, r=abc for viewer 7 gives uID 7 and an immediate
            // redirect to 7's own space page.
            r = Request.QueryString["r"];

            if (Input.IsInteger(r))
            {
                uID = Convert.ToInt32(r);
            }
            else
            {
                uID = GetUserID();
            }
            if (uID == GetUserID())
            {
                // The one-argument Response.Redirect ends the request, so the later steps run only
                // for other users.
                Response.Redirect(rooDir + "/user/" + SollaDor.Common.Public.URLWrite("","r",uID.ToString()));
            }
            if (!us.CheckUser(uID))
            {
                PageError("访问发生了错误", rooDir + "/home");
            }
            IsFriends();
            // An existing friendship means the full space page applies, so the viewer is sent
            // there.
            if (frd.IsFriends(GetUserID(), uID))
            {
                Response.Redirect(rooDir + "/user/" + SollaDor.Common.Public.URLWrite("","r",uID.ToString()));
            }
            gGetUserInfo = GetUserInfo();
            dongz = GetDZ();
            MiniList = GetBlogInfo();
            FriendList = GetFriendInfo();

        }

        /// <summary>
        /// Reads the profile row with selector 0. It sets userName, the title, two avatar sizes and
        /// the counters, then returns one HTML line for each non-empty profile field, with stored
        /// text encoded. Click, integral and inteyb keep their empty defaults unless the column
        /// holds an integer.
        /// </summary>
        public string GetUserInfo()
        {
            string Info = string.Empty;
            DataTable dt = sp.getUserInfo(uID, 0);
            if (dt != null && dt.Rows.Count > 0)
            {
                userName = dt.Rows[0]["UserName"].ToString();
                ptitle.InnerText = userName + "的空间，您无法完全查看！";
                Photo = GetHeadImage(uID, 3);
                Photo1 = GetHeadImage(uID, 2);

                if (Input.IsInteger(dt.Rows[0]["Click"].ToString()))
                {
                    Click = dt.Rows[0]["Click"].ToString();
                }
                if (Input.IsInteger(dt.Rows[0]["integral"].ToString()))
                {
                    integral = dt.Rows[0]["integral"].ToString();
                }
                if (Input.IsInteger(dt.Rows[0]["inteyb"].ToString()))
                {
                    inteyb = dt.Rows[0]["inteyb"].ToString();
                }

                dt.Columns.Add("Info", typeof(string));
                // The network link uses the URL-encoded Pro column but displays Province.
                if (dt.Rows[0]["Province"].ToString() != "")
                {
                    Network = "<a href=\"" + rooDir + "/home/network/?r=" + HttpUtility.UrlEncode(dt.Rows[0]["Pro"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[0]["Province"].ToString()) + "</a>";
                }
                if (dt.Rows[0]["Sex"].ToString() != "")
                {
                    Info += "<div class=\"baseuserinfo\"><label class=\"f-info\">性别：</label>" + HttpUtility.HtmlEncode(dt.Rows[0]["Sex"].ToString()) + "</div>";
                }
                if (dt.Rows[0]["Constellation"].ToString() != "")
                {
                    Info += "<div class=\"baseuserinfo\"><label class=\"f-info\">星座：</label>" + HttpUtility.HtmlEncode(dt.Rows[0]["Constellation"].ToString()) + "</div>";
                }
                string BirthdayString = string.Empty;
                if (!string.IsNullOrEmpty(dt.Rows[0]["Birthday"].ToString())
                    && Input.IsDate(dt.Rows[0]["Birthday"].ToString()))
                {
                    DateTime Birthday = DateTime.Parse(dt.Rows[0]["Birthday"].ToString());
                    // BirthidayDisplay chooses the format: 0 gives the full date, 1 gives month
                    // and day, and 2 gives the year only. Any other value leaves BirthdayString
                    // empty, so no birthday line is added. For example, a birthday of 4 May 1990
                    // with setting 1 gives 5月4日.
                    switch (dt.Rows[0]["BirthidayDisplay"].ToString())
                    {
                        case "0":
                            BirthdayString = Birthday.Year + "年" + Birthday.Month + "月" + Birthday.Day + "日";
                            break;
                        case "1":
                            BirthdayString = Birthday.Month + "月" + Birthday.Day + "日";
                            break;
                        case "2":
                            BirthdayString = Birthday.Year + "年";
                            break;
                    }
                }
                if (BirthdayString != string.Empty)
                {
                    Info += "<div class=\"baseuserinfo\"><label class=\"f-info\">生日：</label>" + BirthdayString + "</div>";
                }
                if (dt.Rows[0]["Province"].ToString() != "")
                {
                    Info += "<div class=\"baseuserinfo\"><label class=\"f-info\">所在地：</label>" + HttpUtility.HtmlEncode(dt.Rows[0]["Province"].ToString()) + " " + HttpUtility.HtmlEncode(dt.Rows[0]["City"].ToString()) + "</div>";
                }
                if (dt.Rows[0]["HomeProv"].ToString() != "")
                {
                    Info += "<div class=\"baseuserinfo\"><label class=\"f-info\">家乡：</label>" + HttpUtility.HtmlEncode(dt.Rows[0]["HomeProv"].ToString()) + " " + HttpUtility.HtmlEncode(dt.Rows[0]["HomeCity"].ToString()) + "</div>";
                }
                if (dt.Rows[0]["VocName"].ToString() != "")
                {
                    Info += "<div class=\"baseuserinfo\"><label class=\"f-info\">行业：</label>" + HttpUtility.HtmlEncode(dt.Rows[0]["VocName"].ToString()) + "</div>";
                }

                // These lines appear whenever the value is non-empty, even when it is not an
                // integer, unlike the counter fields set above.
                if (dt.Rows[0]["integral"].ToString() != "")
                {
                    Info += "<div class=\"baseuserinfo\"><label class=\"f-info\">积分：</label>" + HttpUtility.HtmlEncode(dt.Rows[0]["integral"].ToString()) + "</div>";
                }
                if (dt.Rows[0]["inteyb"].ToString() != "")
                {
                    Info += "<div class=\"baseuserinfo\"><label class=\"f-info\">" + UiConfig.gName + "：</label>" + HttpUtility.HtmlEncode(dt.Rows[0]["inteyb"].ToString()) + "</div>";
                }
            }
            dt.Clear();
            dt.Dispose();
            return Info;

        }

        /// <summary>
        /// Builds the action list items. For another user, it adds the photo-tag link, private
        /// message and greeting, which uses the JS-escaped name and avatar. It adds a gift link
        /// when the owner's XML settings give isOpenGift "1", plus an item chosen by IsFriend. When
        /// uID is the viewer, it offers profile editing instead.
        /// </summary>
        public string GetDZ()
        {
            string ret = string.Empty;
            string user = string.Empty;


            if (uID != GetUserID())
            {
                PrivacyInfo Privacy = us.GetPrivacy(uID);

                ret = quanR();
                ret += "<li><a href=\"" + rooDir + "/home/mail/to.aspx?userid=" + uID + "\">发送私信</a></li>";
                ret += "<li><a href=\"javascript:\" onclick=\"javascript:Greet('" + uID + "','" + Input.JsAttr(userName) + "','" + Input.JsAttr(Photo1) + "');\">打招呼</a></li>";

                // Per-user settings are read from a file named after uID. getXML is passed "0" and
                // 1 with the key, and only a result of "1" shows the gift link.
                string xmlFile = "~/user/config/xml/" + uID.ToString() + ".xml";
                if (Public.getXML(xmlFile, "isOpenGift", "0", 1) == "1")
                {
                    ret += "<li><a href=\"" + rooDir + "/home/gift?r=" + uID.ToString() + "&uName=" + Input.URLEncode(userName) + "\">给他送礼物</a></li>";
                }
                if (IsFriend == 3)
                {
                    ret += "<li>等待好友验证</li>";
                    isAddFriend = true;
                }
                else if (IsFriend == 4)
                {
                    ret += "<li><a href=\"" + rooDir + "/home/friend/req.aspx\">处理好友请求</a></li>";
                }

            }
            else
            {
                ret = quanR();
                ret += "<li><a href=\"" + rooDir + "/home/space/edit.aspx\">编辑我的资料</a></li>";
            }

            return ret;
        }
        protected void IsFriends()
        {
            // IsFriend is fetched only when viewing someone else; otherwise it stays 0.
            if (GetUserID() != uID)
            {
                Friend m = new Friend();
                IsFriend = m.GetRelation(GetUserID(), uID);     //0;没有关系 第二个值是对方
            }
        }
        /// <summary>
        /// Maps a privacy level to whether the viewer may see the content. 0 allows everyone, 1
        /// allows friends or anyone CheckSameNet accepts, 2 allows friends or the owner, and 3
        /// allows only the owner. Any other level returns false. For example, level 1 with IsFriend
        /// 0 and no shared network gives false.
        /// </summary>
        public bool CheckSpace(int Privacy)
        {
            bool ret = false;
            switch (Privacy)
            {
                case 0:
                    ret = true;//所有人
                    break;
                case 1:
                    if (IsFriend == 2 || sp.CheckSameNet(GetUserID(), uID))
                    {
                        ret = true;//同一学校或者同一好友
                    }
                    break;
                case 2:
                    if (IsFriend == 2 || uID == GetUserID())
                    {
                        ret = true;//私人界别
                    }
                    break;
                case 3:
                    if (uID == GetUserID())
                    {
                        ret = true;
                    }
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Loads mood entries with selector 2. BlogNum is the full row count, but at most four rows
        /// are used. Row 0 becomes LastMini with its reply count, and rows 1 to 3 become li items
        /// with a relative time. For example, 6 rows give BlogNum 6, LastMini from row 0 and three
        /// list items.
        /// </summary>
        public string GetBlogInfo()
        {
            string ret = string.Empty;
            DataTable dt = sp.getUserInfo(uID, 2);
            if (dt != null && dt.Rows.Count > 0)
            {
                BlogNum = dt.Rows.Count.ToString();
                dt.Columns.Add("Time", typeof(string));
                int t = dt.Rows.Count;
                if (t > 4)
                    t = 4;
                string s = string.Empty;
                string HomeUrl = string.Empty;
                for (int i = 0; i < t; i++)
                {
                    string Content = Public.CheckSma(dt.Rows[i]["Content"].ToString());             
                    if (i == 0)
                    {
                        LastMini = "" + Content + " <a id=\"addcomment\"  href=\"" + rooDir + "/home/mood/?mid=" + dt.Rows[i]["ID"] + "#re_" + dt.Rows[i]["ID"] + "\">回复(" + dt.Rows[i]["MCount"] + ")</a>";
                        continue;
                    }
                    dt.Rows[i]["Time"] = Public.getTimeSpan(Convert.ToDateTime(dt.Rows[i]["PostTime"].ToString()));
                    ret += "<li>" + Content + " <a id=\"addcomment\"  href=\"" + rooDir + "/home/mood/?mid=" + dt.Rows[i]["ID"] + "#re_" + dt.Rows[i]["ID"] + "\">回复(" + dt.Rows[i]["MCount"] + ")</a>  <span class=\"time\">" + dt.Rows[i]["Time"] + "</span></li>";

                }
             }
            dt.Clear();
            dt.Dispose();
            return ret;
        }
        /// <summary>
        /// Loads the owner's friends with selector 1 and renders at most six avatar links with
        /// encoded names, while FriendNum keeps the full count. For example, 10 friends give
        /// FriendNum 10 and six items.
        /// </summary>
        public string GetFriendInfo()
        {
            string ret = string.Empty;
            DataTable dt = sp.getUserInfo(uID, 1);
            if (dt != null && dt.Rows.Count > 0)
            {
                FriendNum = dt.Rows.Count.ToString();
                int t = dt.Rows.Count;
                if (t > 6)
                    t = 6;
                for (int i = 0; i < t; i++)
                {
                    // The FilePath column is overwritten with GetHeadImage's URL before it is
                    // rendered.
                    dt.Rows[i]["FilePath"] = GetHeadImage(int.Parse(dt.Rows[i]["UserID"].ToString()));
                    ret += "<li><a href=\"" + rooDir + "/user/"+SollaDor.Common.Public.URLWrite("","r",dt.Rows[i]["UserID"].ToString())+"\"><img src=\"" + dt.Rows[i]["FilePath"] + "\" style=\"width:48px;height:48px;\" alt=\"" + HttpUtility.HtmlAttributeEncode(dt.Rows[i]["UserName"].ToString()) + "\"/><span>" + HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString()) + "</span></a></li>";
                }
            }
            dt.Clear();
            dt.Dispose();
            return ret;
        }
        /// <summary>
        /// Returns one li linking to Quan.aspx, with the count taken from the number column of
        /// selector 23, or "0" when no row comes back. The local r shadows the page's r field. The
        /// label wording differs for the owner; otherwise it shows the encoded userName, which
        /// GetUserInfo must already have set.
        /// </summary>
        public string quanR()
        {
            DataTable dt = sp.getUserInfo(uID, 23);
            string r = "0";
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    r = dt.Rows[0]["number"].ToString();
                }
            }
            if (uID == GetUserID())
            {
                //自己
                r = "<li><a href=\"" + rooDir + "/home/album/Quan.aspx?r=" + uID + "\">我被圈的照片(" + r + ")</a></li>";
            }
            else
            {
                //他人
                r = "<li><a href=\"" + rooDir + "/home/album/Quan.aspx?r=" + uID + "\">" + HttpUtility.HtmlEncode(userName) + "被圈的照片(" + r + ")</a></li>";
            }
            return r;
        }

    }
}
