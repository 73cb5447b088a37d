/*
 * Edits an existing news item in a form. On the first request, Page_Load fills the fields from the
 * record whose id is in the query value "r". It also fills the class drop-down and selects the
 * record's class. Hidden fields keep the record id, author id and current picture path across the
 * postback. Button1 reads every field back into a NewsInfo, swaps the picture when a new file is
 * uploaded, calls UpdateNews, and returns to index.aspx when the result is positive.
 */
namespace SollaDor.Web.system.news
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class add : ManagePage
    {
        protected string sort = "news";
        private News ns = new News();
        protected System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.HiddenField NewsID;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequireName;
        protected System.Web.UI.WebControls.TextBox TxtClick;
        protected System.Web.UI.WebControls.DropDownList TxtClassID;
        protected System.Web.UI.HtmlControls.HtmlTextArea TxtContent;
        protected System.Web.UI.WebControls.TextBox TxtCreatTime;
        protected System.Web.UI.WebControls.CheckBox TxtIsSys;
        protected System.Web.UI.WebControls.CheckBox TxtisLock;
        protected System.Web.UI.WebControls.TextBox TxtTitle;
        protected System.Web.UI.WebControls.HiddenField TxtUserID;
        protected System.Web.UI.WebControls.FileUpload supfile;
        protected System.Web.UI.WebControls.HiddenField uppic;

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (base.Page.IsValid)
            {
                // NewsID and TxtUserID hold values that Page_Load wrote from the loaded record.
                // Convert.ToInt32 throws on an empty string, so a submit needs a page that was
                // opened with "r".
                int newsId = Convert.ToInt32(this.NewsID.Value);
                string title = this.TxtTitle.Text;
                string newscontent = this.TxtContent.Value;
                int iUserID = Convert.ToInt32(this.TxtUserID.Value);
                int classid = Convert.ToInt32(this.TxtClassID.SelectedValue);
                // The time text is parsed back with DateTime.Parse, and it was written with
                // DateTime.ToString on load, so both steps use the current culture's format.
                DateTime creattime = DateTime.Parse(this.TxtCreatTime.Text);
                int islock = 0;
                // The check boxes map to the integer flags islock and isSys, using 1 when checked
                // and 0 when not.
                if (this.TxtisLock.Checked)
                {
                    islock = 1;
                }
                int isSys = 0;
                if (this.TxtIsSys.Checked)
                {
                    isSys = 1;
                }
                // uppic keeps the existing picture path; only a new upload replaces it, with a
                // value such as "uploads/news/" plus the name returned by UploadFile.
                string sPic = this.uppic.Value;
                string sFileName = string.Empty;
                string sFilePath = "uploads/news";
                if (this.supfile.HasFile)
                {
                    Input.UploadFile(this.supfile.PostedFile, sFilePath, out sFileName);
                    sPic = sFilePath + "/" + sFileName;
                }
                string fromip = Public.GetClientIP();
                // The click count is typed by hand; a blank or non-numeric value throws
                // FormatException.
                int click = Convert.ToInt32(this.TxtClick.Text);
                // shareNum is always sent as 0 on update.
                int shareNum = 0;
                NewsInfo newsInfo = new NewsInfo();
                newsInfo.ClassID = classid;
                newsInfo.ID = newsId;
                newsInfo.Title = title;
                newsInfo.Content = newscontent;
                newsInfo.UserID = iUserID;
                newsInfo.CreatTime = creattime;
                newsInfo.islock = islock;
                newsInfo.isSys = isSys;
                newsInfo.Pic = sPic;
                newsInfo.IP = fromip;
                newsInfo.click = click;
                newsInfo.shareNum = shareNum;
                if (this.ns.UpdateNews(newsInfo, newsId) > 0)
                {
                    base.Response.Redirect("index.aspx");
                }
            }
        }

        /// <summary>
        /// Scans the items in order and selects the first whose Value equals str; if nothing
        /// matches, the current selection stays unchanged.
        /// </summary>
        public void getSelect(DropDownList select, string str)
        {
            for (int i = 0; i < select.Items.Count; i++)
            {
                if (str == select.Items[i].Value)
                {
                    select.SelectedValue = select.Items[i].Value;
                    break;
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                // The current time is only a default, and a loaded record overwrites it below.
                this.TxtCreatTime.Text = DateTime.Now.ToString();
                string n = base.Request.QueryString["r"];
                // classid stays 0 without "r", so getSelect keeps index 0 unless some class has ID
                // "0".
                int classid = 0;
                if (!string.IsNullOrEmpty(n))
                {
                    NewsInfo model = new NewsInfo();
                    model = this.ns.GetNewsId(Convert.ToInt32(n), 0);
                    this.TxtTitle.Text = model.Title;
                    this.TxtContent.Value = model.Content;
                    this.TxtCreatTime.Text = model.CreatTime.ToString();
                    if (model.islock == 1)
                    {
                        this.TxtisLock.Checked = true;
                    }
                    this.TxtClick.Text = model.click.ToString();
                    if (model.isSys == 1)
                    {
                        this.TxtIsSys.Checked = true;
                    }
                    this.NewsID.Value = model.ID.ToString();
                    this.TxtUserID.Value = model.UserID.ToString();
                    this.uppic.Value = model.Pic;
                    classid = model.ClassID;
                }
                DataTable dtNewsClass = this.ns.GetNewsClassD(0);
                if ((dtNewsClass != null) && (dtNewsClass.Rows.Count > 0))
                {
                    this.TxtClassID.DataSource = dtNewsClass;
                    this.TxtClassID.DataTextField = "className";
                    this.TxtClassID.DataValueField = "ID";
                    this.TxtClassID.DataBind();
                    // Index 0 is selected first so there is a fallback, and getSelect then moves
                    // the selection to the record's class when it is found.
                    this.TxtClassID.SelectedIndex = 0;
                    this.getSelect(this.TxtClassID, classid.ToString());
                }
                // DataBind has already copied the rows into the drop-down items, so the table is
                // not needed after binding.
                dtNewsClass.Clear();
                dtNewsClass.Dispose();
            }
        }
    }
}
