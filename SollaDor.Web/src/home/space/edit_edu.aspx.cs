/*
 * Shows and saves the current user's education entries on a form with eight fixed slots of
 * controls, numbered 0 to 7. Every request fills the year lists, then loads up to eight stored
 * entries into the slots through getEducation. A posted Type field then picks an extra step:
 * reload the slots, write one school's academy list as plain text, or save the posted entries and
 * write a confirmation. The last two end the response. One Space object, sp, serves all lookups,
 * saves and deletes, and any exception in the posted step is swallowed by Page_Load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.Config;

namespace SollaDor.Web.home.space
{
    public class edit_edu : SollaDor.UI.Page.UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlInputHidden txtYear;
        protected HtmlInputHidden txtDay;
        protected HtmlInputHidden txtCount;
        protected HtmlInputHidden txtRes;
        protected HtmlInputHidden txtDree;
        protected HtmlInputHidden txtDelID;
        protected HtmlForm form1;
        /// <summary>
        /// Each slot n has an ID hidden field holding the stored record ID, plus a degree select, a
        /// school name box, a hidden school ID, a year select and an academy select. getEducation
        /// fills slot n from row n.
        /// </summary>
        protected HtmlInputHidden txtID_0;
        protected HtmlSelect SelType_0;
        protected HtmlInputText txtSchoolName_0;
        protected HtmlInputHidden txtShoolID_0;
        protected HtmlSelect selYear_0;
        protected HtmlSelect selAcademy_0;
        protected HtmlInputHidden txtID_1;
        protected HtmlSelect SelType_1;
        protected HtmlInputText txtSchoolName_1;
        protected HtmlInputHidden txtShoolID_1;
        protected HtmlSelect selYear_1;
        protected HtmlSelect selAcademy_1;
        protected HtmlInputHidden txtID_2;
        protected HtmlSelect SelType_2;
        protected HtmlInputText txtSchoolName_2;
        protected HtmlInputHidden txtShoolID_2;
        protected HtmlSelect selYear_2;
        protected HtmlSelect selAcademy_2;
        protected HtmlInputHidden txtID_3;
        protected HtmlSelect SelType_3;
        protected HtmlInputText txtSchoolName_3;
        protected HtmlInputHidden txtShoolID_3;
        protected HtmlSelect selYear_3;
        protected HtmlSelect selAcademy_3;
        protected HtmlInputHidden txtID_4;
        protected HtmlSelect SelType_4;
        protected HtmlInputText txtSchoolName_4;
        protected HtmlInputHidden txtShoolID_4;
        protected HtmlSelect selYear_4;
        protected HtmlSelect selAcademy_4;
        protected HtmlInputHidden txtID_5;
        protected HtmlSelect SelType_5;
        protected HtmlInputText txtSchoolName_5;
        protected HtmlInputHidden txtShoolID_5;
        protected HtmlSelect selYear_5;
        protected HtmlSelect selAcademy_5;
        protected HtmlInputHidden txtID_6;
        protected HtmlSelect SelType_6;
        protected HtmlInputText txtSchoolName_6;
        protected HtmlInputHidden txtShoolID_6;
        protected HtmlSelect selYear_6;
        protected HtmlSelect selAcademy_6;
        protected HtmlInputHidden txtID_7;
        protected HtmlSelect SelType_7;
        protected HtmlInputText txtSchoolName_7;
        protected HtmlInputHidden txtShoolID_7;
        protected HtmlSelect selYear_7;
        protected HtmlSelect selAcademy_7;
        /// <summary>
        /// Shared by every lookup and write on the page. getUserInfo with 10 returns the user's
        /// education rows (ID, SchoolID, AcademyID, DegreeID, MatriculationYear, SchoolName). With
        /// 15 it returns the academies of the given school as ID and Name rows.
        /// </summary>
        Space sp = new Space();
        /// <summary>
        /// Notice markup shown above the form, asking a first-time user to complete their profile.
        /// It is non-empty only when the f query value is present and non-empty.
        /// </summary>
        public string GetTiShiDivStr = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["f"] != string.Empty && Request.QueryString["f"] != null)
            {
                GetTiShiDivStr = "<div class=\"tishicss\">您是第一次登陆本系统，请您完善基本资料。以方便未来的朋友认识您！特别是您的头像！</div>";
            }
            else
            {
                GetTiShiDivStr = string.Empty;
            }

            // Fills all eight year selects from the current year down to 1950, newest first. This
            // runs before any slot is loaded, so a stored MatriculationYear in that range has an
            // item to match. The lists are rebuilt on every request, posts included.
            int year = DateTime.Now.Year;
            while (year >= 1950)
            {
                String y = year.ToString();
                selYear_0.Items.Add(new ListItem(y, y));
                selYear_1.Items.Add(new ListItem(y, y));
                selYear_2.Items.Add(new ListItem(y, y));
                selYear_3.Items.Add(new ListItem(y, y));
                selYear_4.Items.Add(new ListItem(y, y));
                selYear_5.Items.Add(new ListItem(y, y));
                selYear_6.Items.Add(new ListItem(y, y));
                selYear_7.Items.Add(new ListItem(y, y));
                year--;
            }
            // Slots are loaded on every request before the posted Type is read. A Type of
            // Education loads them a second time.
            LoadEducationInfo();
            try
            {
                // Shool answers a lookup for one school and Edit saves; both write their own text
                // and end the response. Any exception here, such as a non-numeric ShoolID, is
                // ignored and the page renders as usual.
                string Type = Request.Form["Type"];
                if (Type == "Education")
                {
                    LoadEducationInfo();
                }
                else if (Type == "Shool")
                {
                    string ShoolID = Request.Form["ShoolID"];
                    getUserInfo(int.Parse(ShoolID));
                }
                else if (Type == "Edit")
                {
                    UpdateAddEducation();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reads the user's education rows and copies them into the slots in order, row k into slot
        /// k. The row count goes to txtCount, capped at 8. So 3 rows fill slots 0 to 2, while 11
        /// rows fill all eight and leave rows 8 to 10 out.
        /// </summary>
        public void LoadEducationInfo()
        {
            DataTable dt = sp.getUserInfo(UserID, 10);
            if (dt != null && dt.Rows.Count > 0)
            {
                txtCount.Value = dt.Rows.Count.ToString();
                if (int.Parse(txtCount.Value) > 8)
                {
                    txtCount.Value = "8";
                }
                switch (txtCount.Value)
                {
                    case "1":
                        getEducation(dt, selAcademy_0, SelType_0, selYear_0, txtSchoolName_0, txtID_0, txtShoolID_0, 0);
                        break;
                    case "2":
                        getEducation(dt, selAcademy_0, SelType_0, selYear_0, txtSchoolName_0, txtID_0, txtShoolID_0, 0);
                        getEducation(dt, selAcademy_1, SelType_1, selYear_1, txtSchoolName_1, txtID_1, txtShoolID_1, 1);
                        break;
                    case "3":
                        getEducation(dt, selAcademy_0, SelType_0, selYear_0, txtSchoolName_0, txtID_0, txtShoolID_0, 0);
                        getEducation(dt, selAcademy_1, SelType_1, selYear_1, txtSchoolName_1, txtID_1, txtShoolID_1, 1);
                        getEducation(dt, selAcademy_2, SelType_2, selYear_2, txtSchoolName_2, txtID_2, txtShoolID_2, 2);
                        break;
                    case "4":
                        getEducation(dt, selAcademy_0, SelType_0, selYear_0, txtSchoolName_0, txtID_0, txtShoolID_0, 0);
                        getEducation(dt, selAcademy_1, SelType_1, selYear_1, txtSchoolName_1, txtID_1, txtShoolID_1, 1);
                        getEducation(dt, selAcademy_2, SelType_2, selYear_2, txtSchoolName_2, txtID_2, txtShoolID_2, 2);
                        getEducation(dt, selAcademy_3, SelType_3, selYear_3, txtSchoolName_3, txtID_3, txtShoolID_3, 3);
                        break;
                    case "5":
                        getEducation(dt, selAcademy_0, SelType_0, selYear_0, txtSchoolName_0, txtID_0, txtShoolID_0, 0);
                        getEducation(dt, selAcademy_1, SelType_1, selYear_1, txtSchoolName_1, txtID_1, txtShoolID_1, 1);
                        getEducation(dt, selAcademy_2, SelType_2, selYear_2, txtSchoolName_2, txtID_2, txtShoolID_2, 2);
                        getEducation(dt, selAcademy_3, SelType_3, selYear_3, txtSchoolName_3, txtID_3, txtShoolID_3, 3);
                        getEducation(dt, selAcademy_4, SelType_4, selYear_4, txtSchoolName_4, txtID_4, txtShoolID_4, 4);
                        break;
                    case "6":
                        getEducation(dt, selAcademy_0, SelType_0, selYear_0, txtSchoolName_0, txtID_0, txtShoolID_0, 0);
                        getEducation(dt, selAcademy_1, SelType_1, selYear_1, txtSchoolName_1, txtID_1, txtShoolID_1, 1);
                        getEducation(dt, selAcademy_2, SelType_2, selYear_2, txtSchoolName_2, txtID_2, txtShoolID_2, 2);
                        getEducation(dt, selAcademy_3, SelType_3, selYear_3, txtSchoolName_3, txtID_3, txtShoolID_3, 3);
                        getEducation(dt, selAcademy_4, SelType_4, selYear_4, txtSchoolName_4, txtID_4, txtShoolID_4, 4);
                        getEducation(dt, selAcademy_5, SelType_5, selYear_5, txtSchoolName_5, txtID_5, txtShoolID_5, 5);
                        break;
                    case "7":
                        getEducation(dt, selAcademy_0, SelType_0, selYear_0, txtSchoolName_0, txtID_0, txtShoolID_0, 0);
                        getEducation(dt, selAcademy_1, SelType_1, selYear_1, txtSchoolName_1, txtID_1, txtShoolID_1, 1);
                        getEducation(dt, selAcademy_2, SelType_2, selYear_2, txtSchoolName_2, txtID_2, txtShoolID_2, 2);
                        getEducation(dt, selAcademy_3, SelType_3, selYear_3, txtSchoolName_3, txtID_3, txtShoolID_3, 3);
                        getEducation(dt, selAcademy_4, SelType_4, selYear_4, txtSchoolName_4, txtID_4, txtShoolID_4, 4);
                        getEducation(dt, selAcademy_5, SelType_5, selYear_5, txtSchoolName_5, txtID_5, txtShoolID_5, 5);
                        getEducation(dt, selAcademy_6, SelType_6, selYear_6, txtSchoolName_6, txtID_6, txtShoolID_6, 6);
                        break;
                    case "8":
                        getEducation(dt, selAcademy_0, SelType_0, selYear_0, txtSchoolName_0, txtID_0, txtShoolID_0, 0);
                        getEducation(dt, selAcademy_1, SelType_1, selYear_1, txtSchoolName_1, txtID_1, txtShoolID_1, 1);
                        getEducation(dt, selAcademy_2, SelType_2, selYear_2, txtSchoolName_2, txtID_2, txtShoolID_2, 2);
                        getEducation(dt, selAcademy_3, SelType_3, selYear_3, txtSchoolName_3, txtID_3, txtShoolID_3, 3);
                        getEducation(dt, selAcademy_4, SelType_4, selYear_4, txtSchoolName_4, txtID_4, txtShoolID_4, 4);
                        getEducation(dt, selAcademy_5, SelType_5, selYear_5, txtSchoolName_5, txtID_5, txtShoolID_5, 5);
                        getEducation(dt, selAcademy_6, SelType_6, selYear_6, txtSchoolName_6, txtID_6, txtShoolID_6, 6);
                        getEducation(dt, selAcademy_7, SelType_7, selYear_7, txtSchoolName_7, txtID_7, txtShoolID_7, 7);
                        break;
                    default:
                        break;
                }
            }
            dt.Clear();
        }
        /// <summary>
        /// 加载学校信息
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="selAcademy"></param>
        /// <param name="SelType"></param>
        /// <param name="selYear"></param>
        /// <param name="SchoolName"></param>
        /// <param name="ID"></param>
        /// <param name="ShoolID"></param>
        /// <param name="k"></param>
        public void getEducation(DataTable dt, HtmlSelect selAcademy, HtmlSelect SelType, HtmlSelect selYear, HtmlInputText SchoolName, HtmlInputHidden ID, HtmlInputHidden ShoolID, int k)
        {
            if (selAcademy.Items.Count > 0)
            {
                for (int i = 0; i < selAcademy.Items.Count; i++)
                {
                    selAcademy.Items.RemoveAt(i);
                }
            }
            // The academy list is bound to the academies of row k's school before AcademyID is
            // assigned below, so the value to select can exist among the bound items. The
            // remaining fields all come from the same row k.
            selAcademy.DataSource = sp.getUserInfo(int.Parse(dt.Rows[k]["SchoolID"].ToString()), 15);
            selAcademy.DataTextField = "Name";
            selAcademy.DataValueField = "ID";
            selAcademy.DataBind();
            selAcademy.Value = dt.Rows[k]["AcademyID"].ToString();
            ID.Value = dt.Rows[k]["ID"].ToString();
            SelType.Value = dt.Rows[k]["DegreeID"].ToString();
            selYear.Value = dt.Rows[k]["MatriculationYear"].ToString();
            SchoolName.Value = dt.Rows[k]["SchoolName"].ToString();
            ShoolID.Value = dt.Rows[k]["SchoolID"].ToString();
        }
        /// <summary>
        /// 获取学校地域
        /// </summary>
        /// <param name="id"></param>
        public void getUserInfo(int id)
        {
            // Writes the school's academies as "ID,Name|" pairs and ends the response. For
            // academies 4 Law and 7 Arts the text is "4,Law|7,Arts|". A school with no academies
            // yields the single pair "0,--|".
            DataTable dt = sp.getUserInfo(id, 15);
            string str = string.Empty;
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    str += dt.Rows[i]["ID"].ToString() + "," + dt.Rows[i]["Name"].ToString() + "|";
                }
            }
            else
            {
                str += "0,--|";
            }
            dt.Clear();
            Response.Write(str);
            Response.End();
        }
        /// <summary>
        /// 添加更新学历
        /// </summary>
        public void UpdateAddEducation()
        {
            // A single UserEducationInfo object is reused for every entry. Each pass overwrites
            // its degree, school, academy and year before saving, while UserID and PostIP stay as
            // set before the loop.
            UserEducationInfo edc = new UserEducationInfo();
            edc.UserID = UserID;
            // The posted fields are parallel |-separated lists: position i in DegreeID, SchoolID,
            // AcademyID, MatriculationYear and ID all describe entry i. A missing field throws at
            // Split, and Page_Load's catch then ends the save.
            string[] sArr = Request.Form["DegreeID"].Split('|');
            string[] SchoolID = Request.Form["SchoolID"].Split('|');
            string[] AcademyID = Request.Form["AcademyID"].Split('|');
            string[] MatriculationYear = Request.Form["MatriculationYear"].Split('|');
            string[] ID = Request.Form["ID"].Split('|');
            string[] Del = Request.Form["DelID"].Split('|');

            edc.PostIP = Public.GetClientIP();
            // Deletions run before any save. The last piece is never read, so a list ending in |
            // works: DelID "12|0|" splits into 12, 0 and an empty piece. Record 12 is deleted if
            // owned, and 0 is skipped.
            if (Del.Length > 1)
            {
                for (int i = 0; i < Del.Length - 1; i++)
                {
                    if (Del[i] != "0")
                    {
                        int delID = int.Parse(Del[i]);
                        // A record is deleted only if its ID appears among this user's own
                        // education rows.
                        if (IsOwnEducation(delID))
                        {
                            sp.DelInfo(delID, 0);
                        }
                    }
                }
            }
            // The loop count comes from the posted count field, not from the list lengths. A list
            // with fewer pieces than count throws out of range, and entries saved before that
            // point stay saved.
            for (int i = 0; i < int.Parse(Request.Form["count"]); i++)
            {
                edc.DegreeID = int.Parse(sArr[i]);
                edc.SchoolID = int.Parse(SchoolID[i]);
                edc.AcademyID = int.Parse(AcademyID[i]);
                edc.MatriculationYear = int.Parse(MatriculationYear[i]);
                sp.AddEducationInfo(edc, int.Parse(ID[i]));
            }
            LoadEducationInfo();
            // The reply means saved successfully. Response.End stops the page here, so no form
            // markup follows it.
            Response.Write("保存成功！");
            Response.End();
        }

        /// <summary>
        /// Reloads the user's education rows on every call and compares each row's ID with id as
        /// text. A null table or no match returns false.
        /// </summary>
        private bool IsOwnEducation(int id)
        {
            DataTable dt = sp.getUserInfo(UserID, 10);
            if (dt == null)
            {
                return false;
            }
            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() == id.ToString())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
