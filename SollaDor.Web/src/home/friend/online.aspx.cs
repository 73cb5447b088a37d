/*
 * Lists the current user's online friends thirty per page, each with avatar, name, shortened mood
 * and how long ago they were last active. LoadList runs the OnlineFriend_aspx paged query through
 * UtilPage.GetPage. It renders each row into an HTML string stored in a one-column table, which
 * the repeater prints. The page navigator is added only when the total exceeds one page.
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
    public class online : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected Repeater MyNoteList;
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
            if (Request.QueryString["Page"] != null)
            {
                PageIndex = Convert.ToInt32(Request.QueryString["Page"]);
            }
            // sumCount and pageCount come back as out values from this same call and drive the
            // pager below.
            DataTable dt = UtilPage.GetPage("OnlineFriend_aspx", PageIndex, 30, out sumCount, out pageCount, new SqlConditionInfo("@UserID", UserID, TypeCode.Int32));
            string url = "../friend/online.aspx";
            DataTable rd = new DataTable();
            rd.Columns.Add("d", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                StringBuilder sb = new StringBuilder();
                DataRow dr = rd.NewRow();
                sb.Append("<li><div class=\"nl\">\n");
                sb.Append("<div class=\"w60 nl img\"><a href=\"../../user/" + Public.URLWrite("", "r", dt.Rows[i]["UserID"].ToString()) + "\"><img style=\"width:48px;height:48px;\" src=\"" + GetHeadImage(Convert.ToInt32(dt.Rows[i]["UserID"].ToString()), 1) + "\" /> </a></div>\n");
                // The name is read straight from the row's UserName column, so no extra user
                // lookup is made. LastTime is parsed with DateTime.Parse, which throws if the
                // column is empty or not a date, and Public.getTimeEXPINSpan formats it.
                sb.Append("<div class=\"w120 nl\"><a href=\"../../user/" + Public.URLWrite("", "r", dt.Rows[i]["UserID"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString()) + "</a><div title=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["Mood"].ToString()) + "\">" + HttpUtility.HtmlEncode(ShowLastMiniBlog(dt.Rows[i]["Mood"].ToString())) + "</div><div class=\"tshow\">" + Public.getTimeEXPINSpan(DateTime.Parse(dt.Rows[i]["LastTime"].ToString())) + "</div></div>\n");
                sb.Append("</div></li>\n");
                dr["d"] = sb.ToString();
                rd.Rows.Add(dr);
            }
            MyNoteList.Visible = true;
            MyNoteList.DataSource = rd;
            MyNoteList.DataBind();
            url = url + "";
            // The threshold matches the page size of 30, so at 30 or fewer results DivPage is
            // hidden.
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
            // A null or empty mood gives an empty string. Anything else is passed to
            // Input.GetSubString with 12, while the full mood remains in the title attribute.
            if (!string.IsNullOrEmpty(mood))
            {
                return SollaDor.Common.Input.GetSubString(mood, 12);
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
