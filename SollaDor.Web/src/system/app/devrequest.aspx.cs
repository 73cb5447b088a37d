/*
 * Admin page that lists developer requests twenty per page in a repeater and, on a first GET, can
 * first act on one request named in the query string. Page_Load reads type, id and value, runs a
 * delete, pass or disable call when type is set and FromOtherSite returns false, then calls bind,
 * so the list reflects the change. bind fetches one page of rows and adds pager links.
 */
namespace SollaDor.Web.system.app
{
    using SollaDor.ApiInterface;
    using SollaDor.Home;
    using SollaDor.UI.Control;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class devrequest : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl giftClass;
        protected HtmlForm form1;
        protected Repeater rpt;
        protected HtmlGenericControl DivPage;
        protected string sort = "app";

        protected void bind()
        {
            string containsKey = "devRequest_aspx";
            int num;
            int pagestotal;
            int pageIndex = 1;
            if (base.Request.QueryString["Page"] != null)
            {
                // Page must be numeric text, since Convert.ToInt32 throws on anything else.
                pageIndex = Convert.ToInt32(base.Request.QueryString["Page"]);
            }
            DataTable page = UtilPage.GetPage(containsKey, pageIndex, 20, out num, out pagestotal, null);
            rpt.DataSource = page;
            rpt.DataBind();
            string filePath = base.Request.FilePath;
            // With zero or one page, DivPage keeps whatever markup it already has.
            if (pagestotal > 1)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(pageIndex, pagestotal, filePath);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.Page.IsPostBack)
            {
                string s = base.Request.QueryString["type"];
                int num = 0;
                string str2 = base.Request.QueryString["value"];
                // A missing or non-numeric id leaves num at 0, and that 0 is still passed to the
                // chosen action.
                int.TryParse(base.Request.QueryString["id"], out num);
                if (!string.IsNullOrEmpty(s) && !FromOtherSite())
                {
                    switch (s.ToLower())
                    {
                        case "del":
                            Developer.DeleteDeveloper(num);
                            break;

                        case "pass":
                            // Any non-empty value other than "0", such as "1", passes the
                            // developer; a missing, empty or "0" value disables it.
                            if (!string.IsNullOrEmpty(str2) && str2 != "0")
                            {
                                Developer.PassDeveloper(num);
                            }
                            else
                            {
                                Developer.DisableDeveloper(num);
                            }
                            break;
                    }
                }
                bind();
            }
        }

        protected string vEnable(object enable)
        {
            // A null argument converts to 0 and so gets the second label.
            int num = Convert.ToInt32(enable);
            if (num == 1)
            {
                return "已开通";
            }
            return "审核中";
        }
    }
}
