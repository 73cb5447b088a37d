/*
 * Admin page that loads one user's profile into form controls by the id in query r and saves edits
 * back. Page_Load also answers an AJAX request: when the posted Type is City, it writes that
 * province's cities as text and ends the response. getInfo fills the controls on first load.
 * Button1_Click reads them back, saves counters through UpdateBer and profile fields through
 * UpdateUser, then redirects. LoadInfo serves both the province and city lists.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.UI.Page;
namespace SollaDor.Web.system.user
{
	public class UserEdit :ManagePage
	{
		private User us=new User();
		private Space sp=new Space();
		protected string sort="user";
        protected void Page_Load(object sender, EventArgs e)
		{
            // The hidden txtUserID keeps the id across the postback, and Button1_Click reads it
            // from there.
            this.txtUserID.Value = base.Request.QueryString["r"];
			// Any exception thrown while loading is swallowed by the empty catch.
			try
			{
				string str=Request.Form["Type"];
				switch(str)
				{
					//绑定城市信息
					case "City":
						// Writes the city list for the posted province id and ends the response,
						// so no page markup is sent.
						LoadInfo(this.DrpCity,2,true);
						break;
					default:
						// Fields are filled only on the first request, so a postback keeps the
						// edited values for Button1_Click.
						if(!Page.IsPostBack)
						{
							getInfo();
						}
						break;
				}
			}
			catch
			{

			}
		}

		protected void getInfo()
		{
			string id = Request.QueryString["r"];
			if (string.IsNullOrEmpty(id))
				base.PageError("参数传递错误!", "index.aspx");
			UserInfo dr = us.GetUserInfo(int.Parse(id));
			// Provinces must be bound and selected before cities are loaded. Without a posted id,
			// LoadInfo falls back to DrpProvince.Value.
			LoadInfo(this.DrpProvince,1,false);
			this.DrpProvince.Value=dr.Province.ToString();
			LoadInfo(this.DrpCity,2,false);
			
			this.txtEmail.Text=dr.Email;
			this.txtName.Text=dr.Username;
			this.DrpCity.Value=dr.City.ToString();
            this.integral.Text = dr.integral.ToString();
            this.inteyb.Text = dr.inteyb.ToString();
            this.Click.Text = dr.Click.ToString();
            this.spanLoginNumber.InnerHtml = dr.LoginTimes.ToString();
            this.spanLastLoginTime.InnerHtml = dr.LastLoginTime.ToString();
            this.spanLastLoginIP.InnerHtml = dr.LastLoginIp;
			this.spanRegTime.InnerHtml=dr.RegTime.ToString();
            this.spanRegIP.InnerHtml = dr.RegIP;
			// The stored password value is kept in a hidden field so that a blank password box can
			// keep it on save.
			this.txthidPwd.Value=dr.Password;
			this.Portrait.Value = dr.Portrait.ToString();
            int InviterID = dr.InviterID;
            // An inviter id above 0 becomes a link showing the encoded inviter name. Otherwise the
            // text "self-registered" is shown.
            if (InviterID > 0)
            {
                this.InviterID.InnerHtml = "<a href=\"../../user?r=" + dr.InviterID + "\" target=\"_blank\">" + HttpUtility.HtmlEncode(us.GetUserName(dr.InviterID)) + "</a>";
            }
            else
            {
                this.InviterID.InnerHtml = "自行注册";
            }
			// Button1_Click casts the chosen value straight to EnumUserState, so these strings
			// must equal the enum's numeric values. Any other state leaves the radio selection
			// unchanged.
			switch(dr.State)
			{
				case EnumUserState.UnActive:
					radState.SelectedValue="0";
					break;
				case EnumUserState.Lock:
					radState.SelectedValue="1";
					break;
				case EnumUserState.Review:
					radState.SelectedValue="2";
					break;
				case EnumUserState.Normal:
					radState.SelectedValue="5";
					break;
			}
		}

        #region 加载省和城市
        /// <summary>
        /// i = 1 loads provinces and i = 2 loads cities; other values load nothing. When bl is
        /// true, rows are written as "ID,Name|" pairs and the response ends, so rows (1,A) and
        /// (2,B) give "1,A|2,B|". When bl is false, rows are bound to select with the first entry
        /// selected. A null or empty table changes nothing.
        /// </summary>
        public void LoadInfo(HtmlSelect select, int i, bool bl)
        {
            DataTable dt = null;

            if (i == 1)  //查询省份信息
            {
                dt = sp.getConstellation(1);
            }
            else if (i == 2)//查询城市信息
            {
                int ie;
                // The AJAX call posts id. On a normal page request the field is absent, int.Parse
                // throws, and the selected province is used instead.
                try
                {
                    ie = int.Parse(Request.Form["id"]);
                }
                catch
                {
                    ie = int.Parse(DrpProvince.Value);
                }
                dt = sp.getUserInfo(ie, 14);
            }
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    if (bl)
                    {
                        string str = "";

                        for (int k = 0; k < dt.Rows.Count; k++)
                        {
                            str += dt.Rows[k]["ID"].ToString() + "," + dt.Rows[k]["Name"].ToString() + "|";
                        }
                        Response.Write(str);
                        Response.End();
                    }
                    else
                    {
                        select.DataSource = dt;
                        select.DataTextField = "Name";
                        select.DataValueField = "ID";
                        select.DataBind();
                        select.SelectedIndex = 0;
                    }
                }
            }
          
        }
        #endregion
		#region 修改会员信息

        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl DivErr;
        protected HtmlForm form1;
        protected HtmlInputHidden txtUserID;
        protected HtmlInputHidden Portrait;
        protected TextBox txtName;
        protected RequiredFieldValidator RequireName;
        protected TextBox txtEmail;
        protected RequiredFieldValidator RequiredEmail;
        protected TextBox txtPwd;
        protected HtmlInputHidden txthidPwd;
        protected HtmlSelect DrpProvince;
        protected HtmlSelect DrpCity;
        protected RadioButtonList radState;
        protected HtmlGenericControl spanLoginNumber;
        protected HtmlGenericControl spanLastLoginTime;
        protected HtmlGenericControl spanLastLoginIP;
        protected HtmlGenericControl spanRegTime;
        protected HtmlGenericControl spanRegIP;
        protected TextBox integral;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox inteyb;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox Click;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected HtmlGenericControl InviterID;
        protected Button Button1;

		/// <summary>
		/// Builds a UserInfo from the form. Province and city are read from Request.Form by control
		/// name rather than from the HtmlSelect controls.
		/// </summary>
		protected void Button1_Click(object sender, EventArgs e)
		{
			UserInfo UserInfo=new UserInfo();
			UserInfo.Email=this.txtEmail.Text;
			UserInfo.Username=txtName.Text;
			UserInfo.State=(EnumUserState)int.Parse(this.radState.SelectedValue);
			UserInfo.Province=int.Parse(Request.Form["DrpProvince"]);
			UserInfo.City=int.Parse(Request.Form["DrpCity"]);
            UserInfo.Portrait = Convert.ToInt32(this.Portrait.Value);
			// An empty password box keeps the hidden stored value. Otherwise the trimmed text is
			// hashed with Input.MD5.
			if(txtPwd.Text=="")
			{
				UserInfo.Password=this.txthidPwd.Value;
			}
			else
			{
				UserInfo.Password=Input.MD5(txtPwd.Text.Trim(),false);
			}
            // Both updates run before their results are checked, so a failure in UpdateBer does
            // not stop UpdateUser. Success requires both results to be positive.
            int ser1 = us.UpdateBer(int.Parse(txtUserID.Value), Convert.ToInt32(integral.Text), Convert.ToInt32(inteyb.Text), Convert.ToInt32(Click.Text));
			int ser=us.UpdateUser(UserInfo,int.Parse(txtUserID.Value));
			
			
			if(ser>0 && ser1>0)
			{
                // The redirect reloads the page, so it shows the values now stored.
                Response.Redirect("UserEdit.aspx?r=" + txtUserID.Value);
			}
			else
			{
                base.PageError("修改会员信息失败!", "index.aspx");
			}
			
		}
		#endregion
	}
}
