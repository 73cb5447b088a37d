/*
 * Serves the reply thread under a mood entry over AJAX: it shows the replies with a reply box,
 * saves a reply, or deletes one of the viewer's own replies. Page_Load needs a logged-in user and
 * a "mid" query value; if either check fails, it writes a message and ends the response. It then
 * dispatches on "action" and ends the response after the switch. GetCommentList reads the replies
 * through Mood.GetMiniComment and builds one HTML row for each reply.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Common;
using System.Data;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.Inc.Ajax
{
    public class MiniComment : BasePage
    {
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
            string mid = Request.QueryString["mid"];
            string action = Request.QueryString["action"];
            // A user id of 0 gets the login prompt, and nothing else runs.
            if (GetUserID() == 0)
            {
                Response.Write("<span class=\"reshow\">请登录后进行操作！</span>");
                Response.End();
            }
            if (String.IsNullOrEmpty(mid)) { Response.Write("参数错误，加载错误"); Response.End(); }

            // An unknown or missing action writes nothing; the response is simply ended.
            switch (action)
            {
                case "show":
                    string c_list = GetCommentList(Convert.ToInt32(mid));
                    Response.Write("<div class=\"line-none\"></div>\r\n" + c_list + "\r\n");
                    // The input and button ids include mid, so several threads on one page keep
                    // separate reply boxes. The button passes mid and "1" to saveMiniContent.
                    Response.Write("<div  class=\"c padding10\"><input type=\"text\"  class=\"f-text\" id=\"conent_" + mid + "\"  size=\"30\" maxlength=\"100\" name=\"conent_" + mid + "\" /> <input type=\"button\" name=\"b_" + mid + "\" id=\"b_" + mid + "\" onclick=\"saveMiniContent('" + mid + "','1')\" value=\"回复\" class=\"f-button\" /></div>\r");
                    break;
                case "Save":
                    string conent = Request.QueryString["content"];
                    Mood m = new Mood();
                    m.SaveMiniComment(Convert.ToInt32(mid), conent, GetUserID(), 0);
                    break;
                case "Del":
                    string uid = Request.QueryString["uid"];
                    // Deletion needs two things. The uid query value must equal the viewer's id.
                    // Then the reply bid must appear among mid's replies with that same
                    // commentator.
                    if (uid == GetUserID().ToString())
                    {
                        int cid = Convert.ToInt32(Request.QueryString["bid"]);
                        Mood m1 = new Mood();
                        bool own = false;
                        IDataReader dr1 = m1.GetMiniComment(Convert.ToInt32(mid));
                        while (dr1.Read())
                        {
                            // The comparison is done on strings after bid has been parsed. For
                            // example, bid "07" becomes 7, then "7", so it still matches ID 7. The
                            // reader is read to the end and closed before DelMiniComent runs.
                            if (dr1["ID"].ToString() == cid.ToString() && dr1["Commentator"].ToString() == uid)
                                own = true;
                        }
                        dr1.Close();
                        if (own)
                            m1.DelMiniComent(cid);
                    }
                    break;
            }
            Response.End();

        }
        /// <summary>
        /// Returns "" when mid has no replies. Otherwise it returns one row per reply, in reader
        /// order, and looks up each commentator's username separately.
        /// </summary>
        protected string GetCommentList(int mID)
        {
            SollaDor.Home.Mood m = new SollaDor.Home.Mood();
            string cList = string.Empty;
            IDataReader dr = m.GetMiniComment(mID);


            while (dr.Read())
            {
                SollaDor.Home.User h = new User();

                UserInfo youinfo = new UserInfo();
                youinfo = h.GetUserInfo(Convert.ToInt32(dr["Commentator"].ToString()));

                string userName = youinfo.Username;

                string deleteRadio = string.Empty;

                // Only rows written by the viewer get the "x" link. After confirmation, that link
                // calls delMiniComment with the commentator, the reply ID, mID and "1".
                if (GetUserID().ToString() == dr["Commentator"].ToString())
                    deleteRadio = "<span class=\"delete\"><a href=\"javascript:void(0);\" onclick=\"Confirm(this,'确定删除回复吗？','删除心情日记回复',function(){delMiniComment('" + dr["Commentator"].ToString() + "','" + dr["ID"].ToString() + "','" + mID + "','1');});\">x</a></span>";

                cList = cList + "<div class=\"c padding10\"><span class=\"nl\"><a href=\"" + rooDir + "/user/" + Public.URLWrite("", "r", dr["Commentator"].ToString()) + "\">" + userName + "</a> " + dr["Content"] + " </span>" + deleteRadio + "</div>\r";
            }
            dr.Close();
            return cList;
        }

    }
}
