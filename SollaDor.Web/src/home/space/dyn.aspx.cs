/*
 * Builds the HTML activity feed of one user and puts it into the dnynews element. Page_Load picks
 * the target user: the integer "r" query value, or the current user when "r" is not an integer.
 * DynList fetches log entries, filtered by the "a" value, and renders each through
 * ParseUserLog.Parse. It inserts a day header whenever the date changes, replaces the placeholders
 * in the rendered text, and writes the finished list.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using SollaDor.Common;
using SollaDor.UI.Page;
using SollaDor.Home;
using SollaDor.Model;


namespace SollaDor.Web.home.space
{
    public partial class dyn : UserPage
    {
        /// <summary>
        /// Id of the user whose feed is shown; Page_Load sets it before DynList reads it.
        /// </summary>
        protected int uID=0;
        HomeIndex uHome = new HomeIndex();
        protected void Page_Load(object sender, EventArgs e)
        {
             
              string uid = Request.QueryString["r"];
               if ( Input.IsInteger(uid) ) {
                   uID = Convert.ToInt32(uid); 
              } else {
                  uID = UserID;  
              }
              // The limit of 50 only reaches the DynlistID call; the DynList branch takes no
              // count.
              DynList(50);
        }

        /// <summary>
        /// 动态列表
        /// </summary>
        /// <param name="Num">条数</param>
        protected void DynList(int Num)
        {
            // A missing "a" filter becomes an empty string, never null.
            string seaType = Request.QueryString["a"];
            if (string.IsNullOrEmpty(seaType))
            {
                seaType = string.Empty;   
            }

            IList<SollaDor.Model.UserLogInfo> LList =null; 
            // Repeats the test from Page_Load. A numeric "r" gets the limited per-id query, and
            // any other request reads the current user's feed.
            if (Input.IsInteger(Request.QueryString["r"]))
                LList= uHome.DynlistID(uID, Num, seaType); 
            else
                LList= uHome.DynList(uID, seaType);

            string str = string.Empty;
            string StrOut = string.Empty;
            if (LList == null || LList.Count < 1) {
                // An empty feed still writes an empty list element, so the markup keeps the same
                // shape.
                StrOut = "<ul></ul>\r";
            } else {
                // OldDate holds the month-day of the last rendered entry, so a header appears only
                // when that value changes.
                string OldDate = string.Empty;
                bool isMoreThanWeek = false;
                foreach (SollaDor.Model.UserLogInfo ul in LList)
                {
                    // Parse renders the entry for the viewing user. An empty result drops the
                    // entry and leaves OldDate unchanged.
                    string str2 = ParseUserLog.Parse(ul, UserID);
                    if (str2 != string.Empty)
                    {
                        DateTime nowDate = DateTime.Now;
                        string DStr = string.Empty;
                        // Only month and day are compared, not the year. An entry from 05-14 of a
                        // past year gets the today label when today is 05-14.
                        if (OldDate != ul.LogTime.ToString("MM-dd"))
                        {
                            if (ul.LogTime.ToString("MM-dd") == nowDate.ToString("MM-dd"))
                            {
                                DStr = "<li class=\"dyncli\"><span class=\"legend\">今天</span></li>";
                            }
                            else if (ul.LogTime.ToString("MM-dd") == nowDate.AddDays(-1).ToString("MM-dd"))
                            {
                                DStr = "<li class=\"dyncli\"><span class=\"legend\">昨天</span></li>";
                            }
                            else if (ul.LogTime.ToString("MM-dd") == nowDate.AddDays(-2).ToString("MM-dd"))
                            {
                                DStr = "<li class=\"dyncli\"><span class=\"legend\">前天</span></li>";
                            }
                            else
                            {
                                // All entries older than two days share one "earlier" header,
                                // written once for the first such entry.
                                if (!isMoreThanWeek)
                                {
                                    DStr = "<li class=\"dyncli\"><span class=\"legend\">更早</span></li>";
                                    isMoreThanWeek = true;
                                }
                            }
                        }
                        else
                        {
                            DStr = string.Empty;
                        }

                        str += DStr;
                        str += "<li class=\"ico-" + ul.DynType + "\">" + str2 + "</li>\r";

                        // Replacing on the whole accumulated string is enough, because earlier
                        // entries had their placeholder replaced in their own pass. The avatar
                        // link and image use this entry's infoarr as the user id.
                        if (str.IndexOf("{UserHeadPic}") > -1)
                        {
                            str = str.Replace("{UserHeadPic}", "<a href=\"../user/" + Public.URLWrite(string.Empty, "r", ul.infoarr) + "\"><img src=\"" + GetHeadImage(Convert.ToInt32(ul.infoarr), 1) + "\" style=\"width:48px;\" /></a>");
                        }

                        str = str.Replace("{CloseDyn}", string.Empty);
          
                        OldDate = ul.LogTime.ToString("MM-dd");
                    }
                }

                StrOut = "<ul>" + str + "</ul>\r";

                // These two placeholders are replaced once on the complete output; {sUserID}
                // becomes the target user's id, not the viewer's.
                StrOut = StrOut.Replace("{Email}", "");
                StrOut = StrOut.Replace("{sUserID}",uID.ToString());

            }

            dnynews.InnerHtml = StrOut;
        }


    }
}
