/*
 * Shows a gift box, picked by the query parameter r: gifts the current user received, gifts they
 * sent, or gifts another user received. Page_Load first handles an optional type=del request. It
 * then sets which tab is marked current, and for a numeric r relabels the tab with that user's
 * name, before slist fetches the page of gifts through Gift.ShowGiftList. slist turns every gift
 * into an HTML fragment, looking up the sender and, for sent gifts, the recipient. It binds these
 * to a five-column DataList with a total count and a pager whose links keep r.
 */
using System;
using System.Web;
using System.Data;
using SollaDor.Common;
using SollaDor.Model;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using SollaDor.UI.Control;
using SollaDor.UI.Page;
using SollaDor.Home;

namespace SollaDor.Web.home.gift
{
    public class box : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl isMyGift;
        protected HtmlGenericControl mygift;
        protected HtmlGenericControl sendgift;
        protected HtmlGenericControl msg_succ;
        protected HtmlGenericControl msg_error;
        protected Literal LtrCount;
        protected DataList glistc;
        protected HtmlGenericControl DivPage;

        /// <summary>
        /// The Gift and User instances are shared by Page_Load and slist for deletes, gift lists
        /// and name lookups.
        /// </summary>
        Gift gt = new Gift();
        User us = new User();

        protected void Page_Load(object sender, EventArgs e)
        {
            // A no-cache header and zero expiry keep the browser from reusing an old copy of a
            // list that changes after deletes.
            Response.CacheControl = "no-cache";
            Response.Expires = 0;
            string uid = Request.QueryString["r"];
            string type = Request.QueryString["type"];
            if (type == "del")
            {
                string id = Request.QueryString["id"];
                // Deletion runs only for an integer id, passed together with the current UserID.
                // An id that is not an integer shows msg_error, and a delete that returns 0 or
                // less sets neither message.
                if (SollaDor.Common.Input.IsInteger(id))
                {
                    int r = gt.DelGift(UserID, Convert.ToInt32(id));
                    if (r > 0)
                    {
                        msg_succ.Visible = true;
                        msg_error.Visible = false;
                    }
                }
                else
                {
                    msg_error.Visible = true;
                    msg_succ.Visible = false;
                }
            }
            // A numeric r means another user's received gifts: their name labels the first tab,
            // and isMyGift offers a link back to r=in.
            if (Input.IsInteger(uid))
            {
                //根据uid查询用户，并显示相应的页面内容
                UserInfo ui = new UserInfo();
                ui = us.GetUserInfo(Convert.ToInt32(uid));
                mygift.Attributes.Add("class", "current");
                sendgift.Attributes.Add("class", "");
                mygift.InnerHtml = "<a href=\"../gift/box.aspx?r=" + uid + "\">" + HttpUtility.HtmlEncode(ui.Username) + "收到的礼物</a>";
                isMyGift.InnerHtml = "<a href=\"../gift/box.aspx?r=in\">查看我收到的礼物</a>";
                isMyGift.Attributes.Add("class", "reshow r");
            }
            else
            {
                // Any non-numeric r other than out, including in or a missing value, marks the
                // received tab current.
                if (uid == "out")
                {
                    mygift.Attributes.Add("class", "");
                    sendgift.Attributes.Add("class", "current");
                }
                else
                {
                    mygift.Attributes.Add("class", "current");
                    sendgift.Attributes.Add("class", "");
                }
            }
            // The raw r string is passed on, so ShowGiftList and the pager both see the same
            // value.
            slist(uid);
        }

