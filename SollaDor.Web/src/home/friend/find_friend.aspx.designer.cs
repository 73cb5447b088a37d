namespace SollaDor.Web.home.friend
{
    public partial class find_friend
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
