/*
 * Returns an HTML fragment of system news links for AJAX loading. Each row from GetSysNews(1,1)
 * becomes a bullet link to /news/n{ID}.aspx under rooDir. The full title goes in the tooltip and a
 * version cut down by GetSubString(…, 42) is the visible text. When there are no rows an empty
 * body is sent.
 */
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Home;
using SollaDor.UI.Page;
using System;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace SollaDor.Web.inc.Ajax.index
{
    public class news : BasePage
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            News news = new News();
            string _str = string.Empty;
            DataTable dt = news.GetSysNews(1,1);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // target="_top" makes the link replace the whole window, not just a frame that
                    // holds this fragment.
                    _str = _str + "&bull; <a href=\"" + rooDir + "/news/n" + dt.Rows[i]["ID"].ToString() + ".aspx\" title=\"" + dt.Rows[i]["title"].ToString() + "\" target=\"_top\">" + SollaDor.Common.Input.GetSubString(dt.Rows[i]["title"].ToString(),42) + "</a>";
                }
            }
            dt.Clear();
            dt.Dispose();
            Response.Write(_str);
            Response.End();
        }
    }
}
