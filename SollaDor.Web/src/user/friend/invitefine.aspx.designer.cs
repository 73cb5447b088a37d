namespace SollaDor.Web.user.friend
{
    public partial class invitefine
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
    }
}
