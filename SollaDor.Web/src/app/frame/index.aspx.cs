/*
 * Reads the app id from the query string and either redirects away or builds the url field that
 * the page markup reads. That url carries an encrypted form of the current user's id.
 */
namespace SollaDor.Web.app.frame
{
    using System;
    using SollaDor.UI.Page;

    public class index : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;

        protected string url = string.Empty;

        protected int AppID = 0;


        protected void Page_Load(object sender, EventArgs e)
        {
            // TryParse leaves AppID at 0 when the id is missing or not a number, so "abc" and "0"
            // both take the redirect below.
            int.TryParse(Request.QueryString["id"], out AppID);
            if (AppID == 0)
            {
                Response.Redirect("../index.aspx?errmsg=" + System.Web.HttpUtility.UrlEncode("链接不正确！"));
                Response.End();
                return;
            }

            SollaDor.ApiInterface.ApiUser apiUser = new SollaDor.ApiInterface.ApiUser(UserID);
            if (!apiUser.IsAppAdded(AppID))
                Response.Redirect("../appinstall.aspx?id=" + AppID);

            SollaDor.Model.ApiInterface.AppInfo thisInfo = SollaDor.ApiInterface.App.GetAppInfo(AppID);
            if (thisInfo.IsSys == 1)
            {
                Response.Redirect(SollaDor.Common.Public.rootDir + "/home/" + thisInfo.Url);
                Response.End();
            }

            // Example: a Url of "app.aspx" gives "app.aspx?u=" followed by EncryptUserID's output
            // for the user's id.
            url = thisInfo.Url + "?u=" + SollaDor.ApiInterface.SecretUser.EncryptUserID(UserID.ToString());
        }
    }
}
