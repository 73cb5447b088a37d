/*
 * Code-behind for a page with a title element and a message literal; loading it runs no code.
 */
using SollaDor.UI.Page;
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


namespace SollaDor.Web.inc
{
    public class RightPage : BasePage
    {
        protected HtmlGenericControl ptitle;
        protected Literal LtrMsg;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
