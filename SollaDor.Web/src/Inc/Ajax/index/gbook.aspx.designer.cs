namespace SollaDor.Web.inc.Ajax.index
{
    public partial class gbook
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
