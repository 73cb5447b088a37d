/*
 * Plain holder for a news item: class id and name, title, content, picture, click and share
 * counters, creation time and IP, author id, and int islock and isSys flags.
 */
using System;

namespace SollaDor.Model
{
    public class NewsInfo
    {
        public int ClassID { get; set; }
        public string ClassName { get; set; }
        public int click { get; set; }
        public string Content { get; set; }
        public DateTime CreatTime { get; set; }
        public int ID { get; set; }
        public string IP { get; set; }
        public int islock { get; set; }
        public int isSys { get; set; }
        public string Pic { get; set; }
        public int shareNum { get; set; }
        public string Title { get; set; }
        public int UserID { get; set; }
    }
}
