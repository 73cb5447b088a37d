/*
 * Shows a paged list of people related to the current user, thirty per page, each with avatar,
 * name, a shortened mood and an add-friend link. LoadList asks UtilPage.GetPage to run the
 * GetSFriendList_aspx query for the user. It turns every row into one HTML fragment, held in a
 * single-column table that is bound to the repeater. The page navigator is shown only when there
 * is more than one page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.UI.Control;
using SollaDor.UI.Page;
using SollaDor.Home;

namespace SollaDor.Web.home.friend
{
    /// <summary>
    /// 同校、同公司、同班的人列表
    /// </summary>
    public class myrelationperson : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected Repeater MyPRList;
        protected HtmlGenericControl DivPage;

        Friend frd = new Friend();

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadList();
        }
        /// <summary>
        /// 加载列表
        /// </summary>
        protected void LoadList()
        {
            int sumCount, pageCount;
            int PageIndex = 1;
            // Page defaults to 1 when absent; a non-numeric value makes Convert.ToInt32 throw.
            if (Request.QueryString["Page"] != null)
            {
                PageIndex = Convert.ToInt32(Request.QueryString["Page"]);
            }
            DataTable dt = UtilPage.GetPage("GetSFriendList_aspx", PageIndex, 30, out sumCount, out pageCount, new SqlConditionInfo("@UserID", UserID, TypeCode.Int32));
            string url = "../friend/myrelationperson.aspx";
            // Each row of this table holds one finished list item in column d, so the repeater
            // template only has to output that string.
            DataTable rd = new DataTable();
            rd.Columns.Add("d", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                StringBuilder sb = new StringBuilder();
                DataRow dr = rd.NewRow();
                sb.Append("<li><div class=\"nl\">\n");
                sb.Append("<div class=\"w60 nl img\"><a href=\"../../user/" + Public.URLWrite("", "r", dt.Rows[i]["UserID"].ToString()) + "\"><img style=\"width:48px;height:48px;\" src=\"" + GetHeadImage(Convert.ToInt32(dt.Rows[i]["UserID"].ToString()), 1) + "\" /> </a></div>\n");
                // GetUserName is called twice here, and each call is a separate user lookup. For
                // the AddFrd argument the name is first JavaScript-string encoded, because it sits
                // in a quoted script literal. It is then HTML-encoded, because that script sits
                // inside an onclick attribute.
                sb.Append("<div class=\"w120 nl\"><a href=\"../../user/" + Public.URLWrite("", "r", dt.Rows[i]["UserID"].ToString()) + "\">" + HttpUtility.HtmlEncode(GetUserName(Convert.ToInt32(dt.Rows[i]["UserID"].ToString()))) + "</a><div title=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["Mood"].ToString()) + "\">" + HttpUtility.HtmlEncode(ShowLastMiniBlog(dt.Rows[i]["Mood"].ToString())) + "</div><div><a href=\"javascript:void(0);\" onclick=\"javascript:AddFrd(" + dt.Rows[i]["UserID"].ToString() + ",'" + HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(GetUserName(Convert.ToInt32(dt.Rows[i]["UserID"].ToString())))) + "','" + GetHeadImage(Convert.ToInt32(dt.Rows[i]["UserID"].ToString()), 2) + "')\">加为好友</a></div></div>\n");
                sb.Append("</div></li>\n");
                dr["d"] = sb.ToString();
                rd.Rows.Add(dr);
            }
            MyPRList.Visible = true;
            MyPRList.DataSource = rd;
            MyPRList.DataBind();
            url = url + "";
            // With 30 per page, the navigator appears only past one page: a sumCount of 30 hides
            // DivPage, while 31 shows links for pageCount pages.
            if (sumCount > 30)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(PageIndex, pageCount, url);
            }
            else
            {
                DivPage.Visible = false;
            }
        }
        /// <summary>
        /// 获取最后一条心情
        /// </summary>
        /// <param name="mood"></param>
        /// <returns></returns>
        protected string ShowLastMiniBlog(string mood)
        {
            // A null or empty mood yields an empty string, so the row shows an empty div. Any
            // other mood is cut by Input.GetSubString with 12, and the full text stays in the
            // title attribute.
            if (!string.IsNullOrEmpty(mood))
            {
                return SollaDor.Common.Input.GetSubString(mood, 12);
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Looks the user up through a new User object on every call and returns only the Username
        /// of the result.
        /// </summary>
        protected string GetUserName(int userID)
        {
            User us = new User();
            UserInfo ui = new UserInfo();
            ui = us.GetUserInfo(userID);
            return ui.Username;
        }
    }
}
