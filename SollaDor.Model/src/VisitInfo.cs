/*
 * One visitor record: visitor id, name, portrait path and visit time.
 */
using System;

namespace SollaDor.Model
{
    public class VisitInfo
    {
        public string Portrait { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public DateTime VisitTime { get; set; }
    }
}
