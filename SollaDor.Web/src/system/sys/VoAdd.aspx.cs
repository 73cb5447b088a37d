/*
 * Shows an add-or-edit form for a vocation name. When Flag=1 is in the query string, the page is
 * in edit mode and ID and Name are prefilled from the query string. Otherwise ID is 0 and the name
 * is blank. Button1_Click sends the ID, the name and the flag to UpdateAddVocation and maps its
 * result. A result of 1 redirects to vo.aspx, 2 reports a duplicate name, and anything else shows
 * a generic error.
 */
using System;
using System.Web;
using System.Web.Security;
using SollaDor.UI.Page;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Common;
namespace SollaDor.Web.system.sys
{
    public partial class VoAdd : ManagePage
    {
        protected string sort = "sys";
        private Space sp = new Space();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Any exception during the first load is swallowed, and the fields keep whatever
            // values they already had.
            try
            {
                if (!IsPostBack)
                {
                    txtFlag.Value = Request.QueryString["Flag"];
                    // The flag stays in a hidden field so the mode survives the postback.
                    if (txtFlag.Value == "1")
                    {
                        txtID.Value = Request.QueryString["ID"];
                        //名称
                        txtVocationName.Value = Request.QueryString["Name"];

                    }
                    else
                    {
                        txtID.Value = "0";
                        txtVocationName.Value = "";
                    }
                }
            }
            catch { }

        }

        protected void Button1_Click(object sender, System.EventArgs e)
        {
            // txtID and txtFlag must parse as integers, so the save depends on the values set
            // during the first load.
            int i = sp.UpdateAddVocation(int.Parse(txtID.Value), txtVocationName.Value, int.Parse(txtFlag.Value));
            if (i == 1)
            {
                txtID.Value = "";
                Response.Redirect("vo.aspx");
            }
            else if (i == 2)
            {
                PageError("操作失败,该行业名称已经存在!", "vo.aspx");
            }
            else
            {
                PageError("操作失败!", "vo.aspx");
            }
        }

    }
}
