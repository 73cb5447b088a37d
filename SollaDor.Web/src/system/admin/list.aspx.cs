using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Manage;
using SollaDor.UI.Page;

namespace SollaDor.Web.system.admin
{
    /// <summary>
    /// The administrator accounts (Manager.AdminList), each with a link to adminEdit.aspx.
    /// </summary>
    public class list : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected Repeater RptData;
        protected string sort = "admin";

        protected void Page_Load(object sender, EventArgs e)
        {
            RptData.DataSource = new Manager().AdminList();
            RptData.DataBind();
        }
    }
}
