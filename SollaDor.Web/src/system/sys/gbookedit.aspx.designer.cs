namespace SollaDor.Web.system.sys
{
    public partial class gbookedit
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Content;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell PostTime;
        protected global::System.Web.UI.WebControls.TextBox ReplyContent;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequireReplyContent;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.HiddenField HidID;
        protected global::System.Web.UI.WebControls.HiddenField SendID;
    }
}
