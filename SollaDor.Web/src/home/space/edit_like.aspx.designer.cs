namespace SollaDor.Web.home.space
{
    public partial class edit_like
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtYear;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtDay;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea Favourite;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea FavMusics;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea FavMovies;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea FavCartoons;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea FavGames;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea FavSports;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea FavBooks;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea FavAdages;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea AppreciateMen;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea Presetation;
    }
}
