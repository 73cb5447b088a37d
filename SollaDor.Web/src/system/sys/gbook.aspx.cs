using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Home;
using SollaDor.UI.Control;
using SollaDor.UI.Page;

namespace SollaDor.Web.system.sys
{
    /// <summary>
    /// Members' messages to the administrator (NT_Gbook rows sent to -1), each with a link to reply on gbookedit.aspx.
    /// </summary>
    public class gbook : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected Repeater RptData;
        protected HtmlGenericControl DivPage;
        protected string sort = "sys";

        protected void Page_Load(object sender, EventArgs e)
        {
            int recordCount, pageCount;
            int page = Convert.ToInt32(Request.QueryString["Page"]);
            RptData.DataSource = UtilPage.GetPage("manageGbook_aspx", page, 20, out recordCount, out pageCount);
            RptData.DataBind();
            if (recordCount > 20)
                DivPage.InnerHtml = PageNavigator.Pagination(page, pageCount, "gbook.aspx");
        }
    }
}
