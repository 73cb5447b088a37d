/*
 * Builds a personal invitation link for the signed-in user. The user id and five random
 * characters, joined by SecretConfig.InviteSeparator, are DES-encrypted with the invite key and
 * IV, and the URL-encoded token becomes the r parameter of InviteReg.aspx. An optional r query
 * value is kept as eml, and reinvt is set to 1 when it is non-blank. DataBind then exposes these
 * fields to the markup.
 */
using System;
using System.Web;
using System.Web.UI;
using SollaDor.UI.Page;
using SollaDor.Model;
using SollaDor.Config;
using SollaDor.Common;
using SollaDor.Home;
using System.Web.UI.WebControls;

namespace SollaDor.Web.user.friend
{
    public class invite : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected string sitenm = UiConfig.SiteName;
        protected string eml = string.Empty;
        protected string inviteurl = string.Empty;
        protected int reinvt = 0;
        protected string grootDir = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["r"]))
            {
                eml = Request.QueryString["r"];
                if (eml.Trim() != string.Empty)
                {
                    reinvt = 1;
                }
            }

            //邀请参数
            string sinfo = UserID.ToString() + SecretConfig.InviteSeparator + Rand.Str(5);
            string stoken = string.Empty;
            // New random suffixes are drawn until the encrypted token contains no '+'; the loop
            // body always runs at least once.
            do
            {
                sinfo = UserID.ToString() + SecretConfig.InviteSeparator + Rand.Str(5);
                stoken = DES.Encrypt(sinfo, SecretConfig.InviteKey, SecretConfig.InviteIV);
            }
            while (stoken.IndexOf("+") > -1);

            //生成URL
            inviteurl = UiConfig.RootUrl + rooDir +"/InviteReg.aspx?a=url&r=" + Input.URLEncode(stoken);
            this.DataBind();
        }
    }
}
