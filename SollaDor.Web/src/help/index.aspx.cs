/*
 * Shows the help centre in one of three ways, chosen by the query string: a keyword search list
 * ("key"), a single help article ("r" or "a"), or the full help list at 20 per page. Search and
 * the full list both go through LoadList, which pages a named query through UtilPage.GetPage and
 * binds Rpt_UserList. The article view toggles the showR/showC panels and fills the title and
 * content from the first row that Help.getHelpInfo returns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.UI.Control;
using SollaDor.UI.Page;

namespace SollaDor.Web.help
{
    public partial class index : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string key = Request.QueryString["key"];
            if (!string.IsNullOrEmpty(key))
            {
                LoadList(key);
            }
            else
            {
                string r = Request.QueryString["r"];
                string a = Request.QueryString["a"];
                if (!string.IsNullOrEmpty(a) || !string.IsNullOrEmpty(r))
                {
                    string id = string.Empty;
                    if (!string.IsNullOrEmpty(a))
                    {
                        id = a;
                    }
                    // When both r and a are present, r wins because it is assigned last.
                    if (!string.IsNullOrEmpty(r))
                    {
                        id = r;
                    }

                    showR.Visible = true;
                    showC.Visible = false;

                    Help h = new Help();
                    DataTable dt = h.getHelpInfo(id);
                    // The not-found title is set first and is replaced only when a row comes back,
                    // so an unknown id still renders a titled page.
                    ptitle.InnerText = "找不到相关帮助";
                    HelpTitle.InnerHtml = "找不到相关帮助";
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        ptitle.InnerText = "帮助中心：" + dt.Rows[0]["Title"].ToString();
                        HelpTitle.InnerHtml = dt.Rows[0]["Title"].ToString();
                        // The content is inserted as raw HTML, while ptitle is set through
                        // InnerText.
                        HelpContent.InnerHtml = dt.Rows[0]["Content"].ToString();
                    }
                    dt.Clear();
                    dt.Dispose();
                }
                else
                {
                    showR.Visible = false;
                    showC.Visible = true;
                    // The full list loads only on the first request, but a key search loads on
                    // every request.
                    if (!this.IsPostBack)
                        LoadList(string.Empty);
                }
            }
        }

        protected void LoadList(string key)
        {
            int counts, pageCount;
            int page = 0;
            page = Convert.ToInt32(Request.QueryString["Page"]);
            DataTable dt = null;

            if (!string.IsNullOrEmpty(key))
            {
                SqlConditionInfo condition = new SqlConditionInfo("@SN", key, TypeCode.String);
                // Blur = 3 is the same setting that the movie and ask pages pass with their search
                // keys.
                condition.Blur = 3;
                dt = UtilPage.GetPage("Search_HelpList_aspx", page, 20, out counts, out pageCount, condition);
            }
            else
            {
                dt = UtilPage.GetPage("HelpList_aspx", page, 20, out counts, out pageCount, null);
            }
            if (dt != null)
            {
                this.Rpt_UserList.DataSource = dt;
                this.Rpt_UserList.DataBind();
            }
            if (counts > 20)
            {
                // The key is URL-encoded into the pager link so later pages keep the same search.
                this.DivPage.InnerHtml = PageNavigator.Pagination(page, pageCount, string.IsNullOrEmpty(key) ? "index.aspx" : "index.aspx?key=" + HttpUtility.UrlEncode(key));
            }
        }
    }
}
