/*
 * Shows and saves up to five work-history entries for the current user. LoadCareerInfo reads the
 * stored rows into five fixed groups of controls and keeps the shown count in a hidden field. When
 * the posted form has Type=Edit, UpdateAddCareer reads pipe-separated parallel lists from the
 * form. It deletes the listed ids the user owns, then saves each entry up to the posted count. It
 * reloads, writes a plain text reply and ends the response. Exceptions from the save step are
 * swallowed, so a failed save leaves the form rendered.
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
namespace SollaDor.Web.home.space
{
    public partial class edit_work : UserPage
    {
        SollaDor.Home.Space sp = new SollaDor.Home.Space();

        /// <summary>
        /// Hint HTML for the page; it stays empty unless "f" carries a value.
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

            LoadCareerInfo();

            try
            {
                // Unlike the interests page, the edit flag and all saved values come from the
                // posted form.
                string Type = Request.Form["Type"];
                if (Type == "Edit")
                {
                    UpdateAddCareer();
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads career section 9 and fills one control group per row, from slot 0 upward.
        /// </summary>
        public void LoadCareerInfo()
        {
            DataTable dt;
            dt = sp.getUserInfo(UserID, 9);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                     // The count is capped at five because only five control groups exist. With 7
                     // rows, txtCount becomes "5" and rows 5 and 6 are not shown.
                     txtCount.Value = dt.Rows.Count.ToString ();
                    if (int.Parse(txtCount.Value) > 5)
                    {
                         txtCount.Value = "5";
                    }
                    // Each case fills slots 0 to N-1, so the switch works like a loop bounded by
                    // the capped count.
                    switch (txtCount.Value)
                        {
                            case "1": 
                                getCareer(dt, companyName_0, company_desc_0, Check_0, company_from_0, company_from_month_0, company_to_0, company_to_month_0, txtID_0, 0);
                                break;
                            case "2":
                                getCareer(dt, companyName_0, company_desc_0, Check_0, company_from_0, company_from_month_0, company_to_0, company_to_month_0,txtID_0, 0);
                                getCareer(dt, companyName_1, company_desc_1, Check_1, company_from_1, company_from_month_1, company_to_1, company_to_month_1,txtID_1, 1);
                                break;
                            case "3":
                                getCareer(dt, companyName_0, company_desc_0, Check_0, company_from_0, company_from_month_0, company_to_0, company_to_month_0,txtID_0, 0);
                                getCareer(dt, companyName_1, company_desc_1, Check_1, company_from_1, company_from_month_1, company_to_1, company_to_month_1,txtID_1,1);
                                getCareer(dt, companyName_2, company_desc_2, Check_2, company_from_2, company_from_month_2, company_to_2, company_to_month_2,txtID_2,2);
                                break;
                            case "4":
                                getCareer(dt, companyName_0, company_desc_0, Check_0, company_from_0, company_from_month_0, company_to_0, company_to_month_0,  txtID_0, 0);
                                getCareer(dt, companyName_1, company_desc_1, Check_1, company_from_1, company_from_month_1, company_to_1, company_to_month_1, txtID_1, 1);
                                getCareer(dt, companyName_2, company_desc_2, Check_2, company_from_2, company_from_month_2, company_to_2, company_to_month_2, txtID_2, 2);
                                getCareer(dt, companyName_3, company_desc_3, Check_3, company_from_3, company_from_month_3, company_to_3, company_to_month_3, txtID_3, 3);
                                break;
                            case "5":
                                getCareer(dt, companyName_0, company_desc_0, Check_0, company_from_0, company_from_month_0, company_to_0, company_to_month_0, txtID_0, 0);
                                getCareer(dt, companyName_1, company_desc_1, Check_1, company_from_1, company_from_month_1, company_to_1, company_to_month_1, txtID_1, 1);
                                getCareer(dt, companyName_2, company_desc_2, Check_2, company_from_2, company_from_month_2, company_to_2, company_to_month_2, txtID_2, 2);
                                getCareer(dt, companyName_3, company_desc_3, Check_3, company_from_3, company_from_month_3, company_to_3, company_to_month_3, txtID_3, 3);
                                getCareer(dt, companyName_4, company_desc_4, Check_4, company_from_4, company_from_month_4, company_to_4, company_to_month_4, txtID_4, 4);
                                break;
                        }

                }
                
            }
            dt.Clear();
            dt.Dispose();
        }

        /// <summary>
        /// Copies row k into one control group; k must be below the row count.
        /// </summary>
        public void getCareer(DataTable dt, HtmlInputText companyName, HtmlTextArea companyDesc, HtmlInputCheckBox Checkbox, HtmlSelect FromYear, HtmlSelect FromMonth, HtmlSelect ToYear, HtmlSelect ToMonth, HtmlInputHidden CareerID, int k)
        {
           string flag = dt.Rows[k]["IsStill"].ToString();
            // A boolean column prints as "True", so only a true IsStill ticks the box; false, null
            // or any other text clears it.
            if (flag == "True")
            {
                Checkbox.Checked = true;
            }
            else
            {
                Checkbox.Checked = false;
            }
             companyName.Value = dt.Rows[k]["Company"].ToString();
             companyDesc.Value = dt.Rows[k]["Description"].ToString();
            FromYear.Value = dt.Rows[k]["JoinYear"].ToString();
            FromMonth.Value = dt.Rows[k]["JoinMonth"].ToString();
            ToYear.Value = dt.Rows[k]["LeaveYear"].ToString();
            ToMonth.Value = dt.Rows[k]["LeaveMonth"].ToString();
            CareerID.Value = dt.Rows[k]["ID"].ToString();
        }

        /// <summary>
        /// Each form field is one list joined with "|", and index i in every list belongs to the
        /// same entry. A missing field gives null, Split throws, and the catch in Page_Load means
        /// nothing is saved.
        /// </summary>
        public void UpdateAddCareer()
        {
            SollaDor.Model.UserCareerInfo career = new SollaDor.Model.UserCareerInfo();
            career.UserID = UserID;
            string temp1 = Request.Form["companyName"];
            string[] arr1 = temp1.Split('|');

            string temp2 = Request.Form["companyDesc"];
            string[] arr2 = temp2.Split('|');
            
            string temp3 = Request.Form["CheckValue"];
            string[] arr3 = temp3.Split('|');
            string temp4 = Request.Form["FromYear"];
           string [] arr4=temp4.Split('|');
            string  temp5=Request.Form["FromMonth"];
           string [] arr5=temp5.Split('|');
            string temp6 = Request.Form["ToYear"];
            string[] arr6 = temp6.Split('|');
            string  temp7=Request.Form["ToMonth"];
            string[] arr7 = temp7.Split('|');
            string  temp8=Request.Form["ID"];
            string[] arr8 = temp8.Split('|');

            string temp9 = Request.Form["DelID"];
            string[] arr9 = temp9.Split('|');

            career.PostIP = SollaDor.Common.Public.GetClientIP(); 
            // The last element is skipped because the list ends with a separator. "12|15|" splits
            // into three parts, and ids 12 and 15 are deleted; a lone "12" with no separator
            // deletes nothing.
            if (arr9.Length > 1)
            {
                DataTable owned = sp.getUserInfo(UserID, 9);
                for (int j = 0; j < arr9.Length - 1; j++)
                {
                    // An id is deleted only when it is not "0" and appears among the user's own
                    // rows. int.Parse keeps the filter text numeric and throws on anything else.
                    if (arr9[j] != "0" && owned != null && owned.Select("ID = " + int.Parse(arr9[j])).Length > 0)
                    sp.DelInfo(int.Parse(arr9[j]), 1);
                }
            }
            // Entries before a failing index are already saved when a short list or bad number
            // throws. With count 2, indexes 0 and 1 are read from every list.
            for (int i = 0; i < int.Parse(Request.Form["count"]); i++)
            {
                career.Company = arr1[i];
                career.Description = arr2[i];
                // IsStill, years and months are parsed as integers, so an empty slot throws.
                career.IsStill = int.Parse(arr3[i]);
                career.JoinYear = int.Parse(arr4[i]);
                career.JoinMonth = int.Parse(arr5[i]);
                career.LeaveYear = int.Parse(arr6[i]);
                career.LeaveMonth = int.Parse(arr7[i]);

                // The same model object is reused with its fields overwritten each pass; the
                // matching "ID" entry is passed alongside it.
                sp.AddCareerInfo(career, int.Parse(arr8[i]));
            }

            // Reloads the controls from the stored rows, then writes the success text and ends the
            // response.
            LoadCareerInfo();

            Response.Write("保存成功！");
            Response.End();
        }
    }
}
