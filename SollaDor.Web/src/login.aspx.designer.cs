namespace SollaDor.Web
{
    public partial class login
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
    }
}
