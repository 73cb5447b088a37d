/*
 * Handles poke actions for the signed-in user, taken from the query string. action=clear calls
 * UpdatePoke with the fid friend id, the current UserID and 1, while action=repoke passes fId and
 * 0 instead. Any other request fills the public fields with the target's user name, id and head
 * image for the page to show.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.UI;
using System.Web.UI.Adapters;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.Common;

namespace SollaDor.Web.user
{
    public partial class pokeCommonality : SollaDor.UI.Page.UserPage
    {
        HomeIndex uHome = new HomeIndex();
        public string GUserName = string.Empty;
        public string UserHeadPic = string.Empty;
        public string FriendID = string.Empty;
        public string GUserID = string.Empty;
        public string GID = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // ASP.NET query string keys are case-insensitive, so FriendID below reads the same
            // value as GID, and fid and fId name the same parameter.
            GID = Request.QueryString["ID"];
            string actionType = Request.QueryString["action"];
            if (actionType == "clear")
            {
                uHome.UpdatePoke(Convert.ToInt32(Request.QueryString["fid"]), UserID,1);
            }
            else if (actionType == "repoke")
            {
                string f = Request.QueryString["fId"];
                uHome.UpdatePoke(Convert.ToInt32(f), UserID, 0);
            }
            else
            {
                GUserName = Request.QueryString["username"];
                FriendID = Request.QueryString["Id"];
                GUserID = UserID.ToString();
                // Convert.ToInt32 of a missing Id gives 0, so the head image is requested for id
                // 0.
                UserHeadPic = base.GetHeadImage(Convert.ToInt32(FriendID),2);
            }
        }
    }
}
