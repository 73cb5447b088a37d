/*
 * Page that only redirects visitors to the blog list, with r=all and f=1 in the query.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.UI.Page;
using SollaDor.UI.Enum;
using SollaDor.UI.Class;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;

namespace SollaDor.Web.home.ram
{
    public class blog : BasePage
    { 
        protected HtmlGenericControl ptitle;

        /// <summary>
        /// Page_Load事件加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect ends the response by default, so none of this page's own markup is
            // rendered.
            Response.Redirect("../blog/?r=all&f=1");
        }
    }
}
