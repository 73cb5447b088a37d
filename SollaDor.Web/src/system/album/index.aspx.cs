/*
 * Lists albums for management, 20 per page, with optional sorting, keyword search and batch
 * delete. Page_Load always rebinds the list through bindData and then shows any DivErr message
 * from the query string, HTML-encoded. bindData picks one of two paging queries, depending on
 * whether a keyword was given, and builds the pager base URL from the same order and keyword.
 * delAlbum_Click deletes each checked album and redirects back.
 */
using System;
using SollaDor.Common;
using SollaDor.UI.Page;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.UI.Control;
using System.Data;

namespace SollaDor.Web.system.album
{
    public partial class index : ManagePage
    {

        protected string sort = "album";

        protected void Page_Load(object sender, EventArgs e)
        {
            bindData();
            string mess = Request.QueryString["DivErr"];
            if (!string.IsNullOrEmpty(mess))
            {
                this.DivErr.InnerHtml=Server.HtmlEncode(mess);
            }
        }

        protected void bindData()
        {
            int recordCount, pageCount;
            int pi = 1;

            string order = Request.QueryString["order"];
            string keyWords = Request.QueryString["key"];

            if (string.IsNullOrEmpty(order))
            {
                order = "AlbumID";
            }

            string configKey = "manageAlbumList_aspx";

            SqlConditionInfo[] conditions = new SqlConditionInfo[1];
            conditions[0] = new SqlConditionInfo("@order", order, TypeCode.Int32);

            if (Request.QueryString["Page"] != null) pi = Convert.ToInt32(Request.QueryString["Page"]);

            if (!string.IsNullOrEmpty(keyWords))
            {
                keyWords = Input.Filter(keyWords.Trim());
                // With a keyword the conditions grow to two, adding the filtered @key with Blur 3,
                // and the keyword query config replaces the plain list.
                Array.Resize(ref conditions, conditions.Length + 1);
                conditions[1] = new SqlConditionInfo("@key", keyWords, TypeCode.String);
                conditions[1].Blur = 3;
                configKey = "manageAlbumlist_key_aspx";
            }

            DataTable dt = UtilPage.GetPage(configKey, pi, 20, out recordCount, out pageCount, conditions);

            string pageURL = "index.aspx";
            RptData.DataSource = dt;
            RptData.DataBind();

            // The URL starts as index.aspx?&..., and the replacements below strip the stray
            // ampersand. Order AlbumID with key a b gives index.aspx?order=AlbumID&key=a+b.
            pageURL += "?";
            if (!string.IsNullOrEmpty(order))
            {
                pageURL = pageURL + "&order=" + order;
            }

            if (!string.IsNullOrEmpty(keyWords))
            {
                pageURL = pageURL + "&key=" + Server.UrlEncode(keyWords);
            }

            pageURL = pageURL.Replace("??", "?");
            pageURL = pageURL.Replace("?&", "?");
            // The pager is built only when more than 20 rows match; otherwise DivPage is hidden.
            if (recordCount > 20)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(pi, pageCount, pageURL);
            }
            else
            {
                DivPage.Visible = false;
            }
        }

        protected void delAlbum_Click(object sender, EventArgs e)
        {
            string aId = Request.Form["albumchkedid"];
            if (string.IsNullOrEmpty(aId))
            {                
                // Response.Redirect ends the request here, so an empty selection never reaches the
                // split below.
                Response.Redirect("index.aspx?" + Request.QueryString + "&DivErr=请选择一个项目。");
            }
            // albumchkedid arrives as the comma-joined values of the checked boxes, and each is
            // deleted in turn.
            string[] c = aId.Split(',');
            for (int i = 0; i < c.Length; i++)
            {
                delAlbumfuc(Convert.ToInt32(c[i]));
            }
            // Redirecting to the raw URL reloads the list without the deleted albums.
            Response.Redirect(Request.RawUrl);
        }               

        
        private int delAlbumfuc(Int32 AlbumID)
        {           
            Album au=new Album();
            return au.Del(AlbumID);


        }
    }
}
