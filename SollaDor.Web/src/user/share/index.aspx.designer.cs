namespace SollaDor.Web.user.share
{
    public partial class index
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.WebControls.Literal LtrCount;
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.Repeater RptData;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
    }
}
