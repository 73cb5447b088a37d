namespace SollaDor.Web
{
    public partial class GetPassword
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
    }
}
