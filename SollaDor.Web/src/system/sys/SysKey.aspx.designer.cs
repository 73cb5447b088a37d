namespace SollaDor.Web.system.sys
{
    public partial class SysKey
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtKey;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtName;
        protected global::System.Web.UI.WebControls.RadioButtonList radreg;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
