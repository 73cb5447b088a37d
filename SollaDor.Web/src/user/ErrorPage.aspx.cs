/*
 * Shows the error message passed in the query value "r". The message is HTML-encoded into the
 * LtrMsg literal; without "r", the literal stays as the markup defines it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Home;

using SollaDor.UI.Page;
using SollaDor.Config;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.ApiInterface;

namespace SollaDor.Web.user
{
    public class ErrorPage : BasePage
    {
        protected HtmlGenericControl ptitle;
        protected Literal LtrMsg;
        protected void Page_Load(object sender, EventArgs e)
        {

            if (Request.QueryString["r"] != null)
            {
                // Encoding makes markup characters show as text; for example, "<b>" is displayed
                // literally.
                LtrMsg.Text = HttpUtility.HtmlEncode(Request.QueryString["r"]);
            }
        }
    }
}
