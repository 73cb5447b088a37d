/*
 * Prepares data for the search form. On the first load it reads all areas from Dict and splits
 * them in a single pass. Top-level areas become province option tags. Every other area becomes a
 * JavaScript array entry keyed by its parent, for the page script to use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.UI.Page;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Enum;
using SollaDor.UI.Class;
namespace SollaDor.Web.inc.Ajax
{
    /// <summary>
    /// 搜索页面
    /// </summary>
    public class search : BasePage
    {
        protected HtmlForm Form1;
        protected HtmlInputHidden Seach_txtCity;
        protected HtmlInputHidden Seach_txtBegin;
        protected HtmlInputHidden Seach_txtEnd;
        protected HtmlInputHidden Seach_txtSex;
        protected HtmlSelect Seach_selBegin;
        protected HtmlSelect Seach_selEnd;
        protected HtmlInputCheckBox Seach_CheTX;

        /// <summary>
        /// Holds the option HTML for all top-level areas.
        /// </summary>
        protected string province = string.Empty;
        /// <summary>
        /// Holds comma-separated entries of the form new Array(parentID, ID, name).
        /// </summary>
        protected string cityarray = string.Empty;
        protected string root = string.Empty;
        /// <summary>
        /// Page_Load事件加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            root = rooDir;

            // On postback nothing is rebuilt, so both strings stay empty.
            if (!IsPostBack)
            {
                Dict dic = new Dict();
                IList<DictAreaInfo> listProvince = dic.GetArea();
                foreach (DictAreaInfo Pro in listProvince)
                {
                    // A ParentID of 0 marks a province, and any other value marks a city under
                    // that province.
                    if (Pro.ParentID.Equals(0))
                    {
                        province += "<option value=\"" + Pro.ID + "\">" + Pro.Name + "</option>";                        
                    }
                    else
                    {
                        // The comma is added only before the second and later entries. For
                        // example, cities 5 and 6 under province 1 give new Array('1','5',...),new
                        // Array('1','6',...).
                        if (!cityarray.Equals(string.Empty)) cityarray += ",";
                        cityarray += "new Array('" + Pro.ParentID + "','" + Pro.ID + "','" + Pro.Name + "')";
                    }
                }
            }
        }
    }
}
