namespace SollaDor.Web.home.privacy
{
    public partial class index
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtYear;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtDay;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl profile;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl wrap;
        protected global::System.Web.UI.WebControls.Repeater albumform;
    }
}
