/*
 * Shows and saves the signed-in user's basic profile: gender, birthday and its privacy, zodiac,
 * home province and city, vocation, and marriage. A first GET fills the selects from lookup tables
 * and the stored row, sets the account-state text, and builds a warning banner for a first login
 * or a missing head image. Form posts then act on the Type field: City returns one province's
 * cities as text, and Edit validates and saves the profile, answering with a numeric code. The
 * city list reads the province select, so the province select must be filled first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.UI.Page;
using SollaDor.Model;

namespace SollaDor.Web.home.space
{
    public class edit : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtYear;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtDay;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlSelect gender;
        protected System.Web.UI.HtmlControls.HtmlInputText birth;
        protected System.Web.UI.HtmlControls.HtmlSelect birthPrivacy;
        protected System.Web.UI.HtmlControls.HtmlSelect zodiac;
        protected System.Web.UI.HtmlControls.HtmlSelect homeprovince;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidProvince;
        protected System.Web.UI.HtmlControls.HtmlSelect SelCity;
        protected System.Web.UI.HtmlControls.HtmlSelect vocation;

        Space sp = new Space();
        public bool isFirst = false;
        public string param = string.Empty;
        public string isMarr = string.Empty;
        /// <summary>
        /// Head image path, set only in the non-postback branch. Submit reads it to choose between
        /// codes 1 and 2.
        /// </summary>
        public string path = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                getUserInfo();
                GetMyState();//获取审核状态
                path = GetHeadPath(UserID);
                string headImage = GetHeadPath(UserID);
                string flag = Request.QueryString["f"];
                // f=1 marks a first login: the banner asks the user to complete the profile, and
                // param carries "?f=1".
                if (flag == "1")
                {
                    isFirst = true;
                    param = "?f=1";
                    GetTiShiDivStr = "<div class=\"msg-warn\">您是第一次登陆本系统，请您完善基本资料。以方便未来的朋友认识您！特别是您的<a href=\"" + rooDir + "/home/space/userheadphoto.aspx\">头像</a>！</div>";
                }
                else
                {
                    if (!string.IsNullOrEmpty(headImage))
                    {
                        isFirst = false;
                        param = string.Empty;
                        GetTiShiDivStr = string.Empty;
                    }
                    else
                    {
                        isFirst = true;
                        GetTiShiDivStr = "<div class=\"msg-warn\">您还没上传头像！为方便朋友找到您！请及时<a href=\"" + rooDir + "/home/space/userheadphoto.aspx\">上传头像</a>，也可以使用<a href=\"" + rooDir + "/home/space/UserHead-Camera.aspx?r=" + UserID + "\">摄像头拍摄头像</a>。</div>";
                    }
                }
            }
            // This part runs on every request, after the first-load branch when that branch
            // applies. Exceptions raised while parsing form fields are caught and dropped here.
            try
            {
                string Type = Request.Form["Type"];
                string id = Request.Form["id"];

                if (Type == "City")
                {
                    LoadInfo(SelCity, 3, true);
                }
                else if (Type == "Edit")
                {
                    Submit();
                }
            }
            catch { }
        }

        public string GetTiShiDivStr = string.Empty;
        protected System.Web.UI.HtmlControls.HtmlGenericControl GetState;
        public void GetMyState()
        {
            string StateStr = string.Empty;
            SollaDor.Model.UserInfo ui = new SollaDor.Model.UserInfo();  //在线用户实体类
            User User = new User();
            ui = User.GetUserInfo(UserID);
            // States 0, 2 and 5 each get a label, and state 2 also gets a link to send the email
            // check. State 1 and any other value leave the text empty.
            switch ((int)ui.State)
            {
                case 0:
                    StateStr = "<strong class=\"reshow\">帐号状态：</strong>注册未验证邮件";
                    break;

                case 2:
                    StateStr = "<strong class=\"reshow\">帐号状态：</strong>状态正常！但未验证邮件。<a href=\"../../EmailActive.aspx?email=" + ui.Email + "&r=" + UserID + "\">发送验证进行电子邮件验证。</a>";
                    break;
                case 5:
                    StateStr = "<strong class=\"reshow\">帐号状态：</strong>已验证电子邮件(" + ui.Email + ")。状态正常。";
                    break;
                case 1:
                    
                    break;
            }
            GetState.InnerHtml = StateStr;
        }

        public void getUserInfo()
        {
            // Only the first row is read, and nothing is filled when no row comes back.
            DataTable dt = sp.getUserInfo(UserID, 0);
            if (dt != null && dt.Rows.Count > 0)
            {
                if (Input.IsDate(dt.Rows[0]["birthday"].ToString()))
                {
                    birth.Value = DateTime.Parse(dt.Rows[0]["birthday"].ToString()).ToShortDateString();
                }
                // Gender, zodiac, province, city and vocation are matched by visible text, while
                // birth privacy is matched by option value.
                getSelect(gender, dt.Rows[0]["Sex"].ToString(), true);
                getSelect(birthPrivacy, dt.Rows[0]["BirthidayDisplay"].ToString(), false);
                isMarr = dt.Rows[0]["Marriage"].ToString();
                LoadInfo(zodiac, 2, false);
                getSelect(zodiac, dt.Rows[0]["Constellation"].ToString(), true);
                // The province must be bound and selected before the cities load, because LoadInfo
                // mode 3 falls back to homeprovince.Value when the form has no id.
                LoadInfo(homeprovince, 1, false);
                getSelect(homeprovince, dt.Rows[0]["HomeProv"].ToString(), true);
                LoadInfo(SelCity, 3, false);
                getSelect(SelCity, dt.Rows[0]["HomeCity"].ToString(), true);
                LoadInfo(vocation, 0, false);
                getSelect(vocation, dt.Rows[0]["VocName"].ToString(), true);
            }
        }

        /// <summary>
        /// Selects the first option whose Text (bl true) or Value (bl false) equals str. With no
        /// match the current selection stays, which after LoadInfo is the first option.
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
                else
                {
                    if (str == select.Items[i].Value)
                    { 
                        select.Value = select.Items[i].Value;
                        return;
                    }

                }
            }
        }

        /// <summary>
        /// Modes 0, 1 and 2 call getConstellation with 2, 1 and 0, and are used for vocation,
        /// province and zodiac. Mode 3 reads the cities of a province through getUserInfo(pid, 14).
        /// </summary>
        public void LoadInfo(HtmlSelect select, int i, bool bl)
        {
            DataTable dt = null;
            if (i == 0)
            {
                 dt = sp.getConstellation(2);
            }
            else if (i == 1)
            {
                 dt = sp.getConstellation(1);
            }
            else if (i == 2)
            {
                 dt = sp.getConstellation(0);
            }
            else if (i == 3)
            {
                int pid;
                // When the form has no numeric id, int.Parse throws and the province select's
                // value is used instead.
                try
                {
                    pid = int.Parse(Request.Form["id"]);
                }
                catch
                {
                    pid = int.Parse(homeprovince.Value);
                }
                dt = sp.getUserInfo(pid, 14);

            }
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    string str = "";
                    // bl true answers an AJAX call: rows (1, A) and (2, B) become "1,A|2,B|" and
                    // the response ends. bl false binds the select and picks its first option.
                    if (bl)
                    {
                        #region
                        for (int n = 0; n < dt.Rows.Count; n++)
                        {
                            str = str + dt.Rows[n]["ID"].ToString() + "," + dt.Rows[n]["Name"].ToString() + "|";
                        }
                        Response.Write(str); Response.End();
                        #endregion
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


        /// <summary>
        /// Answer codes are 3 for an unparsable birth date and 4 when the birth year is under ten
        /// years back. After a one-row update the answer is 1 or 2, depending on the head image
        /// path, and any other update result writes nothing.
        /// </summary>
        public void Submit()
        {
            SollaDor.Model.UserBasicInfo ubi = new SollaDor.Model.UserBasicInfo();

            ubi.UserID = UserID;
            ubi.Sex = int.Parse(Request.Form["sex"]);

            #region 验证
            if (!Input.IsDate(Request.Form["birth"]))
            {
                Response.Write("3"); Response.End();
            }
            else
            {
                DateTime bt = DateTime.Parse(Request.Form["birth"]);
                int nd = bt.Year;
                int dqnd = System.DateTime.Now.Year;
                // Only years are compared: a birth year 9 below the current year gives 9 and code
                // 4, whatever the month or day.
                int ndj = dqnd - nd;
                if (ndj < 10)
                {
                    Response.Write("4"); Response.End();
                }
            }
            #endregion
            // Every remaining field goes through int.Parse, so a missing or non-numeric one throws
            // into Page_Load's catch before any update.
            ubi.Birthday = Convert.ToDateTime(Request.Form["birth"]);
            ubi.BirthidayDisplay = int.Parse(Request.Form["birthPrivacy"]);
            ubi.Constellation = int.Parse(Request.Form["zodiac"]);
            ubi.HomeProv = int.Parse(Request.Form["homeprovince"]);
            ubi.HomeCity = int.Parse(Request.Form["SelCity"]);
            ubi.Vocation = int.Parse(Request.Form["vocation"]);
            ubi.Marriage = int.Parse(Request.Form["Marriage"]); 

            int a = sp.UpdateUserInfo(ubi, UserID, 0);
            if (a == 1)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    Response.Write("1"); Response.End();
                }
                else
                {
                    Response.Write("2"); Response.End();
                }
            }
        }
    }
}
