namespace SollaDor.Web.inc.Ajax.gift
{
    public partial class save
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
