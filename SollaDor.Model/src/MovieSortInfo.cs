/*
 * Links a movie id to a sort id and records the creator, post time and IP.
 */
using System;

namespace SollaDor.Model
{
    public class MovieSortInfo
    {
        public int CreatorID { get; set; }
        public int MovieID { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public int SortID { get; set; }
    }
}
