/*
 * Declares an empty page class whose Page_Load does nothing, so the page renders only its markup
 * and form1.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.user.share
{
    public class Contentmore : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
