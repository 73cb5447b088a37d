namespace SollaDor.Web.home.friend
{
    public partial class req
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.WebControls.Literal LtrTitle;
        protected global::System.Web.UI.WebControls.Repeater RptData;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
    }
}
