/*
 * Lists help entries 20 per page, optionally filtered by the search box, and deletes one entry
 * when the query has Type=del. Page_Load either deletes and redirects, or binds the list on the
 * first request only. Button1 rebinds the list on postback so the typed key takes effect. Any
 * exception inside Page_Load is swallowed by its empty catch, including a missing or non-numeric
 * id.
 */
namespace SollaDor.Web.system.help
{
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Control;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class index : ManagePage
    {

        //    帮助



        protected string sort = "help";
        private Help help = new Help();
        protected System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox Key;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivErr;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        protected System.Web.UI.WebControls.Repeater Rpt_UserList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;

        protected void Button1_Click(object sender, EventArgs e)
        {
            // IsValid reflects the page validators, so the list is not reloaded when validation
            // fails.
            if (base.Page.IsValid)
            {
                this.LoadList();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string type = base.Request.QueryString["Type"];
                if (type == "del")
                {
                    // Only a return value of exactly 1 counts as a successful delete; any other
                    // value shows the error page and sends the user back to index.aspx.
                    if (this.help.DeleteHelp(int.Parse(base.Request.QueryString["id"])) == 1)
                    {
                        base.Response.Redirect("index.aspx");
                    }
                    else
                    {
                        base.PageError("删除帮助信息失败!", "index.aspx");
                    }
                }
                else
                {
                    // Postbacks skip this call, because Button1_Click does the loading then.
                    if (!base.IsPostBack)
                    {
                        this.LoadList();
                    }
                }
            }
            catch { }
        }

        protected void LoadList()
        {
            int RecordNum;
            int PageCount;
            int currentpage = 0;
            // Convert.ToInt32 turns a missing Page value (null) into 0, while a non-numeric value
            // throws.
            currentpage = System.Convert.ToInt32(Request.QueryString["Page"]);
            DataTable dtNotice = null;
            // A non-blank key switches to the search listing, passing the untrimmed text as @SN
            // with Blur set to 3; an all-space key counts as blank.
            if (this.Key.Text.Trim() != "")
            {
                dtNotice = UtilPage.GetPage("Search_HelpList_aspx", currentpage, 20, out RecordNum, out PageCount, new SqlConditionInfo[] { new SqlConditionInfo("@SN", this.Key.Text, TypeCode.String) { Blur = 3 } });
            }
            else
            {
                dtNotice = UtilPage.GetPage("HelpList_aspx", currentpage, 20, out RecordNum, out PageCount, null);
            }
            if (dtNotice != null)
            {
                this.Rpt_UserList.DataSource = dtNotice;
                this.Rpt_UserList.DataBind();
            }
            // The pager appears only when there is more than one page of 20; for example, 45
            // records show it and 20 records do not.
            if (RecordNum > 20)
            {
                this.DivPage.InnerHtml = PageNavigator.Pagination(currentpage, PageCount, "index.aspx");
            }
        }
    }
}
