/*
 * Ajax endpoint that echoes the r query value back HTML-encoded and ends the response, so the text
 * is shown as plain text rather than read as markup.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.UI.Page;
namespace SollaDor.Web.inc.Ajax.index
{
    public class logs : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string r = Request.QueryString["r"];
            Response.Write(HttpUtility.HtmlEncode(r));
            Response.End();
        }
    }
}
