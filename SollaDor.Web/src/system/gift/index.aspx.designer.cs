namespace SollaDor.Web.system.gift
{
    public partial class index
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl giftClass;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater Rpt_UserList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
    }
}
