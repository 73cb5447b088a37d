namespace SollaDor.Web.system.gift
{
    public partial class _class
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ClassList;
        protected global::System.Web.UI.WebControls.TextBox ClassName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequireName;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.HiddenField TxtclassID;
    }
}
