namespace SollaDor.Web.home.ask
{
    public partial class index
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl askTitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_none;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_my;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_all;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_isclose;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_unclose;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_ji;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivMsg;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivMsg1;
        protected global::System.Web.UI.WebControls.Literal LtrNum;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl askctop;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ChildClassList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl xinzhiDiv;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl uncloseHTML;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl hiJiFenHTML;
        protected global::System.Web.UI.WebControls.Repeater ContentList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl askClass;
    }
}
