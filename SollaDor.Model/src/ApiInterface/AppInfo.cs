/*
 * Carries one registered app's record: names, three icon strings, contact fields and the owner's
 * UserID, with its flags kept as ints.
 */
using System;

namespace SollaDor.Model.ApiInterface
{
    public class AppInfo
    {
        public int AppID { get; set; }
        public string AppName { get; set; }
        public string BigIcon { get; set; }
        public DateTime CreationTime { get; set; }
        public string Description { get; set; }
        public string Email { get; set; }
        public int Hot { get; set; }
        public string Icon { get; set; }
        public int IsLock { get; set; }
        public int IsSys { get; set; }
        public string MidIcon { get; set; }
        public string Mobile { get; set; }
        public string Tel { get; set; }
        public int ToAdmin { get; set; }
        /// <summary>
        /// Type is a number and TypeStr a separate string; setting one does not update the other.
        /// </summary>
        public int Type { get; set; }
        public string TypeStr { get; set; }
        public string Url { get; set; }
        public int UserID { get; set; }
    }
}
