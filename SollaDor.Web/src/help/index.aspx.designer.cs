namespace SollaDor.Web.help
{
    public partial class index
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showR;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HelpTitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HelpContent;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showC;
        protected global::System.Web.UI.WebControls.Repeater Rpt_UserList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
    }
}
