/*
 * Back-office start page; Page_Load does nothing, and sort gives the page the value "index".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.system
{
    public partial class index : ManagePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected string sort = "index";
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
