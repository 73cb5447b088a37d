/*
 * Holds a member's profile details: address, birthday, contact handles, favourites, home province
 * and city, marriage, sex, vocation and presentation text. Most contact fields have a matching int
 * field named with a Privacy suffix, such as QQ with QQPrivacy and Tel with TelPrivacy. These are
 * plain ints, not the EnumPrivacy type that DbBase.CheckPrivacy takes, so using them there needs a
 * cast. An unset Birthday stays at DateTime.MinValue.
 */
using System;

namespace SollaDor.Model
{
    public class UserBasicInfo
    {
        public string Addr { get; set; }
        public int AddrPrivacy { get; set; }
        public string AppreciateMen { get; set; }
        public DateTime Birthday { get; set; }
        public int BirthidayDisplay { get; set; }
        public int Constellation { get; set; }
        public int EmailPrivacy { get; set; }
        public string FavAdages { get; set; }
        public string FavBooks { get; set; }
        public string FavCartoons { get; set; }
        public string FavGames { get; set; }
        public string FavMovies { get; set; }
        public string FavMusics { get; set; }
        public string Favourite { get; set; }
        public string FavSports { get; set; }
        public string GTalk { get; set; }
        public int GTalkPrivacy { get; set; }
        public int HomeCity { get; set; }
        public int HomeProv { get; set; }
        public int Marriage { get; set; }
        public string Mobile { get; set; }
        public int MobilePrivacy { get; set; }
        public string MSN { get; set; }
        public int MSNPrivacy { get; set; }
        public string Presetation { get; set; }
        public string QQ { get; set; }
        public int QQPrivacy { get; set; }
        public int Sex { get; set; }
        public string Skype { get; set; }
        public int SkypePrivacy { get; set; }
        public string Tel { get; set; }
        public int TelPrivacy { get; set; }
        public int UserID { get; set; }
        public int Vocation { get; set; }
        public string WebSite { get; set; }
        public int WebSitePrivacy { get; set; }
    }
}
