/*
 * Fills six spans with bill statistics for the signed-in user when the page loads. Each value
 * comes from its own Bill.GetBillStat call, and the calls differ only in the numeric selector.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Common;
using SollaDor.UI;
using SollaDor.Config;
using SollaDor.Home;
using SollaDor.ApiInterface;
using SollaDor.Model;

namespace SollaDor.Web.home.bill
{
    public class stat : SollaDor.UI.Page.UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlForm form1;
        protected HtmlGenericControl pNames;
        protected HtmlGenericControl bMonth;
        protected HtmlGenericControl SMonth;
        protected HtmlGenericControl zMonth;
        protected HtmlGenericControl Span3;
        protected HtmlGenericControl Span4;
        protected HtmlGenericControl Span5;
        protected HtmlGenericControl wSpant;
        protected HtmlGenericControl sSpant;
        protected HtmlGenericControl zSpant;
        protected HtmlGenericControl Span2;

        private Bill bll = new Bill();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The selectors are not in display order: zMonth takes 1 and SMonth takes 2, and in
            // the second group sSpant takes 5 and zSpant takes 4. Each result goes into InnerHtml
            // through ToString without encoding.
            bMonth.InnerHtml = bll.GetBillStat(base.UserID, 0).ToString();
            SMonth.InnerHtml = bll.GetBillStat(base.UserID, 2).ToString();
            zMonth.InnerHtml = bll.GetBillStat(base.UserID, 1).ToString();
            wSpant.InnerHtml = bll.GetBillStat(base.UserID, 3).ToString();
            sSpant.InnerHtml = bll.GetBillStat(base.UserID, 5).ToString();
            zSpant.InnerHtml = bll.GetBillStat(base.UserID, 4).ToString();

        }
    }

}
