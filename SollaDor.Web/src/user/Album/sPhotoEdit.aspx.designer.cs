namespace SollaDor.Web.user.Album
{
    public partial class sPhotoEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
    }
}
