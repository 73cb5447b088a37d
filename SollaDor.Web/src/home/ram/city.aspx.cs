/*
 * Lists the users of one area and formats each repeater row. The area id comes from the r query
 * value or, if that is absent, from the signed-in user's City. Page_Load resolves the area name
 * and binds the user rows from GetUserByNetwork. It then builds a navigation list of the cities
 * under the current area's parent. GetLastMiniBlog, GetResume, GetSchoolWork and AddFriend each
 * turn row fields into an HTML fragment. AddFriend asks the friend service about the viewer's
 * relation to each listed user.
 */
using System;
using System.Collections.Generic;

using SollaDor.UI.Control;
using SollaDor.Home;
using System.Data;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Web.home.ram
{
    /// <summary>
    /// 分地区
    /// </summary>
    public class city : SollaDor.UI.Page.UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.WebControls.Repeater RptData;
        protected System.Web.UI.HtmlControls.HtmlGenericControl oCity;

        User us = new User();

        Friend frd = new Friend();

        /// <summary>
        /// nid is the selected area id that the user query, the area name, the parent lookup and
        /// the "current" marker in GetCityList all use.
        /// </summary>
        protected int nid = 0;
        protected string areanm = string.Empty;
        public bool isS = false;

        /// <summary>
        /// cName is filled only inside GetCityList. Because that runs after this.DataBind in
        /// Page_Load, it is still empty while the page's bindings are evaluated.
        /// </summary>
        public string cName =string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
 


            UserInfo uif = us.GetUserInfo(GetUserID());
            string r = Request.QueryString["r"];
			// A present, non-empty r must be a decimal integer, since int.Parse accepts nothing
			// else.
			if (r!=null&&r!=string.Empty)
			{
				nid=int.Parse(r);
			}
			else
			{
				// Without r, the page shows the signed-in user's own city, using the profile
				// loaded just above.
				nid=uif.City;
                r = uif.City.ToString();
			}
			
 

            Dict dc = new Dict();
            areanm = dc.GetAreaName(nid);

            BindData();

            this.DataBind();

            Dict dcx = new Dict();
            // The list is built from the parent of the current area, so it shows the current city
            // together with its siblings.
            int pState = dcx.GetParentCity(nid);
            oCity.InnerHtml = GetCityList(pState);

        }

        protected string GetCityList(int rnid)
        {
            Dict dc = new Dict();
            string repHTML = string.Empty;

            IList<DictAreaInfo> datax = dc.CityList(rnid);
            foreach (DictAreaInfo adx in datax)
            {
                // Only the entry whose ID equals nid gets the "current" class and sets cName. For
                // example, with nid 12 and entries 11, 12, 13, only 12 is marked.
                if (nid == adx.ID)
                {
                    cName = adx.Name;
                    repHTML = repHTML + "<li class=\"current\"><a href=\"city.aspx?r=" + adx.ID + "\">" + adx.Name + "</a></li>";
                }
                else
                {
                    repHTML = repHTML + "<li><a href=\"city.aspx?r=" + adx.ID + "\">" + adx.Name + "</a></li>";
                }
                
            }
            return "<ul class=\"acbg\">" + repHTML + "</ul>";
        }




        #region 绑定主题
        protected void BindData()
        {
            // Users of area nid are queried with the viewer's id passed along, and the result
            // becomes the repeater source.
            DataTable dt = us.GetUserByNetwork(20,nid, GetUserID(),1);


            RptData.DataSource = dt;
            RptData.DataBind();

        }
        #endregion


        #region
        /// <summary>
        /// 小喇叭状态
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        protected string GetLastMiniBlog(object content,object time)
        {
            // A null, DBNull or blank content yields an empty string. Otherwise the text is
            // HTML-decoded, re-encoded and passed through CheckSma, followed by a relative time.
            // In that case time must hold a DateTime for the cast to succeed.
            if (content != null && content != System.DBNull.Value && content.ToString().Trim() != string.Empty)
            {
                return Public.CheckSma(System.Web.HttpUtility.HtmlEncode(Input.HtmlDecode(content.ToString()))) + " <span class=\"time\">" + Public.getTimeSpan((DateTime)time);
                
            }
            else
            {
                return string.Empty;
            }

        }
        #endregion

        /// 获取最近一份工作
        /// </summary>
        /// <param name="Company"></param>
        /// <param name="JoinYear"></param>
        /// <param name="JoinMonth"></param>
        /// <param name="LeaveYear"></param>
        /// <param name="LeaveMonth"></param>
        /// <returns></returns>
        protected string GetResume(object Company, object JoinYear, object JoinMonth, object LeaveYear, object LeaveMonth)
        {

            // Nothing is shown without a non-blank company. Otherwise the output reads "company
            // (JoinYear-JoinMonth - end)".
            if (Company != null && Company != DBNull.Value && Company.ToString().Trim() != string.Empty)
            {

                string reHTML = "<div class=\"cpstr\">" + System.Web.HttpUtility.HtmlEncode(Company.ToString()) + "<span class=\"time\">(" + JoinYear + "-" + JoinMonth + " - ";

                // If either leave part is DBNull, the end is shown as "now". For example, 2010, 3
                // with no leave date gives "(2010-3 - 现在)".
                if (LeaveYear == DBNull.Value || LeaveMonth == DBNull.Value)
                    reHTML += "现在";
                else
                    reHTML += LeaveYear + "-" + LeaveMonth;

                reHTML += ")</span></div>";

                return reHTML;
            }
            else
            {
                return string.Empty;
            }
        }

        /// 获取最近学习经历
        /// </summary>
        /// <param name="SchlDegreeID"></param>
        /// <param name="SchlMatriculationYear"></param>
        /// <param name="SchoolName"></param>
        /// <param name="SchlAcdName"></param>
        /// <returns></returns>
        protected string GetSchoolWork(object SchlDegreeID, object SchlMatriculationYear, object SchoolName, object SchlAcdName)
        {
            // Both a degree and a non-blank school name are needed. The degree value is unboxed
            // straight to EnumStudyGrade, so it must be boxed as that enum or its underlying type.
            if (
                SchlDegreeID != null && SchlDegreeID != DBNull.Value
                && SchoolName != null && SchoolName != DBNull.Value && SchoolName.ToString().Trim() != string.Empty
                )
            {

                // Convert.ToString turns a null faculty name into an empty string, so only the
                // degree and school must be present.
                string reHTML = "<div class=\"cpstr\">" + EnumClass.GetEduGradeName((EnumStudyGrade)SchlDegreeID) + "："
                + System.Web.HttpUtility.HtmlEncode(SchoolName.ToString()) + " - " + System.Web.HttpUtility.HtmlEncode(Convert.ToString(SchlAcdName))
                ;

                // The enrolment year is appended only when it is a positive int. For example, 2008
                // adds "(2008年入学)", while 0 adds nothing.
                if (SchlMatriculationYear != DBNull.Value && (int)SchlMatriculationYear > 0)
                {
                    reHTML += " <span class=\"time\">(" + SchlMatriculationYear + "年入学)</span>";
                }

                reHTML += "</div>";

                return reHTML;
            }
            else
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// 好友状态
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="unm"></param>
        /// <returns></returns>
        protected string AddFriend(object uid, object unm, object upic)
        {
            // No action is offered on the viewer's own row. For others, only relation codes 0, 3
            // and 4 produce an item, and any other code returns an empty string.
            string reHTML = string.Empty;

            int fuid = Convert.ToInt32(uid);

            if (fuid != GetUserID())
            {

                int relState = frd.GetRelation(GetUserID(), fuid);
                if (relState == 0)
                {
                    // The item's id is li_req_ followed by the user id, e.g. li_req_42. That id is
                    // passed to the script together with the JS-escaped name and picture.
                    reHTML = "<li id=\"li_req_" + fuid + "\"><a href=\"javascript:void(0);\" onclick=\"AddFriend(" + fuid + ",'" + Input.JsAttr(Convert.ToString(unm)) + "','" + Input.JsAttr(Convert.ToString(upic)) + "','li_req_" + fuid + "');\" class=\"complexlink friend-add\">加为好友</a></li>\r\n";
                }
                else if (relState == 3)
                {
                    //发送过请求，还未确认。
                    reHTML = "<li>等待验证</li>";
                }
                else if (relState == 4)
                {
                    //有请求-未确认
                    reHTML = "<li><a href=\"../friend/req.aspx\" class=\"complexlink friend-add\">处理请求</a></li>";
                }
            }
            return reHTML;
        }


    }
}
