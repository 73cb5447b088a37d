/*
 * Reads an Id, a type code and a userid from the query string and redirects the browser to a page
 * chosen by the type code, with the Id placed in that page's query string. Type "1" differs from
 * the others: it looks up a stored URL for the Id through Share and sends the browser to url.aspx
 * carrying that URL.
 */
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.UI.Page;
using System;
using System.Web.UI.HtmlControls;

public class user_share_LinkTo : UserPage
{
    protected HtmlForm form1;
    /// <summary>
    /// Used only by type "1", to turn the numeric Id into a stored URL address.
    /// </summary>
    private Share sd = new Share();

    protected void Page_Load(object sender, EventArgs e)
    {
        string str = base.Request.QueryString["Id"];
        string str2 = base.Request.QueryString["type"];
        string str3 = base.Request.QueryString["userid"];
        if (!(((str != null) || (str != string.Empty)) && ((str2 != null) || (str2 != string.Empty)) && ((str3 != null) || (str3 != string.Empty))))
        {
            base.PageError("错误的参数", "javascript:history.back();");
        }
        string str4 = string.Empty;
        switch (str2)
        {
            case "1":
            {
                // The Id must be numeric here, or Convert.ToInt32 throws FormatException. The
                // looked-up URL is encoded so it travels as one value of url.aspx's url parameter.
                string str5 = this.rooDir + "/home/url.aspx?url=" + Input.URLEncode(this.sd.GetURLAddress(Convert.ToInt32(str)));
                // The one-argument Response.Redirect ends the response, so for type "1" the
                // redirect at the bottom of the method never runs.
                base.Response.Redirect(str5);
                break;
            }
            case "2":
                str4 = this.rooDir + "/home/Album/PhotoView.aspx?r[0]=" + str + "&r[1]=" + "";
                break;

            case "3":
                str4 = this.rooDir + "/home/Album/Albumview.aspx?r[1]=" + str;
                break;

            case "4":
                str4 = this.rooDir + "/home/blog/article.aspx?r=" + str;
                break;

            case "5":
                str4 = this.rooDir + "视频";
                break;

            case "6":
                str4 = this.rooDir + "/user/?r=" + str;
                break;

            case "7":
                str4 = this.rooDir + "/home/news/content.aspx?nid=" + str;
                break;

            case "9":
                str4 = "音乐";
                break;

            default:
                str4 = "其他";
                break;
        }
        // All types other than "1" end up here with the address chosen by the switch.
        base.Response.Redirect(str4);
    }
}
