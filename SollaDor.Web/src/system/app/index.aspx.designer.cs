namespace SollaDor.Web.system.app
{
    public partial class index
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.WebControls.Repeater apptypelist;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl giftClass;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater rpt;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
    }
}
