/*
 * Resolves whose moods to show, checks the viewer's privacy rights for that member, then binds
 * either the one requested mood or the member's list.
 */
using System;
using System.Web.UI.WebControls;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.mood
{
    /// <summary>
    /// A member's moods (?r=uid, default the own) or one mood (?mid=), each with its comment widget.
    /// </summary>
    public class index : UserPage
    {
        protected Repeater RptMood;
        protected int uid;

        protected void Page_Load(object sender, EventArgs e)
        {
            int mid = Convert.ToInt32(Request.QueryString["mid"]);
            uid = Convert.ToInt32(Request.QueryString["r"]);
            MiniBlogInfo info = new Mood().GetMiniInfo(mid);
            // A mood id wins over ?r, which wins over the viewer's own id.
            if (mid > 0) uid = info.UserID; else if (uid == 0) uid = UserID;
            if (!PrivacyAvailable(EnumPrivacyType.MiniBlog, UserID, uid))
            {
                PageError("用户的隐私设置，你无法查看", "javascript:history.back();");
            }
            // A locked mood, or one with no owner, binds an empty array; the object cast gives
            // both branches one type.
            RptMood.DataSource = mid > 0 ? (object)(info.IsLock || info.UserID == 0 ? new MiniBlogInfo[0] : new[] { info }) : new Space().getUserInfo(uid, 2);
            RptMood.DataBind();
        }
    }
}
