namespace SollaDor.Web.home.Movie
{
    public partial class index
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlForm form_Search;
        protected global::System.Web.UI.HtmlControls.HtmlInputText moviename;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl fli;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl myli;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl allli;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl KeyDiv;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl MovieCount;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showSort;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mSort;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivResult;
        protected global::System.Web.UI.WebControls.Repeater Rpt_MovieList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TopLooked;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Tophits;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Topcomment;
    }
}
