/*
 * Searches members either by a name keyword or by area, age range, sex and a photo flag, all
 * carried in the query string. Page_Load rejects guests when the GuestSearch setting is '0',
 * copies the query values into string fields with defaults, and on a first load builds the
 * province options and a script list of cities. It then mirrors the filters into the hidden inputs
 * and calls getUser. That method parses the fields, fetches one page of rows, adds age, photo and
 * hobby values to each row, and builds a navigator that repeats every filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using SollaDor.Model;

namespace SollaDor.Web.home.search
{
    public class index : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtCity;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtBegin;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtEnd;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtSex;
        protected System.Web.UI.HtmlControls.HtmlSelect selBegin;
        protected System.Web.UI.HtmlControls.HtmlSelect selEnd;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox CheTX;
        protected System.Web.UI.WebControls.Repeater RptData;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivPage;

        protected string province = string.Empty;
        protected string cityarray = string.Empty;
        protected string title = string.Empty;


        Areas ars = new Areas();

        protected void Page_Load(object sender, EventArgs e)
        {
            gUser = BasePage.GetCUserID();
            string n = Public.GetXMLValue("GuestSearch");
            if (n == "0" && gUser == 0)
            {
                base.PageError("会员才能搜索！", "javascript:history.back()", true);
            }
            // Pr starts null on every request, so the query values are reread on postbacks as well
            // as on first loads.
            if (!IsPostBack || Pr == null)
            {
                try
                {

                    Pr = Request.QueryString["pr"];
                    City = Request.QueryString["City"];
                    beginYear = Request.QueryString["Begin"];
                    YearEnd = Request.QueryString["End"];
                    Sex = Request.QueryString["Sex"];
                    IsTx = Request.QueryString["TX"];
                    Key = Request.QueryString["namekey"];
                }
                catch
                {
                    Pr = "0";
                    City = "0";
                    beginYear = "0";
                    YearEnd = "0";
                    Sex = "2";
                    IsTx = "0";
                    Key = string.Empty;
                }

                // Missing or empty values fall back to 0, with Sex '2'; any other non-numeric
                // value still reaches int.Parse later and throws there.
                if (string.IsNullOrEmpty(Pr))
                {
                    Pr = "0";
                }
                if (string.IsNullOrEmpty(City))
                {
                    City = "0";
                }

                if (string.IsNullOrEmpty(beginYear))
                {
                    beginYear = "0";
                }
                if (string.IsNullOrEmpty(YearEnd))
                {
                    YearEnd = "0";
                }
                if (string.IsNullOrEmpty(Sex))
                {
                    Sex = "2";
                }
                if (string.IsNullOrEmpty(IsTx))
                {
                    IsTx = "0";
                }
            }
            if (!IsPostBack)
            {
                Dict Dt = new Dict();
                System.Collections.Generic.IList<Model.DictAreaInfo> areas = Dt.GetArea();
                foreach (Model.DictAreaInfo area in areas)
                {
                    // Areas with ParentID 0 become province options, with the one matching Pr
                    // preselected. Every other area becomes a JavaScript 'new Array(parent, id,
                    // name)' entry, comma-joined, so two cities give 'new Array(...),new
                    // Array(...)'.
                    if (area.ParentID.Equals(0))
                    {
                        if (int.Parse(Pr) == area.ID)
                            province += "<option value=\"" + area.ID + "\" selected=\"selected\">" + area.Name + "</option>";
                        else
                            province += "<option value=\"" + area.ID + "\">" + area.Name + "</option>";
                    }
                    else
                    {
                        if (!cityarray.Equals(string.Empty)) cityarray += ",";
                        cityarray += "new Array('" + area.ParentID + "','" + area.ID + "','" + area.Name + "')";
                    }
                }
                // Binding happens only on a first load, when province and cityarray have been
                // filled.
                this.DataBind();
            }

            // The filters are copied into the hidden inputs on every request, postbacks included.
            txtCity.Value = City;
            txtBegin.Value = beginYear;
            txtEnd.Value = YearEnd;
            txtSex.Value = Sex;
            if (IsTx == "1")
            {
                CheTX.Checked = true;
            }            
            getUser();
        }
        /// <summary>
        /// Viewer id from GetCUserID; 0 is treated as a guest above.
        /// </summary>
        public int gUser = 0;
        public void getUser()
        {
            // The range is rejected only when an end age is set and the start exceeds it: Begin 30
            // with End 20 sets the error title and returns before any query, while End 0 leaves
            // Begin unchecked.
            if (int.Parse(YearEnd) > 0)
            {
                if (int.Parse(beginYear) > int.Parse(YearEnd))
                {
                    title = "年龄范围无效,请重新选择！"; return;
                }
            }
            int totalCount = 0;//数据总数,
            int totall = 0;
            int PageCurrent = 0;
            int pageSize = 30;

            // A missing Page value converts to 0.
            PageCurrent = Convert.ToInt32(Request.QueryString["Page"]);
            DataTable dt = null;
            // A keyword takes priority and ignores the other filters; the stored query receives it
            // as @key with Blur 3.
            if (!string.IsNullOrEmpty(Key))
            {
                #region
                SqlConditionInfo s = new SqlConditionInfo("@key", Key, System.TypeCode.String);
                s.Blur = 3;
                dt = UtilPage.GetPage("Search_Name_User", PageCurrent, pageSize, out totalCount, out totall, new SqlConditionInfo[] { s });
                #endregion
            }
            else
            {
                dt = UtilPage.GetUserPage(int.Parse(Pr), int.Parse(City), int.Parse(beginYear), int.Parse(YearEnd), int.Parse(Sex), int.Parse(IsTx), PageCurrent, pageSize, out totalCount, out totall, null);
            }
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    BasePage bp = new BasePage();
                    #region
                    // Extra string column for the age text shown on each row.
                    dt.Columns.Add("brith", typeof(string)); //创建列 
                    //计算用户年龄和取爱好
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int age = 0;
                        //取头像
                        dt.Rows[i]["Photo"] = GetHeadImage(Convert.ToInt32(dt.Rows[i]["userid"].ToString()), 1);
                        #region
                        // An age is shown only when a birthday exists, BirthidayDisplay is '0' or
                        // '2', the date splits into three '-' parts and its year is outside a
                        // fixed set of skipped values.
                        if (dt.Rows[i]["Birthday"].ToString() != null && dt.Rows[i]["Birthday"].ToString() != string.Empty && dt.Rows[i]["BirthidayDisplay"].ToString()!="3")
                        {
                            string[] c = dt.Rows[i]["Birthday"].ToString().Split('-');
                            if (c.Length == 3)
                            {
                                string cyear = c[0].ToString();  //年份

                                if (cyear != "1900" && cyear != "1901" && cyear != "1902" && cyear != "1903" && cyear != "1905")
                                {
                                    if (dt.Rows[i]["BirthidayDisplay"].ToString() == "0" || dt.Rows[i]["BirthidayDisplay"].ToString() == "2")
                                    {
                                        // Age is the current year minus the birth year, ignoring
                                        // month and day, and is written only from 13 to 59: a
                                        // difference of 25 gives '25 岁', while 12 or 60 leaves the
                                        // column empty.
                                        age = int.Parse(System.DateTime.Now.Year.ToString()) - int.Parse(cyear);
                                        if (age < 60 && age > 12)
                                        {
                                            dt.Rows[i]["brith"] = age + " 岁";
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        //取爱好
                        string p = "";
                        // Non-blank comma-separated hobbies are joined with two spaces each and
                        // cut to 15 characters before the prefix is added: 'a,,b' gives 'a  b  '.
                        if (dt.Rows[i]["Favourite"].ToString() != null && dt.Rows[i]["Favourite"].ToString() != string.Empty)
                        {
                            //处理爱好
                            string[] tmpname = dt.Rows[i]["Favourite"].ToString().Split(',');
                            for (int l = 0; l < tmpname.Length; l++)
                            {
                                if (tmpname[l].ToString().Trim() != "")
                                {
                                    p = p + tmpname[l].ToString() + "  ";
                                }
                            }
                            if (p.Length > 15)
                            {
                                p = p.Substring(0, 15);
                            }
                            dt.Rows[i]["Favourite"]="爱好:" + p;
                        }
                    }
                    RptData.DataSource = dt;
                    RptData.DataBind();
                    #endregion
                }
                else
                {
                    // Only the title is set here; the repeater stays unbound.
                    title = "没有您要找的朋友！";
                }
            }
            else
            {
                title = "没有您要找的朋友！";
            }
            // The navigator appears only past 30 rows and gets totall as its second argument;
            // every filter is escaped into its URL so later pages repeat the search.
            if (totalCount > pageSize)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(PageCurrent, totall, "index.aspx?namekey=" + EscapeQueryValue(Key) + "&Pr=" + EscapeQueryValue(Pr) + "&City=" + EscapeQueryValue(City) + "&Begin=" + EscapeQueryValue(beginYear) + "&End=" + EscapeQueryValue(YearEnd) + "&Sex=" + EscapeQueryValue(Sex) + "&TX=" + EscapeQueryValue(IsTx));
            }
            else
            {
                DivPage.InnerHtml = string.Empty;
            }

        }

        /// <summary>
        /// These filter values are kept as strings between Page_Load and getUser, which parses the
        /// numeric ones with int.Parse.
        /// </summary>
        protected string Pr = null;
        protected string City = null;
        protected string beginYear = null;
        protected string YearEnd = null;
        protected string Sex = null;
        protected string IsTx = null;
        protected string Key = null;

        /// <summary>
        /// Percent-encodes a value for the query string; null becomes an empty value.
        /// </summary>
        private static string EscapeQueryValue(string value)
        {
            return Uri.EscapeDataString(value ?? string.Empty);
        }


        /// <summary>
        /// When the session has timed out, the add link is returned without checking the relation.
        /// Otherwise the viewer's own row gets nothing, and relation 0, 3 and 4 give the add link,
        /// the waiting notice and the request link, with other values giving nothing.
        /// </summary>
        protected string AddFriend(object uid, object unm)
        {
            string returnstr = string.Empty;
            string headPath = GetHeadImage(Convert.ToInt32(uid.ToString()), 2);
            #region
            if (base.isTimeOut())
            {
                returnstr = "<div id=\"li_req_" + uid.ToString() + "\"><a href=\"javascript:void(0);\" onclick=\"javascript:AddFriend(" + uid.ToString() + ",'" + Input.JsAttr(Convert.ToString(unm)) + "','" + headPath.ToString() + "','li_req_" + uid.ToString() + "');\">加为好友</a></div>";
                return returnstr;
            }
            int nsf_id = Convert.ToInt32(uid);
            Friend f = new Friend();
            if (nsf_id != GetUserID())  //排除掉自己
            {
                int relstate = f.GetRelation(GetUserID(), nsf_id); //判断是否为好友
                if (relstate == 0)
                {
                    returnstr = "<div id=\"li_req_" + nsf_id + "\"><a href=\"javascript:void(0);\" onclick=\"javascript:AddFriend(" + nsf_id + ",'" + Input.JsAttr(Convert.ToString(unm)) + "','" + headPath + "','li_req_" + uid + "');\">加为好友</a></div>";

                }
                else if (relstate == 3)
                {
                    returnstr = "<div>等待验证</div>";
                }
                else if (relstate == 4)
                {
                    returnstr = "<div><a href=\"../friend/req.aspx\">处理请求</a></div>";
                }
            }
            
            #endregion
            return returnstr;
        }
    }
}
