namespace SollaDor.Web.system
{
    public partial class main
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
