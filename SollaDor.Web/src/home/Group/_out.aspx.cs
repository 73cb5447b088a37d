/*
 * Takes the current user out of a group. If the user owns the group, the whole group is deleted;
 * any other user leaves it as a member. Success sets an OutGroup cookie, and the user is then
 * redirected to their joined-groups list.
 */
namespace SollaDor.Web.home.Group
{
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Page;
    using System;
    using System.Web.UI.HtmlControls;

    public class _out : UserPage
    {
        protected UserGroupInfo usergroupinfo;
        private GroupMember groupmember = new GroupMember();
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            int num = 0;
            string s = base.Request.QueryString["GroupID"];
            if (!SollaDor.Common.Input.IsInteger(s))
            {
                base.PageError("参数传递错误!", this.rooDir + "/home/group");
            }
            int groupID = Convert.ToInt32(s);
            UserGroup group = new UserGroup();
            this.usergroupinfo = group.Info(groupID);
            // Ownership is decided by comparing the group's stored UserID with the signed-in user.
            if (this.usergroupinfo.UserID == base.UserID)
            {
                num = group.Del(groupID, base.UserID);
            }
            else
            {
                num = this.groupmember.Out(base.UserID, groupID);
            }
            // Del and Out both report success as a count above zero. The cookie is set only on
            // success, while the redirect follows either way.
            if (num > 0)
            {
                base.Response.Cookies["OutGroup"].Value = "true";
            }
            base.Response.Redirect("my.aspx?r=" + base.UserID + "&a=join");
        }
    }
}
