namespace SollaDor.Web.system.sys
{
    public partial class Area
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater Rpt_UserList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        protected global::System.Web.UI.WebControls.TextBox Key;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
