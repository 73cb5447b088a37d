/*
 * Ajax endpoint that returns an HTML fragment for a gift. With t=1 it shows the message text from
 * GiftUserInfo in a closable box; otherwise it shows the gift's picture, name, required points and
 * description from GiftInfo. The r parameter must pass Input.IsInteger, or an error message is
 * written instead.
 */
using System;
using System.Web;
using System.Data;

using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.UI.Page;
using SollaDor.Common;
namespace SollaDor.Web.inc.Ajax.gift
{
    public class getinfo : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string val = Request.QueryString["r"];
            string t = Request.QueryString["t"];
            string str = string.Empty;
            Gift g = new Gift();
            if (Input.IsInteger(val))
            {
                IDataReader dr;
                if (t == "1")
                {
                    str += "<div class=\"f_box1\"><div class=\"boxtitle chengse\">";
                    str += "<div class=\"nl bold\">附言</div>";
                    // The close link targets gift_idwindow_ plus the id, so the client page must
                    // have a window with that id.
                    str += "<div class=\"nr\"><a href=\"javascript:void(0);\" onclick=\"closediv($('gift_idwindow_" + val + "'));\">关闭</a></div></div>";
                    str += "<div class=\"content pstr padding10\" style=\"padding:10px 10px 20px 10px;\">";
                    dr = g.GiftUserInfo(System.Convert.ToInt32(val));
                    // Only the first row is read; if none comes back, the box is written with
                    // empty content.
                    if (dr.Read())
                    {
                        str += HttpUtility.HtmlEncode(dr["content"].ToString());
                    }
                    // The reader is closed and disposed before Response.End ends the request.
                    dr.Close();
                    dr.Dispose();
                    str += "</div></div>";
                    Response.Write(str);
                    Response.End();
                }
                else
                {
                    dr = g.GiftInfo(System.Convert.ToInt32(val));
                    if (dr.Read())
                    {
                        str += "<div class=\"pstr\"><img src=\"" + rooDir + "/template/images/gift/" + (dr["picture"].ToString()) + "\" /></div>";
                        str += "<div class=\"cpstr padding10\"><strong>" + (dr["gName"].ToString()) + "</strong> <span class=\"c999\">(需要积分：" + (dr["point"].ToString()) + ")</span></div>";
                        // The hidden gIDhidden input carries the gift id for the page script that
                        // embeds this fragment.
                        str += "<div class=\"cpstr padding10 reshow\">" + (dr["content"].ToString()) + "<input id=\"gIDhidden\" value=\"" + val + "\" type=\"hidden\" /></div>";
                    }
                    dr.Close();
                    dr.Dispose();
                    Response.Write(str);
                    Response.End();
                }
            }
            else
            {
                Response.Write("错误的参数");
                Response.End();
            }

        }
    }
}
