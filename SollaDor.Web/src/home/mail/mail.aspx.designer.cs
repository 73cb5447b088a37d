namespace SollaDor.Web.home.mail
{
    public partial class mail
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Suc;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Error;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl H_Title;
        protected global::System.Web.UI.WebControls.Repeater Rpt_Mailinfo;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox Txt_Content;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.HiddenField Hid_LetterID;
        protected global::System.Web.UI.WebControls.HiddenField Hid_Receiver;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
    }
}
