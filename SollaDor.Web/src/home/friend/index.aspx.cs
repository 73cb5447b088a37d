/*
 * Lists the friends of a member, chosen by ?r or else the signed-in viewer, with group and network
 * navigation. Page_Load fixes myid, and a display name for another member, before GetFriendClass
 * and BindData run; the closing DataBind resolves markup expressions against fields set along the
 * way. GetFriendClass always reads the viewer's own groups, while BindData and DisStat work on
 * myid. BindData fetches a page of friends through one of three GetList calls and hands the
 * network counts it gets back to DisStat.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using System.Collections.Generic;

namespace SollaDor.Web.home.friend
{
    public class index : BasePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl friendclass;
        protected Literal LtrCount;
        protected Repeater RptData;
        protected HtmlGenericControl DivPage;
        protected HtmlGenericControl friends_filter;
        protected HtmlGenericControl FriendcName;
        protected HtmlGenericControl UlStatNet;

        private Friend frd;
        /// <summary>
        /// Cleared by DisStat when a network entry is marked current.
        /// </summary>
        protected bool bsel = true;
        protected int myid;
        protected string schname = string.Empty;
        protected string appt = "我";
        protected string userName = "我的";
        protected void Page_Load(object sender, EventArgs e)
        {
            /*str format
                 * page.aspx?c=class_id 分组
                 * page.aspx?a=network&n=1 分网络
                 * page.aspx?a=search __ __ __ 搜索好友
                 * */
            frd = new Friend();
            string uid = Request.QueryString["r"];
            if (!string.IsNullOrEmpty(uid))
            {
                // A non-numeric r makes int.Parse throw; the privacy check then runs against the
                // viewer's id.
                myid = int.Parse(uid);
                if (!PrivacyAvailable(EnumPrivacyType.Friend, GetUserID(), myid))
                {
                    PageError("用户的隐私设置，你无法查看", "javascript:history.back();");
                }
                User user = new User();
                UserInfo userinfo = user.GetUserInfo(myid);

                // Only for another member is the default first-person label swapped for their
                // username.
                if (myid != GetUserID())
                {
                    UserInfo model = new UserInfo();
                    model = user.GetUserInfo(myid);
                    userName = model.Username;
                }
            }
            else
            {
                if (GetUserID() == 0)
                {
                    if (string.IsNullOrEmpty(uid))
                    {
                        PageError("请登录后查看。", "javascript:history.back();");
                    }
                }
                myid = GetUserID();
            }

            GetFriendClass();

            BindData();
            this.DataBind();
        }

        /// <summary>
        /// Builds two views of the same groups: a select for friendclass and a sidebar list for
        /// FriendcName. The entry whose id equals ?c as a string is marked selected or current; c=0
        /// marks the ungrouped entry, and no c marks the all-friends entry.
        /// </summary>
        protected void GetFriendClass()
        {
            /* 载入分组信息 */
            string fclass = Request.QueryString["c"];
            string fc = "<select ID=\"fClass\" onchange=\"getFValue(this);\">";
            string fc1 = string.Empty;
            fc += "<option value=\"\">选择好友分类...</option>";
            if (fclass == "0")
            {
                fc += "<option value=\"0\" selected>未分组(" + frd.GetUnClassFriend(GetUserID()) + ")</option>";
            }
            else
            {
                fc += "<option value=\"0\">未分组(" + frd.GetUnClassFriend(GetUserID()) + ")</option>";
            }
            IDataReader r = frd.GetFriendClass(GetUserID());
            while (r.Read())
            {
                string fecount = r["FCount"].ToString();
                string cid = r["ID"].ToString();
                string cname = HttpUtility.HtmlEncode(r["CName"].ToString());
                // The name sits in a JavaScript string inside an HTML attribute, so it is
                // JS-escaped first and HTML-encoded last; the browser removes the HTML layer
                // before the script parses it.
                string cnameJs = HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(r["CName"].ToString()));
                if (fclass == cid)
                {
                    fc1 = fc1 + "<li class=\"current\" id=\"li_list_" + cid + "\" onmouseover=\"showEdit('" + cid + "',0)\" onmouseout=\"showEdit('" + cid + "',1)\"><a href=\"/home/friend/?c=" + cid + "\">" + cname + "(" + fecount + ") &nbsp; <span style=\"display:none;\" id=\"edit_" + cid + "\" onclick=\"aedit('" + cid + "','" + cnameJs + "');return false;\" class=\"c999\">编辑</span></a></li>\r\n";
                    fc += "<option value=\"" + cid + "\" selected>" + cname + "(" + fecount + ")</option>\r\n";
                }
                else
                {
                    fc += "<option value=\"" + cid + "\">" + cname + "(" + fecount + ")</option>\r\n";
                    fc1 = fc1 + "<li onmouseover=\"showEdit('" + cid + "',0)\" id=\"li_list_" + cid + "\"  onmouseout=\"showEdit('" + cid + "',1)\"><a href=\"/home/friend/?c=" + cid + "\">" + cname + "(" + fecount + ") &nbsp; <span style=\"display:none;\" id=\"edit_" + cid + "\" onclick=\"aedit('" + cid + "','" + cnameJs + "');return false;\" class=\"c999\">编辑</span></a></li>\r\n";
                }
            }
            fc += "</select>";
            // Closed once every group row has been read; the ungrouped counts below query again.
            r.Close();
            string newfc = string.Empty;
            if (fclass == string.Empty || fclass == null)
            {
                newfc = "<li class=\"current\"><a href=\"../friend\">所有好友</a></li>";
            }
            else
            {
                newfc = "<li><a href=\"../friend\">所有好友</a></li>";
            }
            string newfc1 = string.Empty;
            if (fclass == "0")
            {
                newfc1 = "<li class=\"current\"><a href=\"../friend?c=0\">未分组(" + frd.GetUnClassFriend(GetUserID()) + ")</a></li>";
            }
            else
            {
                newfc1 = "<li><a href=\"../friend?c=0\">未分组(" + frd.GetUnClassFriend(GetUserID()) + ")</a></li>";
            }
            friendclass.InnerHtml = fc;
            // Sidebar order is all friends, ungrouped, each group, then the manage-groups link.
            FriendcName.InnerHtml = newfc + newfc1 + fc1 + "<li><a href=\"../friend/group.aspx\" class=\"c999\">管理分组</a></li>";
        }

        /// <summary>
        /// Renders one link per network with its friend count, each keeping r=myid so the links
        /// stay on the same member; a null dictionary leaves UlStatNet unchanged.
        /// </summary>
        private void DisStat(Dictionary<NetworkInfo, int> st)
        {
            if (st != null)
            {
                string n = Request.QueryString["n"];
               StringBuilder fc = new StringBuilder();
                fc.Append("<li><a href=\"../friend?r=" + myid + "\">所有好友</a></li>");
                foreach (KeyValuePair<NetworkInfo, int> p in st)
                {
                    fc.Append("<li");
                    // An entry is current only when the page is in network mode and n equals that
                    // network's id.
                    if ((Request.QueryString["a"] == "network") && (n == p.Key.ID.ToString()))
                    {
                        bsel = false;
                        fc.Append(" class=\"current\"");
                    }
                    fc.Append("><a href=\"../friend/?r=" + myid + "&a=network&n=" + p.Key.ID + "\">" + p.Key.Name + " (" + p.Value + ")</a></li>");
                }
                this.UlStatNet.InnerHtml = fc.ToString();
            }
        }

        protected void BindData()
        {
            int pageCount, recordCount;
            // The default page is 1; a Page value is converted, so a non-numeric one throws.
            int pageNow = 1;
            if (Request.QueryString["Page"] is null == false)
            {
                pageNow = Convert.ToInt32(Request.QueryString["Page"]);
            }

            string fclass = Request.QueryString["c"];
            // This is the group filter passed to GetList: '#0' when c is missing or not an
            // integer, '#1' for c=0, else the id itself, so ?c=5 gives '5'.
            string fClassID = "#0";
            if (Input.IsInteger(fclass))
            {
                if (fclass == "0")
                {
                    fClassID = "#1";
                }
                else
                {
                    fClassID = fclass;
                }
            }
            string strUrlFormat = "../friend/";
            IList<SollaDor.Model.FriendInfo> list = null;
            System.Collections.Generic.Dictionary<NetworkInfo, int> stat = null;
            // The mode name is matched case-insensitively and needs n. Network mode parses n as a
            // network id; search mode takes n as the name to look for. Either mode adds itself to
            // the paging URL so later pages keep the filter.
            if (Request.QueryString["a"] is null == false && Request.QueryString["a"].ToLower() == "network"
                && Request.QueryString["n"] is null == false)
            {
                list = frd.GetList(pageNow, 20, out pageCount, out recordCount, myid, int.Parse(Request.QueryString["n"]), null, fClassID, out stat);
                strUrlFormat = strUrlFormat + "?a=network&n=" + Request.QueryString["n"];
            }
            else if (Request.QueryString["a"] is null == false && Request.QueryString["a"].ToLower() == "search"
                && Request.QueryString["n"] is null == false)
            {
                schname = Request.QueryString["n"];
                list = frd.GetList(pageNow, 20, out pageCount, out recordCount, myid, 0, schname, fClassID, out stat);
                strUrlFormat = strUrlFormat + "?a=search&n=" + Input.URLEncode(schname);
            }
            else
            {
                // Plain listing with no network and no name.
                list = frd.GetList(pageNow, 20, out pageCount, out recordCount, myid, 0, null, fClassID, out stat);
            }
            // stat comes from whichever GetList call ran, so DisStat always sees the counts for
            // this request.
            DisStat(stat);

            RptData.DataSource = list;
            RptData.DataBind();

            // The count label shows pageCount as GetList returns it.
            this.LtrCount.Text = pageCount.ToString();
            // The navigator appears only when pageCount exceeds 20; otherwise the paging block is
            // hidden.
            if (pageCount > 20)
            {

                DivPage.InnerHtml = PageNavigator.Pagination(pageNow, recordCount, strUrlFormat);
            
            }
            else
            {
                DivPage.Visible = false;
            }
        }

        /// <summary>
        /// Null or blank content gives an empty string; otherwise the HTML-filtered text goes
        /// through CheckSma and is followed by a relative time, which requires tm to be a DateTime.
        /// </summary>
        protected string ShowLastMiniBlog(object con, object tm)
        {
            if (con != null && con.ToString().Trim() != string.Empty)
            {
                return Public.CheckSma(Input.FilterHTML(con.ToString())) + " <span class=\"time\">" + Public.getTimeSpan((DateTime)tm) + "</span>";
            }
            else
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Non-integer values are shown with degree 0, but the raw value still goes in brackets: 3
        /// gives ShowDfe(3) + '(3)'. A null fdr throws on ToString.
        /// </summary>
        protected string ShowFDegree(object fdr)
        {
            string showfdr = string.Empty;
            if (Input.IsInteger(fdr.ToString()))
            {
                showfdr = Public.ShowDfe(Convert.ToInt32(fdr.ToString()));
            }
            else
            {
                showfdr = Public.ShowDfe(0);
            }
            return showfdr + "(" + fdr.ToString() + ")";
        }
    }
}
