/*
 * Tags friends on photos for the signed-in user: plsoAdd tags the posted FriendID on photo r,
 * plsoDel removes tag r, and any action, even an unknown one, ends with a redirect to a photo's
 * view page.
 */
using System;
using SollaDor.Home;
using SollaDor.Model;

namespace SollaDor.Web.Inc.Ajax.album
{
    /// <summary>
    /// 照片圈人：圈出好友（plsoAdd）、删除圈人（plsoDel），完成后回到照片
    /// </summary>
    public class PhotoOperator : SollaDor.UI.Page.UserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            PhotoLasso lasso = new PhotoLasso();
            int r = Convert.ToInt32(Request.QueryString["r"]);
            switch (Request.QueryString["action"])
            {
                case "plsoAdd":
                    PhotoLassoInfo info = new PhotoLassoInfo();
                    info.PhotoID = r;
                    info.UserID = UserID;
                    info.FriendID = Convert.ToInt32(Request.Form["FriendID"]);
                    // A missing FriendID converts to 0 and adds nothing.
                    if (info.FriendID > 0) lasso.Add(info);
                    break;
                case "plsoDel":
                    // For plsoDel, r is the tag's ID, so its photo is read before the delete in
                    // order to redirect there.
                    int photoID = lasso.Info(r).PhotoID;
                    lasso.Del(r, UserID, UserID);
                    r = photoID;
                    break;
            }
            Response.Redirect(rooDir + "/home/album/PhotoView.aspx?r[0]=" + r);
        }
    }
}
