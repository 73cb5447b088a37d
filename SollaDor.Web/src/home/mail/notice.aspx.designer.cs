namespace SollaDor.Web.home.mail
{
    public partial class notice
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.WebControls.Repeater Rpt_Notice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
    }
}
