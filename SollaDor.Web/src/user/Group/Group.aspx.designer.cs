namespace SollaDor.Web.user.Group
{
    public partial class Group
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl H2_GroupName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl P_Publicity;
        protected global::System.Web.UI.HtmlControls.HtmlInputText myKey;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Ul_GroupAdminOp;
        protected global::System.Web.UI.HtmlControls.HtmlImage Img_GroupHead;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A_Edit;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl P_GroupType;
        protected global::System.Web.UI.WebControls.Repeater Rpt_GroupAdminList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span_UserCount;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A_AllMember;
        protected global::System.Web.UI.WebControls.Repeater Rpt_MemberList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl gp_album;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div_Album;
        protected global::System.Web.UI.WebControls.DataList groupalbum;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div_sect;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl span_DiscussCount;
        protected global::System.Web.UI.WebControls.Repeater Rpt_DiscussList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl isPost;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Error;
        protected global::System.Web.UI.HtmlControls.HtmlInputText Topic;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea Content;
        protected global::System.Web.UI.WebControls.HiddenField Hid_GroupID;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
