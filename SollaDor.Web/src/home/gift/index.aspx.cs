/*
 * Prepares the gift-sending page. Page_Load fills in the recipient when query r names a friend of
 * the signed-in user, then builds the category links through GetGiftClass. With t=image, it
 * instead writes a single avatar link for the UserID query value and ends the response, so the
 * request returns only that HTML fragment.
 */
using System;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Common;
using SollaDor.UI;
using SollaDor.Config;
using SollaDor.Home;
using SollaDor.ApiInterface;
using SollaDor.Model;

namespace SollaDor.Web.home.gift
{
    public class index : SollaDor.UI.Page.UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlForm form1;
        protected HtmlGenericControl span_Receiver;
        protected HtmlInputText giftUserID;
        protected HtmlInputHidden Hid_UserID;
        protected HtmlGenericControl giftClass;
        protected TextBox gContent;

        protected void Page_Load(object sender, EventArgs e)
        {
            string type = Request.QueryString["t"];
            string r = Request.QueryString["r"];
            string uName = Request.QueryString["uName"];
            // The recipient fields are filled only when r is numeric and GetIsFriend confirms the
            // friendship. uName is copied into the text box as given.
            if (Input.IsInteger(r))
            {
                Space s = new Space();
                if (s.GetIsFriend(UserID, Convert.ToInt32(r)))
                {
                    giftUserID.Value = uName;
                    Hid_UserID.Value = r;
                }
            }
            giftClass.InnerHtml = GetGiftClass();
            if (type == "image")
            {
                string uid = Request.QueryString["UserID"];
                if (Input.IsInteger(uid))
                {
                    Response.Write("<a href=\"../../user/" + Public.URLWrite("","r",uid) + "\"><img style=\"width:48px;height:48px;\" src=\"" + GetHeadImage(Convert.ToInt32(uid), 1) + "\" /></a>");
                    // Ending the response here means nothing else is rendered after the fragment.
                    // A non-numeric UserID falls through to the normal page.
                    Response.End();
                }
            }
        }
        /// <summary>
        /// Builds one link per category from the reader, using CName and Count, then appends fixed
        /// links for the unclassified group, popularity and the two price orders. The unclassified
        /// count is the Count1 value of the last row read, or "0" when the reader has no rows. The
        /// reader is closed before returning.
        /// </summary>
        protected string GetGiftClass()
        {
            string ret = string.Empty;
            Gift g = new Gift();
            IDataReader dr = g.GetGiftClass();
            string c1 = "0";
            while (dr.Read())
            {
                ret += "<a href=\"javascript:void(0);\" onclick=\"ShowGiftList('1','" + dr["ID"].ToString() + "','n')\">" + dr["CName"].ToString() + "(" + dr["Count"] + ")</a> &nbsp; ";
                c1 = dr["Count1"].ToString();
            }
            dr.Close();
            return ret + "<a href=\"javascript:void(0);\" onclick=\"ShowGiftList('1','0')\",'n'>未分类(" + c1 + ")</a> &nbsp; <a href=\"javascript:void(0);\" onclick=\"ShowGiftList('1','','use')\">最受欢迎</a> &nbsp; <a href=\"javascript:void(0);\" onclick=\"ShowGiftList('1','','ph')\">价格高到低</a> &nbsp; <a href=\"javascript:void(0);\" onclick=\"ShowGiftList('1','','pl')\">价格低到高</a>";
        }
    }

}
