/*
 * Edits the current user's home province and city. Every request fills the province list. A post
 * with Type=City writes the cities of the posted province id as text and ends. A post with
 * Type=Edit saves the posted province and city through UpdateNetSet. Otherwise the page selects
 * the user's saved province, reloads its cities and selects the saved city.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.ibase
{
    public partial class network : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtYear;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtDay;
        protected System.Web.UI.HtmlControls.HtmlGenericControl div_Suc;
        protected System.Web.UI.HtmlControls.HtmlGenericControl div_Error;
        protected System.Web.UI.HtmlControls.HtmlSelect homeprovince;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidProvince;
        protected System.Web.UI.HtmlControls.HtmlSelect SelCity;
        Space sp = new Space();
        MyInfo ac = new MyInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The province list is bound on every request, so it exists before getUserInfo selects
            // the saved province and before LoadInfo falls back to homeprovince.Value.
            LoadInfo(homeprovince, 0, false);

            try
            {
                string _Type = Request.Form["Type"];
                if (_Type == "City")
                { //如果是区域城市选择
                    LoadInfo(SelCity, 1, true);
                }
                else if (_Type == "Edit")
                { //如果是修改
                    Submit();
                }

            }
            catch { }

            // This is not reached when a City or Edit post ends the response; an Edit whose update
            // does not return 1 still falls through to here.
            getUserInfo();
        }

        //根据会员编号得到上次选择的信息
        public void getUserInfo()
        {
            DataTable dt = sp.getUserInfo(UserID, 0);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // The province must be selected first, because LoadInfo for cities reads
                    // homeprovince.Value when no id is posted.
                    getSelect(homeprovince, dt.Rows[0]["Pro"].ToString());
                    LoadInfo(SelCity, 1, false);
                    getSelect(SelCity, dt.Rows[0]["citys"].ToString());
                }
            }
        }
        //得到下拉框位置
        public void getSelect(HtmlSelect select, string str)
        {
            // Sets the select's value to the first item whose value equals str; with no match the
            // selection is left unchanged.
            for (int i = 0; i < select.Items.Count; i++)
            {
                if (str == select.Items[i].Value)
                {
                    select.Value = select.Items[i].Value;
                    return;
                }
            }
        }
        /// <summary>
        /// 征对下拉菜单动态加载信息
        /// </summary>
        /// <param name="select">要填充的下拉框</param>
        /// <param name="i">0为加载基本列表， 1为加载城市列表</param>
        /// <param name="bl">是否需要返回文本格式的数据</param>
        public void LoadInfo(HtmlSelect select, int i, bool bl)
        {
            // For i equal to 1, the province id is taken from the posted id field or, if that is
            // missing or not a number, from the selected province. With bl true, rows are written
            // as text and the response ends; rows (1, A) and (2, B), for example, give "1,A|2,B|".
            // A null or empty table leaves the select as it was.
            DataTable dt = null;
            if (i == 0)
            {
                dt = sp.getConstellation(1);
            }
            else if (i == 1)
            {
                int ID = 0;
                try
                {
                    ID = int.Parse(Request.Form["id"]);
                }
                catch
                {
                    ID = int.Parse(homeprovince.Value);
                }
                dt = sp.getUserInfo(ID, 14);
            }
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    string Str = "";
                    if (bl)
                    {
                        for (int _i = 0; _i < dt.Rows.Count; _i++)
                        {
                            Str += dt.Rows[_i]["ID"].ToString() + "," + dt.Rows[_i]["Name"].ToString() + "|";
                        }
                        Response.Write(Str);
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
        //记录选择网络内容
        public void Submit()
        {
            // Both posted values must be integers; otherwise int.Parse throws, and the catch in
            // Page_Load absorbs it.
            int Pro = int.Parse(Request.Form["homeprovince"]);
            int Citys = int.Parse(Request.Form["SelCity"]);
            // Only a result of 1 writes the success text and ends the response.
            if (ac.UpdateNetSet(Pro, Citys, UserID) == 1)
            {
                Response.Write("设置成功!");
                Response.End();
            }
        }
    }

}
