/*
 * Shows the current user's pending friend requests, twenty per page. BindData fetches the page
 * through UtilPage.GetPage with the "Friend_Request" key, filtered by @Receiver set to UserID, and
 * binds it to RptData. It sets the title from the total and shows the pager only when the total is
 * above 20. The other helpers take row values typed as object and return display strings, which
 * fits their use during data binding.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Common;


namespace SollaDor.Web.home.friend
{
    public partial class req : UI.Page.UserPage
    {



        /// <summary>
        /// Public copy of the inherited UserID, set at the start of each load.
        /// </summary>
        public int myUid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            myUid = UserID;
            BindData();
        }

        protected void BindData()
        {
            int pCount, pSize;
            int page = 1;
            if (Request.QueryString["Page"] != null)
                page = Convert.ToInt32(Request.QueryString["Page"]);

            DataTable transTable = UtilPage.GetPage("Friend_Request", page, 20, out pCount, out pSize,
                new SollaDor.Model.SqlConditionInfo("@Receiver", this.UserID, System.TypeCode.Int32));
            this.RptData.DataSource = transTable;
            this.RptData.DataBind();

            // pCount is the total number of requests; for example, 3 gives the title "你有 3 个好友请求".
            if (pCount > 0)
                LtrTitle.Text = "你有 " + pCount + " 个好友请求";
            else
                LtrTitle.Text = "你没有好友请求";
            if (pCount > 20)
            {
                DivPage.InnerHtml = SollaDor.UI.Control.PageNavigator.Pagination(page, pSize, "req.aspx");
            }
            else
            {
                DivPage.Visible = false;
            }
        }

        /// <summary>
        /// Returns an empty string for every input.
        /// </summary>
        protected string getDesc(object fid)
        {
            string str = string.Empty;

            return str;
        }
        protected string GetHeadPic(object userID)
        {
            // userID must not be null, because its string form is parsed as an int before
            // GetHeadImage is called with size 1.
            return this.GetHeadImage(Convert.ToInt32(userID.ToString()), 1);
        }
        protected string getSchool(object UserID)
        {
            string str = string.Empty;
            string aca = string.Empty;
            string stickname = string.Empty;
            SollaDor.Home.User user= new User();
            SollaDor.Model.UserEducationInfo uEdu = new SollaDor.Model.UserEducationInfo();
            // Uses the user's latest education record and looks up the school by that record's
            // SchoolID.
            uEdu = user.LastEducInfo(Convert.ToInt32(UserID));
            SollaDor.Model.DictSchoolInfo edu = new SollaDor.Model.DictSchoolInfo();
            edu = user.GetSchoolInfo(uEdu.SchoolID);
            // An academy suffix is added only when the degree is 3 or higher and AcademyID is not
            // 0; for example, degree 4 with academy 12 appends " - " plus that academy's name.
            if (uEdu.DegreeID >= 3 && uEdu.AcademyID != 0)
            {
                SollaDor.Model.DictAcademyInfo di = new SollaDor.Model.DictAcademyInfo();

                di = user.GetAcademyInfo(uEdu.AcademyID);
                aca = " - " + di.Name;
            }
            // A DegreeID of 0 or below gives an empty string, and the enrolment year is shown only
            // when it is positive.
            if (uEdu.DegreeID > 0)
            {
                if (uEdu.MatriculationYear > 0)
                {
                    str = "<div class=\"cpstr\">[" + getDegreeName(uEdu.DegreeID) + "]" + edu.SchoolName + aca + "<span class=\"time\">(" + uEdu.MatriculationYear.ToString() + "年入学)</span></div>";
                }
                else
                {
                    str = "<div class=\"cpstr\">[" + getDegreeName(uEdu.DegreeID) + "]" + edu.SchoolName + aca + "</div>";
                }
            }
            return str;
        }

        /// <summary>
        /// Maps degree ids 1 to 5 to their labels; any other id gives an empty string.
        /// </summary>
        protected string getDegreeName(int DegreeID)
        {
            string str = "";

            switch (DegreeID)
            {
                case 1:
                    str = "初中";
                    break;
                case 2:
                    str = "高中";
                    break;
                case 3:
                    str = "大学";
                    break;
                case 4:
                    str = "研究生";
                    break;
                case 5:
                    str = "博士";
                    break;
            }
            return str;
        }
    }
}
