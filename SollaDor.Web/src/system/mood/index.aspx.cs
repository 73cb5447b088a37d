/*
 * Admin page that lists MiniBlog search results and lets an operator recommend or lock entries by
 * ID. On first load, Page_Load acts on the query string: an isRec value updates the recommendation
 * flag, an isLock value changes the lock state, and each then redirects back to index.aspx.
 * Otherwise it reads filter, order, key and page from the query string and calls LoadList.
 * BtnSearch_Click reads the same fields from the posted form and restarts at page 1. The Show
 * helpers build the per-row link and status markup for the repeater.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.UI;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using SollaDor.Manage;

namespace SollaDor.Web.system.mood
{
    public class index : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl DivErr;
        protected HtmlForm form1;
        protected Repeater RptData;
        protected DropDownList Condtion;
        protected TextBox Key;
        protected DropDownList Order;
        protected Button BtnSearch;
        protected HtmlGenericControl DivPage;

        protected String sort = "mood";
        /// <summary>
        /// Used by the isRec and isLock actions in Page_Load; LoadList creates its own instance
        /// instead.
        /// </summary>
        MiniBlog mib = new MiniBlog();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // An empty isRec counts as absent, so the request falls through to the isLock
                // check.
                if (Request.QueryString["isRec"] != String.Empty && Request.QueryString["isRec"] != null)
                {
                    Int32 conid = Convert.ToInt32(Request.QueryString["ID"]);
                    mib.updateMiniRec(conid, Convert.ToInt32(Request.QueryString["isRec"]));
                    // Redirecting to the bare URL means a reload shows the list rather than
                    // repeating the update.
                    Response.Redirect("index.aspx");
                }
                else if (Request.QueryString["isLock"] != null)
                {
                    // Only an isLock value of "1" passes true; any other value passes false.
                    mib.ChangeLock(0, Convert.ToInt32(Request.QueryString["ID"]), Request.QueryString["isLock"] == "1");
                    Response.Redirect("index.aspx");
                }
                else
                {
                    // Defaults are condition 2, order 1, page 1; int.Parse throws on a present but
                    // non-numeric value.
                    Int32 con = 2;
                    if (Request.QueryString["Condtion"] != null)
                        con = int.Parse(Request.QueryString["Condtion"]);
                    Int32 ord = 1;
                    if (Request.QueryString["Order"] != null)
                        ord = int.Parse(Request.QueryString["Order"]);
                    String key = String.Empty;
                    if (Request.QueryString["Key"] != null)
                    {
                        // The key is decoded here and encoded again in LoadList, so pager links
                        // carry it in URL form.
                        key = Input.URLDecode(Request.QueryString["Key"]);
                    }
                    Int32 page = 1;
                    if (Request.QueryString["Page"] != null)
                        page = int.Parse(Request.QueryString["Page"]);

                    LoadList(page, con, ord, key);
                }
            }
        }
        protected void LoadList(Int32 pageIndex, Int32 con, Int32 ord, String key)
        {
            Int32 totCount;
            Int32 allPage;
            // Becomes the base for pager links, e.g. con 2, ord 1, key "abc" gives
            // index.aspx?Condtion=2&Order=1&Key=abc.
            String url = "index.aspx";
            Condtion.SelectedValue = con.ToString();
            url += "?Condtion=" + con;
            Order.SelectedValue = ord.ToString();
            url += "&Order=" + ord;
            // A blank or whitespace key is left out of the URL and does not fill the text box.
            if (key != null && key.Trim() != string.Empty)
            {
                url += "&Key=" + Input.URLEncode(key);
                Key.Text = key;
            }
            MiniBlog mib = new MiniBlog();
            // Page size is fixed at 20; Search returns the total row count and page count through
            // the out parameters.
            DataTable dt = mib.Search(con, key, ord, pageIndex, 20, out totCount, out allPage);
            RptData.DataSource = dt;
            RptData.DataBind();
            // The pager appears only past one page: 20 rows hide it, 21 rows show it.
            if (totCount > 20)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(pageIndex, allPage, url);
            }
            else
            {
                DivPage.Visible = false;
            }
            // Evaluates the data-binding expressions on the whole page, not just the repeater.
            this.DataBind();
        }

        protected void BtnSearch_Click(object sender, EventArgs e)
        {
            // Defaults to condition 1 here, unlike the default of 2 used in Page_Load.
            Int32 con = 1;
            if (Request.Form["Condtion"] != null)
                con = int.Parse(Request.Form["Condtion"]);
            Int32 ord = 1;
            if (Request.Form["Order"] != null)
                ord = int.Parse(Request.Form["Order"]);
            String key = String.Empty;
            if (Request.Form["Key"] != null)
            {
                key = Request.Form["Key"];
            }
            LoadList(1, con, ord, key);
        }

        protected String ShowLock(object islock, object id)
        {
            // The cast needs a boxed Boolean; any other non-null, non-DBNull type throws.
            if (islock != null && islock != DBNull.Value && (Boolean)islock)
            {
                return "<a href=\"javascript:UnLockIt('" + id + "');\">解锁</a>";
            }
            else
            {
                return "<a href=\"javascript:LockIt('" + id + "');\">锁定</a>";
            }
        }

        protected String ShowRec(object isRec, object id)
        {
            // Compares the string form with "1", so both integer and text column values work.
            if (isRec != null && isRec != DBNull.Value && isRec.ToString() == "1")
            {
                return "<a href=\"index.aspx?isRec=0&id=" + id.ToString() + "\"><span class=\"Blue\">取消推荐</span></a>";
            }
            else
            {
                return "<a href=\"index.aspx?isRec=1&id=" + id.ToString() + "\">推荐</a>";
            }
        }
        /// <summary>
        /// This overload gives status text only, marked in red when the entry is locked.
        /// </summary>
        protected String ShowLock(object islock)
        {
            if (islock != null && islock != DBNull.Value && (Boolean)islock)
            {
                return "<font color=\"red\">锁定</font>";
            }
            else
            {
                return "正常";
            }
        }
    }
}
