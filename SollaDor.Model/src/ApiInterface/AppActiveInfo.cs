/*
 * Carries one app activity-feed entry between ApiInterface.Activity and its callers; every
 * property is a plain settable value.
 */
using System;

namespace SollaDor.Model.ApiInterface
{
    public class AppActiveInfo
    {
        public int ActiveID { get; set; }
        public int AppID { get; set; }
        public string Content { get; set; }
        public DateTime CreationTime { get; set; }
        public string Params { get; set; }
        public string ParseContent { get; set; }
        public int UserID { get; set; }
    }
}
