/*
 * Shows and saves the current user's interests and self-introduction. Page_Load sets a first-login
 * hint when the "f" query value is non-empty, then fills the text areas from the stored profile.
 * When the query has Type=Edit, Submit builds the profile from query-string values, saves it,
 * writes a plain text reply and ends the response. Loading runs before saving, and any exception
 * from the save step is swallowed, so a failed save still renders the form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.UI.Page;
namespace SollaDor.Web.home.space
{
    public partial class edit_like : UserPage
    {
        SollaDor.Home.Space sp=new SollaDor.Home.Space ();

        /// <summary>
        /// Hint HTML for the page; it stays empty unless "f" carries a value.
        /// </summary>
        public string GetTiShiDivStr = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["f"] != string.Empty && Request.QueryString["f"] != null)
            {
                GetTiShiDivStr = "<div class=\"tishicss\">您是第一次登陆本系统，请您完善基本资料。以方便未来的朋友认识您！特别是您的头像！</div>";
            }
            else
            {
                GetTiShiDivStr = string.Empty;
            }

            // Loading runs on every request, before any save.
            getLXInfo(UserID);

            // The empty catch hides save errors. The ThreadAbortException from Response.End is
            // re-raised by the runtime after the catch, so a successful save still ends the
            // response.
            try
            {
                string Type = Request.QueryString["Type"];
                if (Type == "Edit")
                {
                    Submit();
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads profile section 11 for the given user and copies the first row into the text
        /// areas. The "Presentation" column goes to the control named Presetation.
        /// </summary>
        public void getLXInfo(int UserId)
        {
            DataTable dt;
            dt = sp.getUserInfo(UserId, 11);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                   Favourite.Value = dt.Rows[0]["Favourite"].ToString();
                    FavMusics.Value = dt.Rows[0]["FavMusics"].ToString();
                    FavMovies.Value = dt.Rows[0]["FavMovies"].ToString();
                    FavCartoons.Value  = dt.Rows[0]["FavCartoons"].ToString();
                   FavGames.Value  = dt.Rows[0]["FavGames"].ToString();
                    FavSports.Value  = dt.Rows[0]["FavSports"].ToString();
                    FavBooks.Value  = dt.Rows[0]["FavBooks"].ToString();
                   FavAdages.Value = dt.Rows[0]["FavAdages"].ToString();
                    AppreciateMen.Value = dt.Rows[0]["AppreciateMen"].ToString();
                    Presetation.Value = dt.Rows[0]["Presentation"].ToString();
                }
                
            }
            dt.Clear();
            dt.Dispose();
        }

        /// <summary>
        /// Every value comes from the query string, not the posted form; a missing key becomes null
        /// in the model.
        /// </summary>
        public void Submit()
        {
            SollaDor.Model.UserBasicInfo basic = new SollaDor.Model.UserBasicInfo();
            basic.UserID = UserID;
            basic.Favourite = Request.QueryString["Favourite"];
            basic.FavMovies = Request.QueryString["FavMovies"];
            basic.FavMusics = Request.QueryString["FavMusics"];
            basic.FavCartoons = Request.QueryString["FavCartoons"];
            basic.FavGames = Request.QueryString["FavGames"];
            basic.FavSports = Request.QueryString["FavSports"];
            basic.FavBooks = Request.QueryString["FavBooks"];
            basic.FavAdages = Request.QueryString["FavAdages"];
            basic.AppreciateMen = Request.QueryString["AppreciateMen"];
            basic.Presetation = Request.QueryString["Presetation"];
            // Saves with section code 3. A positive count writes the success text and stops the
            // page; otherwise the normal page renders.
            if (sp.UpdateUserInfo(basic,UserID, 3) > 0)
            {
                Response.Write("修改成功!");
                Response.End();
            }

        }
    }
}
