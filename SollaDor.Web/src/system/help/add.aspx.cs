/*
 * Admin page to create or edit a help article: a first view with id fills the form from that
 * article and keeps its ID in the hidden HelpID field; Button1 sends the form to Help.UpdateAdd
 * and returns to index.aspx when it reports a changed row.
 */
namespace SollaDor.Web.system.help
{
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Page;
    using System;
    using System.Data;

    /// <summary>
    /// Adds a help article, or edits the one given by id.
    /// </summary>
    public class add : ManagePage
    {
        protected string sort = "help";
        private Help help = new Help();
        protected System.Web.UI.WebControls.HiddenField HelpID;
        protected System.Web.UI.HtmlControls.HtmlTextArea TxtContent;
        protected System.Web.UI.WebControls.TextBox TxtSN;
        protected System.Web.UI.WebControls.TextBox TxtTitle;

        protected void Button1_Click(object sender, EventArgs e)
        {
            helpInfo info = new helpInfo();
            info.ID = Convert.ToInt32(this.HelpID.Value);
            info.SN = this.TxtSN.Text;
            info.Title = this.TxtTitle.Text;
            info.Content = this.TxtContent.Value;
            // The second argument is 0 for an add, when HelpID is 0, and 1 for an update; a result
            // of 0 or less keeps the admin on the form.
            if (this.help.UpdateAdd(info, info.ID == 0 ? 0 : 1) > 0)
            {
                base.Response.Redirect("index.aspx");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            string id = base.Request.QueryString["id"];
            // Only on the first view, so a post-back keeps what the admin typed rather than
            // reloading the stored article.
            if (!base.IsPostBack && !string.IsNullOrEmpty(id))
            {
                // getHelpInfo also matches an article whose SN is this number, so the row is picked by ID.
                DataRow[] rows = this.help.getHelpInfo(id).Select("ID=" + Convert.ToInt32(id));
                if (rows.Length > 0)
                {
                    this.HelpID.Value = rows[0]["ID"].ToString();
                    this.TxtSN.Text = rows[0]["SN"].ToString();
                    this.TxtTitle.Text = rows[0]["Title"].ToString();
                    this.TxtContent.Value = rows[0]["Content"].ToString();
                }
            }
        }
    }
}
