/*
 * Holds one ask record as settable properties. Its state flags (isBest, isClose, IsJinji, IsLock)
 * are ints rather than bools, so any value the store holds can be carried.
 */
using System;

namespace SollaDor.Model
{
    public class AskInfo
    {
        public int ClassID { get; set; }
        public int Click { get; set; }
        public string Content { get; set; }
        public DateTime CreatTime { get; set; }
        public int ID { get; set; }
        public int isBest { get; set; }
        public int isClose { get; set; }
        public int IsJinji { get; set; }
        public int IsLock { get; set; }
        public int jiFen { get; set; }
        /// <summary>
        /// ParentID is a plain int; the record keeps no reference to another AskInfo.
        /// </summary>
        public int ParentID { get; set; }
        public string Pic { get; set; }
        public int qCount { get; set; }
        public string Tag { get; set; }
        public string Title { get; set; }
        public int UserID { get; set; }
    }
}
