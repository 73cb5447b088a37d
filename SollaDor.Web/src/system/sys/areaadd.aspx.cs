/*
 * Admin page for adding an area under a parent area. It also answers AJAX requests for the area
 * lists that fill two dropdowns. Page_Load dispatches on Type: a posted City returns the child
 * areas of a parent as text, a query Add saves the new name, and a first plain GET binds selArea0
 * to the top-level list and selArea1 to the children of selArea0's first entry. Exceptions raised
 * in any of these steps are caught and ignored.
 */
namespace SollaDor.Web.system.sys
{
    using SollaDor.Home;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    public class areaadd : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected string sort = "sys";
        private User us = new User();
        private Space sp = new Space();
        protected HtmlForm form1;
        protected HtmlInputHidden txtID;
        protected HtmlSelect selArea0;
        protected HtmlSelect selArea1;
        protected HtmlInputText txtAreaName;

        public void AddArea()
        {
            // ParentID and name come from the query string. A return of 1 means added, 2 is
            // treated as a duplicate name, and any other value is treated as a general failure.
            int num = this.us.UpdateAddArea(0, int.Parse(base.Request.QueryString["ParentID"]), base.Request.QueryString["name"], 0);
            if (num == 1)
            {
                base.Response.Redirect("Area.aspx");
            }
            else if (num == 2)
            {
                base.PageError("添加地区失败,地区名称已经存在!", "AreaList.aspx");
            }
            else
            {
                base.PageError("添加地区失败!", "AreaList.aspx");
            }
        }

        /// <summary>
        /// r selects the source: 0 loads the top-level list and 1 loads the children of a parent
        /// id. With bl true the rows are written as ID,Name| pairs and the response ends; two rows
        /// give "3,A|4,B|". Otherwise the rows are bound to select with the first option chosen.
        /// Any other r, or an empty table, does nothing.
        /// </summary>
        public void LoadInfo(HtmlSelect select, int r, bool bl)
        {
            DataTable table = null;
            if (r == 0)
            {
                table = this.sp.getConstellation(1);
            }
            else if (r == 1)
            {
                int id;
                try
                {
                    // On AJAX calls the parent comes from the posted id. When that is missing or
                    // not a number, int.Parse throws and selArea0's current value is used instead,
                    // so selArea0 must be bound first.
                    id = int.Parse(base.Request.Form["id"]);
                }
                catch
                {
                    id = int.Parse(this.selArea0.Value);
                }
                table = this.sp.getUserInfo(id, 14);
            }
            if (table != null)
            {
                if (table.Rows.Count > 0)
                {
                    string str = "";
                    if (bl)
                    {
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            string str2 = str;
                            str = str2 + table.Rows[i]["ID"].ToString() + "," + table.Rows[i]["Name"].ToString() + "|";
                        }
                        base.Response.Write(str);
                        base.Response.End();
                    }
                    else
                    {
                        select.DataSource = table;
                        select.DataTextField = "Name";
                        select.DataValueField = "ID";
                        select.DataBind();
                        select.SelectedIndex = 0;
                    }
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (base.Request.Form["Type"] == "City")
                {
                    this.txtID.Value = base.Request.Form["r"];
                    this.LoadInfo(this.selArea1, 1, true);
                }
                if (base.Request.QueryString["Type"] == "Add")
                {
                    this.AddArea();
                }
                // Only a first GET with no Type in either the form or the query string fills the
                // dropdowns. The call order matters because selArea1 reads selArea0's selection.
                if (((base.Request.Form["Type"] == null) && (base.Request.QueryString["Type"] == null)) && !base.IsPostBack)
                {
                    this.txtID.Value = base.Request.QueryString["r"];
                    this.LoadInfo(this.selArea0, 0, false);
                    this.LoadInfo(this.selArea1, 1, false);
                }
            }
            catch
            {
            }
        }
    }
}
