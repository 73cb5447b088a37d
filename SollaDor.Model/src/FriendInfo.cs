/*
 * Holds one friend row as Friend.GetList fills it: FDegree takes the friend's integral, Portrait
 * the photo path, and LastMiniBlogTime stays at its default when there is no post.
 */
using System;

namespace SollaDor.Model
{
    public class FriendInfo
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string Portrait { get; set; }
        public string ProvinceName { get; set; }
        public string LastMiniBlog { get; set; }
        public DateTime LastMiniBlogTime { get; set; }
        public int FDegree { get; set; }
    }
}
