/*
 * Code-behind for a page whose load handler does nothing, so only its markup renders. It derives
 * from the plain ASP.NET Page rather than a user page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.Manage;
using SollaDor.Home;
using SollaDor.Config;

namespace SollaDor.Web.home.movie
{
    public class Search : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
