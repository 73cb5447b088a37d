/*
 * Shows a group's member list. Page_Load first runs CheckPublicity, which checks the GroupID query
 * value and the viewer's access, fills the heading, links and member count, and stores the ID in
 * Hid_GroupID. LoadList then reads that hidden value and fetches one page of 20 members. getBlog,
 * getSchool and getOp each take one member's values and return HTML for that member: their latest
 * mini blog, their last education entry, and the friend, message and greeting actions that fit
 * their relation to the viewer.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Config;
using SollaDor.UI.Control;
using SollaDor.Manage;
using SollaDor.Manage.Group;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.Group
{
    public partial class member : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlGenericControl H_GroupName;
        protected System.Web.UI.HtmlControls.HtmlAnchor A_GroupMember;
        protected System.Web.UI.HtmlControls.HtmlAnchor A_ReturnGroup;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl P_GroupMemCnt;
        protected System.Web.UI.WebControls.Repeater Rpt_GroupMemList;
        protected System.Web.UI.WebControls.HiddenField Hid_GroupID;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        /// <summary>
        /// 页面加载
        /// </summary>  
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.CacheControl = "no-cache";
            
            // CheckPublicity must run before LoadList, because it writes Hid_GroupID, which
            // LoadList reads as its filter.
            CheckPublicity(); 
            LoadList();

        }

        //检查群组权限
        protected void CheckPublicity()
        {  
            bool IsPublicity = false;//是否限制查看
            string GroupID = Request.QueryString["GroupID"];
            if (GroupID == null || GroupID == "") PageError("参数传递错误!","dyangroup.aspx");             
            int _GroupID = Convert.ToInt32(GroupID);

           UserGroup bllGroup = new UserGroup();
            UserGroupInfo group = bllGroup.Info(_GroupID);
        
            //验证访问权限
            IsPublicity = bllGroup.CheckPublicity(_GroupID, UserID, false);
            // CheckPublicity is asked with the viewer's UserID and false, and a false answer calls
            // PageError with the group list page.
            if (!IsPublicity) PageError("您没有访问权限!","dyangroup.aspx");
             
            // The heading goes in through InnerHtml, so the name is HTML-encoded here; ptitle uses
            // InnerText, which encodes on render.
            H_GroupName.InnerHtml = HttpUtility.HtmlEncode(group.GroupName)+"群组成员列表";
            ptitle.InnerText = group.GroupName+"群组成员列表";
            A_GroupMember.HRef = "groupmember.aspx?GroupID=" + GroupID;
            A_ReturnGroup.HRef = "group.aspx?GroupID=" + GroupID;
            P_GroupMemCnt.InnerHtml=group.Members.ToString()+" 个成员";
            Hid_GroupID.Value = GroupID;
        }

        //加载信息列表
        protected void LoadList()
        {
            DivPage.Visible = false;
            // TotalCount and TotalPages are filled as out values by UtilPage.GetPage.
            int TotalCount, TotalPages, PageIndex = 0;//总记录数、面数

            // A missing Page value gives 0 through Convert.ToInt32(null), while non-numeric text
            // throws.
            PageIndex = Convert.ToInt32(Request.QueryString["Page"]);//要显示的页数

            SqlConditionInfo[] _sb = new SqlConditionInfo[1];

            // The group filter is passed as a typed Int32 @GroupID condition built from the hidden
            // field's value.
            SqlConditionInfo _user = new SqlConditionInfo("@GroupID", Hid_GroupID.Value, System.TypeCode.Int32);

            _sb[0] = _user;

            // GroupMember_aspx names the query that UtilPage.GetPage runs, with 20 rows per page.
            DataTable dt = UtilPage.GetPage("GroupMember_aspx", PageIndex, 20, out TotalCount, out TotalPages, _sb);

            if (dt != null)
            {
                Rpt_GroupMemList.DataSource = dt;
                Rpt_GroupMemList.DataBind();
                // The table is released only after DataBind, once the repeater items have been
                // built from it.
                dt.Clear();
                dt.Dispose();
            }
            // Paging links appear only when there are more than 20 members; 21 members, for
            // example, no longer fit one page.
            if (TotalCount > 20)
            {
                DivPage.Visible = true;
                DivPage.InnerHtml = PageNavigator.Pagination(PageIndex, TotalPages, "member.aspx?GroupID=" + Hid_GroupID.Value);
            }
        }

        /// <summary>
        /// friend and blog serve getOp and getBlog for each member they are called for.
        /// </summary>
        Friend friend = new Friend();
        Mood blog = new Mood();
        /// <summary>
        /// 获取miniblog内容
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        protected string getBlog(object userId)
        {
            // The viewer's ID is passed along with the member's ID. An entry whose ID is 0 or less
            // counts as none and yields an empty string.
            MiniBlogInfo info = blog.GetLastInfo(UserID,Convert.ToInt32(userId));
            
            if (info.ID > 0)
            {
                return Public.CheckSma(info.Content) + " <span class=\"time\">" + Public.getTimeSpan(info.PostTime) + "</span>";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取学校数据
        /// </summary>
        /// <returns></returns>
        protected string getSchool(object UserID)
        {
            // Builds one table row from the member's last education record. The row has the degree
            // name and the school name. The academy is added only for degree ID 3 or above with a
            // non-zero academy, and the enrolment year only when it is positive. A degree ID of 0
            // or less gives an empty string. For example, degree 3 with an academy and no year
            // gives 大学：School - Academy with no year span.
            string _school = "";
            string _academy = "";
            string _education = "";
            SollaDor.Home.User Usr = new SollaDor.Home.User();
            UserEducationInfo userEduc = new UserEducationInfo();
            userEduc = Usr.LastEducInfo(Convert.ToInt32(UserID));
            DictSchoolInfo dictScho = new DictSchoolInfo();
            dictScho = Usr.GetSchoolInfo(userEduc.SchoolID);
            if (userEduc.DegreeID >= 3 && userEduc.AcademyID != 0)
            {
                DictAcademyInfo dictAce = new DictAcademyInfo();
                dictAce = Usr.GetAcademyInfo(userEduc.AcademyID);
                _academy = " - " + dictAce.Name;
            }
            else
            {
                _academy = "";
            }
            if (userEduc.DegreeID > 0)
            {
                if (userEduc.MatriculationYear > 0)
                {
                    _school = "<tr><th>" + getDegreeName(userEduc.DegreeID) + "：</th><td align=\"left\">" + dictScho.SchoolName + _academy + " <span class=\"time\">(" + userEduc.MatriculationYear + "年入学)</span></td></tr>";
                }
                else
                {
                    _school = "<tr><th>" + getDegreeName(userEduc.DegreeID) + "：</th><td align=\"left\">" + dictScho.SchoolName + _academy + " </td></tr>";
                }
            }
            return _school;
        }
        /// <summary>
        /// Maps degree IDs 1 to 5 to their names; any other ID gives an empty string, so the row
        /// header shows only the colon.
        /// </summary>
        protected string getDegreeName(int DegreeID)
        {
            string _DegreeName = "";
            switch (DegreeID)
            {
                case 1:
                    _DegreeName = "初中";
                    break;
                case 2:
                    _DegreeName = "高中";
                    break;
                case 3:
                    _DegreeName = "大学";
                    break;
                case 4:
                    _DegreeName = "研究生";
                    break;
                case 5:
                    _DegreeName = "博士";
                    break;
            }
            return _DegreeName;
        }

        /// <summary>
        /// Prepares a value to sit inside a single-quoted JavaScript string within an HTML
        /// attribute. Backslashes are escaped first so later escapes are not doubled, then quotes,
        /// CR, LF and U+2028/U+2029. The result is then attribute-encoded, and any remaining
        /// apostrophes become &amp;#39;. For example, O'Neil becomes O\&amp;#39;Neil, which the
        /// browser decodes back to O\'Neil in the script.
        /// </summary>
        private static string ScriptArg(object value)
        {
            string s = Convert.ToString(value);
            s = s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
            return HttpUtility.HtmlAttributeEncode(s).Replace("'", "&#39;");
        }

        /// <summary>
        /// For the viewer's own row the only item is a link to their friends. Every other member
        /// gets a private message link, a greeting link and a friends link, plus an item chosen by
        /// friend.GetRelation.
        /// </summary>
        protected string getOp(object UID, object UserName, object FilePath)
        {
            string _relation = "";
            if (Convert.ToInt32(UID) == UserID)
            {
                _relation = "<li><a href=\"../friend?r=" + UserID + "\">他的好友</a></li>";
            }
            else
            {
                string _hahaop = "";
                // Relations 0 and 4 give an add-friend link, with 4 passing 2 as the second
                // GetHeadImage argument. Relation 3 shows a waiting message, and 1, 2 or any other
                // value add nothing.
                switch (friend.GetRelation(UserID, Convert.ToInt32(UID)))
                {
                    case 0:
                        _hahaop = "<li id=\""+"LI" + UID.ToString() + "\"><a href=\"javascript:void(0);\" onclick=\"javascript:AddFriend(" + UID.ToString() + ",'" + ScriptArg(UserName) + "','" + ScriptArg(GetHeadImage(UID)) + "','LI" + UID.ToString() +"')\">加为好友</a></li>";
                        break;
                    case 1:
                        break;
                    case 2:
                        break;
                    case 3:
                        _hahaop = "<li>等待好友验证</li>";
                        break;
                    case 4:
                        _hahaop = "<li id=\""+"LI" + UID.ToString() + "\"><a href=\"javascript:void(0);\" onclick=\"javascript:AddFriend(" + UID.ToString() + ",'" + ScriptArg(UserName) + "','" + ScriptArg(GetHeadImage(UID,2)) + "','LI" + UID.ToString() +"')\">加为好友</a></li>";
                        break;
                }
                _relation = "<li><a href=\"javascript:void(0);\" onclick=\"mailto('" + UID.ToString() + "','您好！')\">发送私信</a></li><li><a href=\"javascript:void(0);\" onclick=\"javascript:Greet(" + UID.ToString() + ",'" + ScriptArg(UserName) + "','" + ScriptArg(GetHeadImage(UID,2)) + "');\" class=\"complexlink poke-send\">打招呼</a></li><li><a href=\"../friend?r=" + UID.ToString() + "\">他的好友</a></li>" + _hahaop;
            }
            return _relation;
        }
    }

}
