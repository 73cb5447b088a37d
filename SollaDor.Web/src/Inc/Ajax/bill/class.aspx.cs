/*
 * Handles AJAX requests for the current user's bill classes. The query value "a" picks the action.
 * "add" and "edit" write the plain text "succ" or "error" and end the response. Any other value
 * fills the float_bill_classID drop-down with the user's classes and lets the page render. For
 * both writes, the class name comes from "cna". A missing or empty name is answered with "error"
 * before the Bill layer is called.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.UI.Page;
using SollaDor.Home;
using SollaDor.Common;
namespace SollaDor.Web.inc.Ajax.bill
{


	/// <summary>
	/// _class 的摘要说明。
	/// </summary>
	public class _class : UserPage
	{
        protected HtmlForm form1;
        protected DropDownList float_bill_classID;
        /// <summary>
        /// Set from rooDir on every load, so the markup can build links from it.
        /// </summary>
        protected string root = string.Empty;
        private Bill bll = new Bill();
		protected void Page_Load(object sender, System.EventArgs e)
		{
			root =rooDir;
		    string act;
		    // Response.End stops the request in each branch, so at most one "succ" or "error" is
		    // ever written.
		    if (Request.QueryString["a"] == "add")
			{
				act = Request.QueryString["cna"];
                if (string.IsNullOrEmpty(act))
				{
					Response.Write("error");
					Response.End();
				    
				}
                else
                {
                    // Only a positive return from addbillClass counts as success; zero or a
                    // negative value gives "error".
                    int result = bll.addbillClass(UserID, act);
                    if (result>0)
                    {
                        Response.Write("succ");
                        Response.End();                    
                        
                    }                
                    else
                    {
                        Response.Write("error");
                        Response.End();  
                    
                    }
                    
                }
			}
			else if(Request.QueryString["a"] == "edit")
			{
				act = Request.QueryString["cna"];
				if(string.IsNullOrEmpty(act))
				{
					Response.Write("error");
					Response.End();
				}
				else
				{
				    // Convert.ToInt32 turns a missing classid into 0, while a non-numeric classid
				    // throws before the Bill layer is called.
				    int result = bll.EditbillClass(UserID,act ,Convert.ToInt32(Request.QueryString["classid"]));
				
				        if (result>0)
				        {
				            Response.Write("succ");
				            Response.End();
				        
				        }
				        else
				        {
				            Response.Write("error");
						    Response.End();
				        
				        }
					
				}				
			}
            else
            {
                // Passing "0" selects an item only if one of the user's classes has the ID "0";
                // otherwise the drop-down keeps its default selection.
                GetClassList("0");
            
            }
	    }
        // 获取类别目录列表

        public void GetClassList(string ID)
        {
            // Each row supplies the value from "ID" and the text from "className". The reader is
            // closed once all rows have been read.
            IDataReader dr = bll.GetClassList(UserID);
            while (dr.Read())
            {

                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();

                string MarginLeft = "";
                li.Value = dr["ID"].ToString();
                li.Text = MarginLeft + dr["className"].ToString();
                if (ID == dr["ID"].ToString())
                {
                    li.Selected = true;
                }
                float_bill_classID.Items.Add(li);
            }
            dr.Close();
        }
        /// <summary>
        /// Writes a bare select element with the user's classes, then a fixed last option with
        /// value 0. It ends the response, so nothing else is rendered.
        /// </summary>
        public void GetClassListHTML()
        {
            string list = "<select id=\"classID\">";
            IDataReader dr = bll.GetClassList(UserID);
            while (dr.Read())
            {
                list = list + "<option value=\"" + dr["id"].ToString() + "\">" + dr["className"].ToString() + "</option>";
            }
            dr.Close();
            list = list + "<option value=\"0\">--我自己--</option>";
            list = list + "</select>";
            Response.Write(list);
            Response.End();
        }
	}

}
