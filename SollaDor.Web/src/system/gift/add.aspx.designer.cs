namespace SollaDor.Web.system.gift
{
    public partial class add
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl giftClass;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox gName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequireName;
        protected global::System.Web.UI.WebControls.FileUpload fpicture;
        protected global::System.Web.UI.WebControls.TextBox point;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.TextBox Content;
        protected global::System.Web.UI.WebControls.DropDownList ClassID;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredEmails;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.HiddenField GiftID;
        protected global::System.Web.UI.WebControls.HiddenField opic;
    }
}
