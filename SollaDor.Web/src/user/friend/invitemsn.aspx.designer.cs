namespace SollaDor.Web.user.friend
{
    public partial class invitemsn
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.WebControls.Literal Cnt;
    }
}
