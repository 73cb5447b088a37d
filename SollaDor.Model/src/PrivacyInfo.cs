/*
 * Holds a user's privacy settings: boolean Act flags and one EnumPrivacy level per profile area,
 * plus the last post time and IP. Friend.Response looks up a setting named ActAddFriend before it
 * writes a friendship feed entry. DbBase.CheckPrivacy turns a level into allow or deny for one
 * viewer.
 */
using System;

namespace SollaDor.Model
{
    public class PrivacyInfo
    {
        public bool ActAddFriend { get; set; }
        public bool ActDeliver { get; set; }
        public bool ActLeaveWord { get; set; }
        public bool ActLogComment { get; set; }
        public bool ActMovieComment { get; set; }
        public bool ActPhotoLasso { get; set; }
        public bool ActPicComment { get; set; }
        public bool ActSecede { get; set; }
        public bool ActShareComment { get; set; }
        public bool ActUpdateData { get; set; }
        public string LastPostIP { get; set; }
        public DateTime LastPostTime { get; set; }
        public EnumPrivacy PrivacyEducate { get; set; }
        public EnumPrivacy PrivacyFavourite { get; set; }
        public EnumPrivacy PrivacyFriends { get; set; }
        public EnumPrivacy PrivacyGroup { get; set; }
        public EnumPrivacy PrivacyLasso { get; set; }
        public EnumPrivacy PrivacyLeaveWord { get; set; }
        public EnumPrivacy PrivacyMiniBlog { get; set; }
        public EnumPrivacy PrivacyMovies { get; set; }
        public EnumPrivacy PrivacyShare { get; set; }
        public EnumPrivacy PrivacySpace { get; set; }
    }
}
