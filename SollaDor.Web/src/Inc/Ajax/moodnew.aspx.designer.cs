namespace SollaDor.Web.inc.Ajax
{
    public partial class moodnew
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox MoodTXTContent;
    }
}
