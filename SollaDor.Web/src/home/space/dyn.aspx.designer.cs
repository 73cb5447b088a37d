namespace SollaDor.Web.home.space
{
    public partial class dyn
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dnynews;
    }
}
