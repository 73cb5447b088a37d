namespace SollaDor.Web.system.sys
{
    public partial class VoAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtFlag;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtVocationName;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