        protected void slist(string r)
        {
            UserInfo ui = new UserInfo();
            UserInfo ui2 = new UserInfo();
            int sumCount, pageCount;
            int PageIndex = 1;
            if (Request.QueryString["Page"] != null)
                PageIndex = Convert.ToInt32(Request.QueryString["Page"]);
            // Page size is 25 here. ShowGiftList receives r, the current UserID and the page
            // index, and fills sumCount and pageCount.
            DataTable dt = gt.ShowGiftList(r, UserID, PageIndex, 25, out sumCount, out pageCount);
            string url = "box.aspx";
            DataTable rd = new DataTable();
            rd.Columns.Add("d", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                StringBuilder sb = new StringBuilder();
                DataRow dr = rd.NewRow();
                string uid = dt.Rows[i]["SendUserID"].ToString();
                // The sender is looked up for every row, even when the gift is later shown as
                // anonymous.
                ui = us.GetUserInfo(Convert.ToInt32(uid));
                sb.Append("<li>\n");
                sb.Append("<div><img src=\"" + rooDir + "/template/images/gift/" + dt.Rows[i]["pic"].ToString() + "\" title=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["gName"].ToString()) + "\" /></div>\n");
                // Only a message longer than 2 characters turns the gift name into a link that
                // calls showgiftcontent with the gift ID; a shorter one shows the plain name.
                if (dt.Rows[i]["Content"].ToString().Length > 2)
                {
                    sb.Append("<div class=\"pstr reshow bold\"><a href=\"javascript:void(0);\" onclick=\"showgiftcontent('" + dt.Rows[i]["ID"].ToString() + "')\" title=\"有附言，点击查看。\">" + HttpUtility.HtmlEncode(dt.Rows[i]["gName"].ToString()) + "</a></div>\n");
                }
                else
                {
                    sb.Append("<div class=\"pstr bold\">" + HttpUtility.HtmlEncode(dt.Rows[i]["gName"].ToString()) + "</div>\n");
                }
                // For sent gifts the row names the recipient from UserID; in every other view it
                // names the sender according to ptype.
                if (r == "out")
                {
                    ui2 = us.GetUserInfo(Convert.ToInt32(dt.Rows[i]["UserID"].ToString()));
                    sb.Append("<div>赠送给<a href=\"../../user/" + Public.URLWrite("", "r", dt.Rows[i]["UserID"].ToString()) + "\">" + HttpUtility.HtmlEncode(ui2.Username) + "</a></div>\n");
                }
                else
                {
                    // A ptype of 2 hides the sender and offers no reply or delete links. A ptype
                    // of 1 adds the 悄悄 mark, and any other value shows the sender plainly. Both
                    // named cases link a reply to the gift page with r and the URL-encoded name.
                    // They also link a delete, behind a confirm dialog, that returns to box.aspx
                    // with r=in, type=del and the gift ID.
                    if (dt.Rows[i]["ptype"].ToString() == "2")
                    {
                        sb.Append("<div>某人(匿名)赠送</div>\n");
                    }
                    else if (dt.Rows[i]["ptype"].ToString() == "1")
                    {
                        sb.Append("<div>[<span class=\"reshow\">悄悄</span>]<a href=\"../../user/" + Public.URLWrite("", "r", uid) + "\">" + HttpUtility.HtmlEncode(ui.Username) + "</a>赠送</div>\n");
                        sb.Append("<div><a href=\"../gift/?r=" + uid + "&uName=" + Input.URLEncode(ui.Username) + "\">回赠</a><span class=\"pike\">|</span><a href=\"box.aspx?r=in&type=del&id=" + dt.Rows[i]["ID"].ToString() + "\"  onclick=\"{if(confirm('确定要删除吗？')){return true;}return false;}\">删除</a></div>\n");
                    }
                    else
                    {
                        sb.Append("<div><a href=\"../../user/" + Public.URLWrite("", "r", uid) + "\">" + HttpUtility.HtmlEncode(ui.Username) + "</a>赠送</div>\n");
                        sb.Append("<div><a href=\"../gift/?r=" + uid + "&uName=" + Input.URLEncode(ui.Username) + "\">回赠</a><span class=\"pike\">|</span><a href=\"box.aspx?r=in&type=del&id=" + dt.Rows[i]["ID"].ToString() + "\"  onclick=\"{if(confirm('确定要删除吗？')){return true;}return false;}\">删除</a></div>\n");
                    }
                }
                sb.Append("<div class=\"time\">" + Public.getTimeEXPINSpan(DateTime.Parse(dt.Rows[i]["CreatTime"].ToString())) + "</div>\n");
                sb.Append("</li>\n");
                dr["d"] = sb.ToString();
                rd.Rows.Add(dr);
            }
            glistc.DataSource = rd;
            // Five items per row, filled left to right.
            glistc.RepeatColumns = 5;
            glistc.RepeatDirection = RepeatDirection.Horizontal;
            glistc.DataBind();
            LtrCount.Text = sumCount.ToString();
            // Both tables are cleared only after DataBind has built the items from them.
            dt.Clear();
            rd.Clear();
            // Keeping r in the pager URL keeps paging on the same tab, for example box.aspx?r=out.
            url = url + "?r=" + r;
            // The threshold equals the page size of 25, so the navigator appears only when the
            // gifts span more than one page.
            if (sumCount > 25)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(PageIndex, pageCount, url);
            }
            else
            {
                DivPage.Visible = false;
            }
        }
    }
}
