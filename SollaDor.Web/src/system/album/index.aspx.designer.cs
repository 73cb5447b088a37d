namespace SollaDor.Web.system.album
{
    public partial class index
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivErr;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater RptData;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        protected global::System.Web.UI.WebControls.Button delAlbum;
        protected global::System.Web.UI.WebControls.TextBox Key;
    }
}
