/*
 * Prepares the values a share form displays, taken from the query parameters type, title, Id, url
 * and content, plus the current user's ID. A url becomes a detail link only when IsWebLink accepts
 * it. The type selects the type code in the link built for links.aspx. A request without a type
 * writes an error message and ends the response.
 */
namespace SollaDor.Web.user.share
{
    using SollaDor.UI.Page;
    using System;
    using System.Web;
    using System.Web.UI.HtmlControls;

    public class ShareCommonality : UserPage
    {
        public string linkto = string.Empty;
        protected HtmlGenericControl span1;
        protected HtmlGenericControl span_Receiver;
        public string ShareContent = string.Empty;
        public string ShareType = string.Empty;
        protected HtmlInputText sFriendIDGroup;
        protected HtmlInputHidden Hid_UserID;
        public string shareID = string.Empty;
        public string SourceURL = string.Empty;
        public int sUserID;
        public string sTitle = string.Empty;
        public string sTitle1 = string.Empty;
        public string Url = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.sUserID = base.UserID;
            this.ShareType = base.Request.QueryString["type"];
            this.sTitle = base.Request.QueryString["title"];
            this.shareID = base.Request.QueryString["Id"];
            this.Url = base.Request.QueryString["url"];
            // The link is built only for a non-empty url that IsWebLink accepts. The url is
            // attribute-encoded before it goes into href.
            if ((this.Url != string.Empty) && (this.Url != null) && IsWebLink(this.Url))
            {
                this.SourceURL = "<a href=\"" + HttpUtility.HtmlAttributeEncode(this.Url) + "\">详细...</a>";
            }
            this.ShareContent = base.Request.QueryString["content"];
            string str = "1";
            if (!string.IsNullOrEmpty(this.ShareType))
            {
                // Types 1 to 8 pass through unchanged, and any other non-empty value, such as 12
                // or abc, becomes 9. This keeps the type in linkto within 1 to 9.
                switch (this.ShareType)
                {
                    case "1":
                        str = "1";
                        break;

                    case "2":
                        str = "2";
                        break;

                    case "3":
                        str = "3";
                        break;

                    case "4":
                        str = "4";
                        break;

                    case "5":
                        str = "5";
                        break;

                    case "6":
                        str = "6";
                        break;

                    case "7":
                        str = "7";
                        break;

                    case "8":
                        str = "8";
                        break;

                    default:
                        str = "9";
                        break;
                }
                this.linkto = this.rooDir + "/home/share/links.aspx?Id=" + this.shareID + "&type=" + str + "&userid=1";
            }
            else
            {
                base.Response.Write("错误参数!!");
                base.Response.End();
            }
        }

        private static bool IsWebLink(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url.Trim(), UriKind.RelativeOrAbsolute, out uri))
            {
                return false;
            }
            return !uri.IsAbsoluteUri || (uri.Scheme == Uri.UriSchemeHttp) || (uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
