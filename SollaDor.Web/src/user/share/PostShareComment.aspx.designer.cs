namespace SollaDor.Web.user.share
{
    public partial class PostShareComment
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GetMessage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl span_Receiver;
        protected global::System.Web.UI.HtmlControls.HtmlInputText FriendIDGroup;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hid_UserID;
    }
}
