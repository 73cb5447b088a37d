/*
 * Holds no content of its own: every request is redirected to the sibling search folder.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.Home;

namespace SollaDor.Web.home.friend
{
    public partial class find_friend : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Response.Redirect("../search/");
        }
    }

}
