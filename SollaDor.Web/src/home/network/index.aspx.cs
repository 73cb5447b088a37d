/*
 * Lists members of one area, taken from ?r or else the viewer's province, together with a bar of
 * area links. Page_Load builds the req suffix from f and s first, because GetCityList appends it
 * to every area link so those flags survive a change of area. The members grid is bound before the
 * area bar is built, and the helper methods render per-row fragments for the markup.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.UI.Page;
namespace SollaDor.Web.home.network
{
    public partial class index : UserPage
    {
        private SollaDor.Home.User us = new SollaDor.Home.User();
        private SollaDor.Home.Friend frd = new SollaDor.Home.Friend();
        protected int nid = 0;
        protected string areanm=string.Empty;

        public bool isS = false;
        /// <summary>
        /// This query suffix starts with '&amp;' because it follows r= in each link: f=0 and s=ram
        /// give '&amp;f=0&amp;s=ram'.
        /// </summary>
        public string req = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            string s = Request.QueryString["s"];
            string f = Request.QueryString["f"];

            if (f == "0")
            {
                req += "&f=0";
            }

            if (s == "ram")
            {
                isS = true;
                req += "&s=ram";
            }
            else
            {
                isS = false;
            }

            SollaDor.Model.UserInfo user = us.GetUserInfo(UserID);
            string r = Request.QueryString["r"];

            if (!string.IsNullOrEmpty(r))
            {
                // A non-numeric r throws here.
                nid = int.Parse(r);
            }
            else
            {
                nid = user.Province;
                // r is rewritten too, because GetCityList marks the current area by parsing r.
                r = user.Province.ToString();
            }

            SollaDor.Home.Dict dc = new SollaDor.Home.Dict();

            areanm = dc.GetAreaName(nid);

            BindData();
            DataBind();
            GetCityList(int.Parse(r));
        }
         
        
        private void GetCityList(int r)
        {
            SollaDor.Home.Dict dc = new SollaDor.Home.Dict();
            string strInner = string.Empty;
            System.Collections.Generic.IList<SollaDor.Model.DictAreaInfo> list = dc.CityList(0);
            foreach (SollaDor.Model.DictAreaInfo alist in list)
            {
                // Only the entry matching the area being shown gets the current class.
                if (r == alist.ID)
                {
                    strInner += "<li class=\"current\"><a href=\"../network?r=" + alist.ID + req +"\">" + alist.Name + "</a></li>";
                }
                else
                {
                    strInner += "<li><a href=\"../network?r=" + alist.ID + req +"\">" + alist.Name + "</a></li>"; 
                }
            }

            oCity.InnerHtml = "<ul class=\"acbg indent\">" + strInner + "</ul>";
        }


        protected void BindData()
        {
            System.Data.DataTable dt = us.GetUserByNetwork(20, nid, UserID, 0);
            RptData.DataSource = dt;
            RptData.DataBind();
        }

        #region  处理绑定信息
        /// <summary>
        /// Null, DBNull or blank content gives an empty string; otherwise filtered text plus a
        /// relative time, which requires time to be a DateTime.
        /// </summary>
        protected string GetLastMiniBlog(object content,object time)
        {
            if (content != null && content != DBNull.Value && content.ToString().Trim() != string.Empty)
            {
                return SollaDor.Common.Public.CheckSma(SollaDor.Common.Input.FilterHTML(content.ToString())) + " <span class=\"time\">" + SollaDor.Common.Public.getTimeSpan((System.DateTime)time);
            }
            return string.Empty;
        }

        protected string GetResume(object Company, object JoinYear, object JoinMonth, object LeaveYear, object LeaveMonth)
        {
            if (Company != null && Company != DBNull.Value && Company.ToString().Trim() != string.Empty)
            {
                // Company is HTML-encoded. The span reads '(JoinYear-JoinMonth - ' followed by
                // either the leave year and month or the present-time text when either of them is
                // DBNull.
                string Career = "<div class=\"cpstr\">" + HttpUtility.HtmlEncode(Company.ToString()) + "<span class=\"time\">(" + JoinYear + "-" + JoinMonth  + " - ";
                if (  LeaveYear == DBNull.Value || LeaveMonth == DBNull.Value)
                    Career += "现在";
                else
                    Career += LeaveYear + "-" + LeaveMonth;
                Career +=  ")</span></div>";
                return Career;
            }
            return string.Empty;
        }

        protected string GetSchoolWork(object SchlDegreeID, object SchlMatriculationYear, object SchoolName, object SchlAcdName)
        {
            // Needs a degree and a non-blank school name. The degree is unboxed straight to the
            // enum and the year to int, so both must arrive as boxed int values.
            if ( SchlDegreeID != null && SchlDegreeID != DBNull.Value && SchoolName != null && SchoolName != DBNull.Value && SchoolName.ToString().Trim() != string.Empty)
            {
                string School = "<div class=\"cpstr\">" + SollaDor.Model.EnumClass.GetEduGradeName((SollaDor.Model.EnumStudyGrade)SchlDegreeID) + "：" + HttpUtility.HtmlEncode(Convert.ToString(SchoolName)) + " - " + HttpUtility.HtmlEncode(Convert.ToString(SchlAcdName));
                // The enrolment year is added only when it is above zero.
                if (SchlMatriculationYear != DBNull.Value && (int)SchlMatriculationYear > 0)
                {
                    School += " <span class=\"time\">(" + SchlMatriculationYear + "年入学)</span>";
                }
                School += "</div>";
                return School;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns nothing for the viewer's own row or for relation values other than 0, 3 and 4. A
        /// value of 0 gives the add-friend link, 3 the waiting notice and 4 a link to the request
        /// page.
        /// </summary>
        protected string AddFriend(object uid, object unm, object upic)
        {
            string AddLi = string.Empty;

            int intuid = Convert.ToInt32(uid);


            if (intuid != UserID)
            {
                int InfoID = frd.GetRelation(UserID, intuid);
                
                if (InfoID == 0)
                {
                    AddLi = "<li id=\"li_req_" + intuid + "\"><a href=\"javascript:AddFriend(" + intuid + ",'" + JsArg(unm) + "','" + JsArg(upic) + "','li_req_" + uid + "');\" class=\"complexlink friend-add\">加为好友</a></li>\r\n";
                }
                else if (InfoID == 3)
                {
                    AddLi = "<li>等待验证</li>";
                }
                else if (InfoID == 4)
                {
                    AddLi = "<li><a href=\"../friend/req.aspx\" class=\"complexlink friend-add\">处理请求</a></li>";
                }

            }

            return AddLi;
        }

        private static string JsArg(object v)
        {
            // The value lands inside a javascript: URL, which browsers percent-decode before
            // running it; turning % into the \x25 escape keeps a literal percent sign.
            return SollaDor.Common.Input.JsAttr(Convert.ToString(v)).Replace("%", "\\x25");
        }

        #endregion
    }
}
