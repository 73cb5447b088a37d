namespace SollaDor.Web.app
{
    public partial class index
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl myapp;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl hotapp;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl allapp;
        protected global::System.Web.UI.WebControls.Repeater apptypelist;
        protected global::System.Web.UI.WebControls.Repeater myapplist;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
    }
}
