namespace SollaDor.Web.home.Group
{
    public partial class Album
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span_GroupName;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A_Return;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Suc;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Error;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl P_Count;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A_newAlbum;
        protected global::System.Web.UI.WebControls.Repeater DataList1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
    }
}
