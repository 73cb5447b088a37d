/*
 * Loads the app named by the integer id query value and stops unless it belongs to the signed-in
 * user. On postback it copies the form fields into that AppInfo and saves it with
 * Developer.EditApp, then saves the submission state with Developer.EditAppAdmin and sets msg for
 * the page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.ApiInterface;
using SollaDor.Model.ApiInterface;

namespace SollaDor.Web.dev
{
    /// <summary>
    /// A developer edits an own app (?id=) and submits it, with the contact details, to the administrator.
    /// </summary>
    public partial class editabout : SollaDor.UI.Page.UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected AppInfo info;
        protected string msg = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            int id;
            // A missing or non-numeric id leaves id at 0, which is still passed to GetAppInfo.
            int.TryParse(Request.QueryString["id"], out id);
            info = App.GetAppInfo(id);
            // The owner check runs before any postback handling, and the return skips the save for
            // an app of another user.
            if (info.UserID != UserID)
            {
                PageError("这不是你的应用", "index.aspx");
                return;
            }
            if (IsPostBack)
            {
                info.AppName = Request.Form["AppName"];
                info.Description = Request.Form["Description"];
                info.Url = Request.Form["Url"];
                // Convert.ToInt32 gives 0 for a missing Type field and throws on non-numeric text.
                info.Type = Convert.ToInt32(Request.Form["Type"]);
                info.Mobile = Request.Form["Mobile"];
                info.Tel = Request.Form["Tel"];
                info.Email = Request.Form["Email"];
                Developer.EditApp(info);
                // ToAdmin becomes 1 only when toadmin is posted; otherwise it keeps its loaded
                // value, and msg is chosen from the resulting value.
                if (Request.Form["toadmin"] != null) info.ToAdmin = 1;
                Developer.EditAppAdmin(info);
                msg = info.ToAdmin == 1 ? "已提交审核" : "已保存";
            }
        }
    }
}
