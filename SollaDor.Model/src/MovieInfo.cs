/*
 * Plain holder for a movie entry: title, director, poster file, year, sort id, creator, counters
 * and score. Some names differ only by case (comment and Comments, with hits) or by one letter
 * (Wanna and Wonna). Each of these is a separate property, so check which one a caller reads or
 * writes.
 */
using System;

namespace SollaDor.Model
{
    public class MovieInfo
    {
        public string Billing { get; set; }
        public int comment { get; set; }
        public int Comments { get; set; }
        public DateTime CreatTime { get; set; }
        public string Director { get; set; }
        public string Gut { get; set; }
        public int hits { get; set; }
        public int MovieID { get; set; }
        public int MoviePic { get; set; }
        public string PosterFile { get; set; }
        public int Score { get; set; }
        public int Seen { get; set; }
        public int SortID { get; set; }
        public string Title { get; set; }
        public int UserID { get; set; }
        public int Wanna { get; set; }
        public int Wonna { get; set; }
        public int YearOnShow { get; set; }
        public string zt_dy { get; set; }
        public string zt_dy1 { get; set; }
        public string zt_url { get; set; }
        public string zt_url1 { get; set; }
    }
}
