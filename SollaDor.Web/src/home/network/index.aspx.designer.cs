namespace SollaDor.Web.home.network
{
    public partial class index
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.WebControls.Repeater RptData;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl oCity;
    }
}
