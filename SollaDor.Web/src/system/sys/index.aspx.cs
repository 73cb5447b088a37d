/*
 * Runs an admin page that lists space templates 20 per page and changes a template's lock status
 * from links whose query carries "r" (the action) and "id" (the template). An action request calls
 * UpdateSpaceTemplateLockStatc with 1, 0 or 2 and redirects back to index.aspx with the page
 * number kept. A request without "r" binds the list in tlist instead. The markup calls
 * GetLockStatic for each row to draw its toggle link and usage count.
 */
using System;  
using System.Data;

namespace SollaDor.Web.system.sys
{
    public class index : SollaDor.UI.Page.ManagePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater RptData;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        SollaDor.Home.Space sp = new SollaDor.Home.Space();
        protected string sort = "sys";
        protected void Page_Load(object sender, EventArgs e)
        {
            string reqName = Request.QueryString["r"];
            // Any non-empty "r" takes the action path and skips tlist, so an unknown action value
            // renders an unbound list.
            if (reqName != string.Empty && reqName != null)
            {
                int sid = Convert.ToInt32(Request.QueryString["id"]);
                string str = "1";
                 // The page number is kept as a raw string and defaults to "1". It is only echoed
                 // into the redirect URL.
                 if (Request.QueryString["page"] != string.Empty && Request.QueryString["page"] != null)
                 {
                     str = Request.QueryString["page"];
                 }
                if (reqName == "islock")
                {
                  
                    sp.UpdateSpaceTemplateLockStatc(sid, 1);
                    // Response.Redirect ends the request here by default, so the later action
                    // checks are not reached after a match.
                    Response.Redirect("index.aspx?page=" + str);
               
                }
                if (reqName == "unlock")
                {
                    sp.UpdateSpaceTemplateLockStatc(sid, 0);
                    Response.Redirect("index.aspx?page="+str);
                  
                }
                if (reqName == "del")
                {
                    sp.UpdateSpaceTemplateLockStatc(sid, 2);
                    Response.Redirect("index.aspx?page=" + str);   
                }
               
            }
            else
            {
                tlist();
            }
        }
        protected void tlist()
        {
            int i = 0;
            int pagecount = 0;
            int page = 0;
            int pagesize = 20;
            // A missing "Page" value converts to 0, because Convert.ToInt32 returns 0 for a null
            // string.
            page = Convert.ToInt32(Request.QueryString["Page"]);
            DataTable dt1 = null;
            dt1 = sp.GetSpaceTemplateList1(page, pagesize, out i, out pagecount,null);
           

                if (dt1 != null && dt1.Rows.Count > 0)
                {

                    RptData.DataSource = dt1;
                    RptData.DataBind();
               
                }
                // The pager is written only when there is more than one page.
                if (pagecount > 1)
                {
                    DivPage.InnerHtml = SollaDor.UI.Control.PageNavigator.Pagination(page, pagecount, "index.aspx");
                }
            }
     /// <summary>
     /// Any isLock value other than "1" shows as normal with a lock link. The toggle links carry no
     /// page parameter, so the redirect after an action returns to page 1. The reader is closed
     /// whether or not a row was read.
     /// </summary>
     protected string GetLockStatic(object sid)
        {
            string rt = string.Empty;
        
            IDataReader rd = sp.GetSpaceTemplate(Convert.ToInt32(sid.ToString()));
            if (rd.Read())
            {
                if (rd["isLock"].ToString() != "1")
                {
                    rt += "<a href=\"index.aspx?r=islock&id="+sid.ToString()+"\" title=\"点击锁定\">正常</a>";
                }
                else
                {
                    rt += "<a href=\"index.aspx?r=unlock&id=" + sid.ToString() + "\" title=\"点击解锁\"><q style=\"color:red;\">锁定</q></a>";
                }
                rt += "<span>" + rd["UserNumber"].ToString() + "人使用</span>";
            }
            rd.Close();
            return rt;
        }
        
    }
}
