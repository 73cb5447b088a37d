/*
 * Holder for one movie poster upload: file name, movie and uploader ids, an int lock flag, and
 * post time and IP.
 */
using System;

namespace SollaDor.Model
{
    public class MoviePosterInfo
    {
        public string FileName { get; set; }
        public int ID { get; set; }
        public int IsLock { get; set; }
        public int MovieID { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public int UserID { get; set; }
    }
}
