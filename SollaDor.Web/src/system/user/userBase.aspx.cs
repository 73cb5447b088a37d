/*
 * Admin page to view and edit one user's basic profile, identified by r in the query string and
 * kept in the hidden txtUserID field. A first GET binds the zodiac, vocation, province and city
 * dropdowns, then getLXInfo copies the stored profile into the controls. A post with Type City
 * instead returns the cities of a province as text for the page's script. Button1_Click rebuilds
 * the profile from the posted form and saves it. Exceptions raised during Page_Load are caught and
 * ignored.
 */
namespace SollaDor.Web.system.user
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class UserBase : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected string sort = "user";
        private Space sp = new Space();
        private User us = new User();
        protected HtmlForm form1;
        protected HtmlGenericControl DivErr;
        protected HtmlInputHidden txtUserID;
        protected HtmlInputHidden Portrait;
        protected Button Button1;
        protected HtmlSelect gender;
        protected HtmlInputText txtBrith;
        protected HtmlSelect birthPrivacy;
        protected HtmlSelect selVocation;
        protected HtmlSelect homeprovince;
        protected HtmlInputHidden hidProvince;
        protected HtmlSelect SelCity;
        protected HtmlSelect zodiac;
        protected HtmlInputText txtMSN;
        protected HtmlInputText txtGTalk;
        protected HtmlInputText txtQQ;
        protected HtmlInputText txtSkype;
        protected HtmlInputText txtMobile;
        protected HtmlInputText txtTel;
        protected HtmlInputText txtAddress;
        protected HtmlInputText txtHttp;
        /// <summary>
        /// pID receives the user's stored province while the province list is loaded.
        /// </summary>
        protected string pID = string.Empty;

        /// <summary>
        /// The selects and txtUserID are read from Request.Form by field name, while the text boxes
        /// are read through their controls. int.Parse throws on a missing or non-numeric field. A
        /// return of 1 from UpdateUserBase reloads the page for the same user.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            UserBasicInfo info = new UserBasicInfo();
            info.UserID = int.Parse(base.Request.Form["txtUserID"]);
            info.Sex = int.Parse(base.Request.Form["gender"]);
            // Convert.ToDateTime parses txtBrith using the server's current culture.
            info.Birthday = Convert.ToDateTime(base.Request.Form["txtBrith"]);
            info.Constellation = int.Parse(base.Request.Form["zodiac"]);
            info.MSN = this.txtMSN.Value;
            info.QQ = this.txtQQ.Value;
            info.Skype = this.txtSkype.Value;
            info.Tel = this.txtTel.Value;
            info.WebSite = this.txtHttp.Value;
            info.Mobile = this.txtMobile.Value;
            info.GTalk = this.txtGTalk.Value;
            info.Addr = this.txtAddress.Value;
            info.BirthidayDisplay = int.Parse(base.Request.Form["birthPrivacy"]);
            info.Vocation = int.Parse(base.Request.Form["selVocation"]);
            info.HomeProv = int.Parse(base.Request.Form["homeprovince"]);
            info.HomeCity = int.Parse(base.Request.Form["SelCity"]);
            if (this.us.UpdateUserBase(info) == 1)
            {
                base.Response.Redirect("userBase.aspx?r=" + this.txtUserID.Value);
            }
            else
            {
                base.PageError("修改会员信息失败!", "userbase.aspx");
            }
        }

        /// <summary>
        /// Copies the stored profile into the form controls. Page_Load calls it last, after every
        /// dropdown has been bound.
        /// </summary>
        public void getLXInfo(int UserId)
        {
            UserBasicInfo userBasic = this.us.GetUserBasic(UserId);
            this.gender.Value = userBasic.Sex.ToString();
            // The check compares short date text, so it matches only when the server's short date
            // format prints the unset date as 0001-1-1. In that case the box shows 2008-1-1.
            if (userBasic.Birthday.ToShortDateString() == "0001-1-1")
            {
                this.txtBrith.Value = "2008-1-1";
            }
            else
            {
                this.txtBrith.Value = userBasic.Birthday.ToShortDateString();
            }
            this.txtMSN.Value = userBasic.MSN;
            this.txtGTalk.Value = userBasic.GTalk;
            this.txtQQ.Value = userBasic.QQ;
            this.txtSkype.Value = userBasic.Skype;
            this.txtMobile.Value = userBasic.Mobile;
            this.txtTel.Value = userBasic.Tel;
            this.txtAddress.Value = userBasic.Addr;
            this.txtHttp.Value = userBasic.WebSite;
            this.birthPrivacy.Value = userBasic.BirthidayDisplay.ToString();
            this.selVocation.Value = userBasic.Vocation.ToString();
            this.homeprovince.Value = userBasic.HomeProv.ToString();
            this.SelCity.Value = userBasic.HomeCity.ToString();
        }

        /// <summary>
        /// Selects the first option whose text (bl true) or value (bl false) equals str, then
        /// stops. With no match the selection stays unchanged. For example, str "3" with bl false
        /// picks the option whose value is 3.
        /// </summary>
        public void getSelect(HtmlSelect select, string str, bool bl)
        {
            for (int i = 0; i < select.Items.Count; i++)
            {
                if (bl)
                {
                    if (str == select.Items[i].Text)
                    {
                        select.Value = select.Items[i].Value;
                        return;
                    }
                }
                else if (str == select.Items[i].Value)
                {
                    select.Value = select.Items[i].Value;
                    return;
                }
            }
        }

        /// <summary>
        /// Binds zodiac from getConstellation(0), then selects the user's stored constellation by
        /// value. txtUserID must already hold the user ID.
        /// </summary>
        public void LoadInfo()
        {
            DataTable constellation = this.sp.getConstellation(0);
            if ((constellation != null) && (constellation.Rows.Count > 0))
            {
                this.zodiac.DataSource = constellation;
                this.zodiac.DataTextField = "Name";
                this.zodiac.DataValueField = "ID";
                this.zodiac.DataBind();
                this.zodiac.SelectedIndex = 0;
                UserBasicInfo userBasic = new UserBasicInfo();
                userBasic = this.us.GetUserBasic(Convert.ToInt32(this.txtUserID.Value));
                this.getSelect(this.zodiac, userBasic.Constellation.ToString(), false);
            }
        }

        /// <summary>
        /// i picks the source. 0 loads getConstellation(2) for selVocation. 1 loads
        /// getConstellation(1) for homeprovince and stores the user's HomeProv in pID. 2 loads the
        /// children of a parent id through getUserInfo(id, 14). With bl true the rows are written
        /// as ID,Name| pairs and the response ends; otherwise they are bound to select with the
        /// first option chosen.
        /// </summary>
        public void LoadInfo(HtmlSelect select, int i, bool bl)
        {
            DataTable table = null;
            if (i == 0)
            {
                table = this.sp.getConstellation(2);
            }
            else if (i == 1)
            {
                table = this.sp.getConstellation(1);
                UserBasicInfo userBasic = new UserBasicInfo();
                userBasic = this.us.GetUserBasic(Convert.ToInt32(this.txtUserID.Value));
                this.pID = userBasic.HomeProv.ToString();
            }
            else if (i == 2)
            {
                int id;
                try
                {
                    // On the AJAX call the parent comes from the posted id. Otherwise int.Parse
                    // throws and homeprovince's selected value is used. On a first GET that is the
                    // first bound province, since getLXInfo sets the stored province only
                    // afterwards.
                    id = int.Parse(base.Request.Form["id"]);
                }
                catch
                {
                    id = int.Parse(this.homeprovince.Value);
                }
                table = this.sp.getUserInfo(id, 14);
            }
            if ((table != null) && (table.Rows.Count > 0))
            {
                string str = "";
                if (bl)
                {
                    for (int j = 0; j < table.Rows.Count; j++)
                    {
                        string str2 = str;
                        str = str2 + table.Rows[j]["ID"].ToString() + "," + table.Rows[j]["Name"].ToString() + "|";
                    }
                    base.Response.Write(str);
                    base.Response.End();
                }
                else
                {
                    select.DataSource = table;
                    select.DataTextField = "Name";
                    select.DataValueField = "ID";
                    select.DataBind();
                    select.SelectedIndex = 0;
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string str = base.Request.Form["Type"];
                // A posted Type of City marks the AJAX request for cities. txtUserID is set from r
                // before LoadInfo runs.
                if (str == "City")
                {
                    this.txtUserID.Value = base.Request.Form["r"];
                    this.LoadInfo(this.SelCity, 2, true);
                }
                else if (!base.IsPostBack)
                {
                    // txtUserID must be set before the LoadInfo calls, since they read the user's
                    // profile through it.
                    this.txtUserID.Value = base.Request.QueryString["r"];
                    this.LoadInfo();
                    this.LoadInfo(this.selVocation, 0, false);
                    this.LoadInfo(this.homeprovince, 1, false);
                    this.LoadInfo(this.SelCity, 2, false);
                    this.getLXInfo(int.Parse(this.txtUserID.Value));
                }
            }
            catch
            {
            }
        }
    }
}
