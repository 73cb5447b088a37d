/*
 * Lets a user choose, for each of twenty email notification items, whether to receive it. Every
 * load first runs getInfo, which sets the Yes or No radio button for each stored item. A form post
 * with Type=Save sends ItemId and Announce, together with the user ID and client IP, to
 * UpdateEmailSet. On a positive result it writes "设置成功!" as plain text and ends the response. When
 * Save returns zero or less, no text is written and the page renders in full.
 */
using System;
using System.Data;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using System.Web.UI.HtmlControls;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.ibase
{
    public class email : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlInputHidden txtYear;
        protected HtmlInputHidden txtDay;
        /// <summary>
        /// Instance of Space created with the page; no code here calls it.
        /// </summary>
        private Space sp = new Space();
        /// <summary>
        /// Data layer that reads and writes the email settings; getInfo and the Save branch both
        /// use it.
        /// </summary>
        private MyInfo ac = new MyInfo();
        /// <summary>
        /// The radio buttons come in Yes/No pairs numbered 0 to 19. Pair n belongs to stored ItemID
        /// n + 1.
        /// </summary>
        protected HtmlInputRadioButton radYes0;
        protected HtmlInputRadioButton radNo0;
        protected HtmlInputRadioButton radYes1;
        protected HtmlInputRadioButton radNo1;
        protected HtmlInputRadioButton radYes2;
        protected HtmlInputRadioButton radNo2;
        protected HtmlInputRadioButton radYes3;
        protected HtmlInputRadioButton radNo3;
        protected HtmlInputRadioButton radYes4;
        protected HtmlInputRadioButton radNo4;
        protected HtmlInputRadioButton radYes5;
        protected HtmlInputRadioButton radNo5;
        protected HtmlInputRadioButton radYes6;
        protected HtmlInputRadioButton radNo6;
        protected HtmlInputRadioButton radYes7;
        protected HtmlInputRadioButton radNo7;
        protected HtmlInputRadioButton radYes8;
        protected HtmlInputRadioButton radNo8;
        protected HtmlInputRadioButton radYes9;
        protected HtmlInputRadioButton radNo9;
        protected HtmlInputRadioButton radYes10;
        protected HtmlInputRadioButton radNo10;
        protected HtmlInputRadioButton radYes11;
        protected HtmlInputRadioButton radNo11;
        protected HtmlInputRadioButton radYes12;
        protected HtmlInputRadioButton radNo12;
        protected HtmlInputRadioButton radYes13;
        protected HtmlInputRadioButton radNo13;
        protected HtmlInputRadioButton radYes14;
        protected HtmlInputRadioButton radNo14;
        protected HtmlInputRadioButton radYes15;
        protected HtmlInputRadioButton radNo15;
        protected HtmlInputRadioButton radYes16;
        protected HtmlInputRadioButton radNo16;
        protected HtmlInputRadioButton radYes17;
        protected HtmlInputRadioButton radNo17;
        protected HtmlInputRadioButton radYes18;
        protected HtmlInputRadioButton radNo18;
        protected HtmlInputRadioButton radYes19;
        protected HtmlInputRadioButton radNo19;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before the Save check, so on a Save post the radio buttons show the settings
            // stored before this update.
            getInfo();
            string type = Request.Form["Type"];
            if (type == "Save")
            {
                // ItemId and Announce are passed as the raw posted strings; how they are parsed is
                // left to UpdateEmailSet.
                int info = ac.UpdateEmailSet(Request.Form["ItemId"], Request.Form["Announce"], UserID, Public.GetClientIP(), 0);
                if (info > 0)
                {
                    Response.Write("设置成功!");
                    Response.End();
                }
            }
        }

        /// <summary>
        /// Each row's Announce value is compared with the exact strings "True" and "False". That
        /// text is what a boolean column gives from ToString. Rows with any other text are skipped,
        /// and so are ItemIDs outside 1 to 20. A row can only check a button, never clear one. A
        /// button with no matching row keeps the state set in the markup.
        /// </summary>
        public void getInfo()
        {
            DataTable dt = ac.getEmail(UserID, 1);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["Announce"].ToString() == "True")
                    {
                        // int.Parse throws if ItemID is empty or not numeric, which fails the
                        // whole page load.
                        switch (int.Parse(dt.Rows[i]["ItemID"].ToString()))
                        {
                            // Example: a row with ItemID 5 and Announce "True" falls to case 5 and
                            // checks radYes4.
                            case 1:
                                radYes0.Checked = true;
                                break;
                            case 2:
                                radYes1.Checked = true;
                                break;
                            case 3:
                                radYes2.Checked = true;
                                break;
                            case 4:
                                radYes3.Checked = true;
                                break;
                            case 5:
                                radYes4.Checked = true;
                                break;
                            case 6:
                                radYes5.Checked = true;
                                break;
                            case 7:
                                radYes6.Checked = true;
                                break;
                            case 8:
                                radYes7.Checked = true;
                                break;
                            case 9:
                                radYes8.Checked = true;
                                break;
                            case 10:
                                radYes9.Checked = true;
                                break;
                            case 11:
                                radYes10.Checked = true;
                                break;
                            case 12:
                                radYes11.Checked = true;
                                break;
                            case 13:
                                radYes12.Checked = true;
                                break;
                            case 14:
                                radYes13.Checked = true;
                                break;
                            case 15:
                                radYes14.Checked = true;
                                break;
                            case 16:
                                radYes15.Checked = true;
                                break;
                            case 17:
                                radYes16.Checked = true;
                                break;
                            case 18:
                                radYes17.Checked = true;
                                break;
                            case 19:
                                radYes18.Checked = true;
                                break;
                            case 20:
                                radYes19.Checked = true;
                                break;
                        }
                    }
                    else if (dt.Rows[i]["Announce"].ToString() == "False")
                    {
                        // Same mapping as above for the No buttons; ItemID 5 with "False" checks
                        // radNo4.
                        switch (int.Parse(dt.Rows[i]["ItemID"].ToString()))
                        {
                            case 1:
                                radNo0.Checked = true;
                                break;
                            case 2:
                                radNo1.Checked = true;
                                break;
                            case 3:
                                radNo2.Checked = true;
                                break;
                            case 4:
                                radNo3.Checked = true;
                                break;
                            case 5:
                                radNo4.Checked = true;
                                break;
                            case 6:
                                radNo5.Checked = true;
                                break;
                            case 7:
                                radNo6.Checked = true;
                                break;
                            case 8:
                                radNo7.Checked = true;
                                break;
                            case 9:
                                radNo8.Checked = true;
                                break;
                            case 10:
                                radNo9.Checked = true;
                                break;
                            case 11:
                                radNo10.Checked = true;
                                break;
                            case 12:
                                radNo11.Checked = true;
                                break;
                            case 13:
                                radNo12.Checked = true;
                                break;
                            case 14:
                                radNo13.Checked = true;
                                break;
                            case 15:
                                radNo14.Checked = true;
                                break;
                            case 16:
                                radNo15.Checked = true;
                                break;
                            case 17:
                                radNo16.Checked = true;
                                break;
                            case 18:
                                radNo17.Checked = true;
                                break;
                            case 19:
                                radNo18.Checked = true;
                                break;
                            case 20:
                                radNo19.Checked = true;
                                break;
                        }
                    }
                }
            }
            dt.Clear();
            dt.Dispose();
        }

    }

}
