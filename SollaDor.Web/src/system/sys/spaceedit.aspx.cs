/*
 * Edit form for a space template. On the first request with r=edit, it loads the template with the
 * given id into the text boxes and stores the id and the current picture path in hidden fields. On
 * submit, an uploaded file replaces the picture path; otherwise the stored path is kept. It then
 * parses the numeric fields and saves everything through USpaceTemplate before redirecting to
 * index.aspx.
 */
namespace SollaDor.Web.system.sys
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class spaceedit : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlForm form1;
        protected TextBox TName;
        protected TextBox TPath;
        protected FileUpload supfile;
        protected HiddenField uppic;
        protected TextBox IPoint;
        protected TextBox GPoint;
        protected TextBox UserNumber;
        protected HiddenField ID;
        protected Button Button1;
        protected string sort = "sys";
        private Space sp = new Space();

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (base.Page.IsValid)
            {
                // The id comes from the hidden field filled on the first load; if that field is
                // empty, Convert.ToInt32 throws FormatException.
                int num = Convert.ToInt32(ID.Value);
                string str = TName.Text;
                string str2 = TPath.Text;
                DateTime now = DateTime.Now;
                string str3 = uppic.Value;
                string filePath = string.Empty;
                string path = "uploads/template/user";
                // Without a new file, str3 keeps the picture path stored in the hidden field, so
                // the existing picture survives the save.
                if (supfile.HasFile)
                {
                    // The path of the saved upload under uploads/template/user comes back through
                    // filePath and becomes the new picture.
                    Input.UploadFile(supfile.PostedFile, true, path, out filePath);
                    str3 = filePath;
                }
                // Non-numeric point or user number text throws here, before anything is saved.
                int iPoint = Convert.ToInt32(IPoint.Text);
                int gPoint = Convert.ToInt32(GPoint.Text);
                int userNumber = Convert.ToInt32(UserNumber.Text);
                sp.USpaceTemplate(num, str, str2, str3, now, 0, iPoint, gPoint, 0, 0, userNumber);
                base.Response.Redirect("index.aspx");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The fields are filled only on the first request, so that values edited and posted
            // back are not overwritten before Button1_Click reads them.
            if (!base.IsPostBack)
            {
                string str = base.Request.QueryString["r"];
                if (str == "edit")
                {
                    IDataReader spaceTemplateInfo = sp.getSpaceTemplateInfo(Convert.ToInt32(base.Request.QueryString["id"]));
                    // When no template matches the id, the fields stay empty and the hidden id
                    // stays blank.
                    if (spaceTemplateInfo.Read())
                    {
                        TName.Text = spaceTemplateInfo["TName"].ToString();
                        TPath.Text = spaceTemplateInfo["TPath"].ToString();
                        uppic.Value = spaceTemplateInfo["TPicture"].ToString();
                        IPoint.Text = spaceTemplateInfo["IPoint"].ToString();
                        GPoint.Text = spaceTemplateInfo["GPoint"].ToString();
                        UserNumber.Text = spaceTemplateInfo["UserNumber"].ToString();
                        ID.Value = spaceTemplateInfo["id"].ToString();
                    }
                    // The reader is closed once the single row has been read or found missing.
                    spaceTemplateInfo.Close();
                }
            }
        }
    }
}
