/*
 * Plain holder for one site message: sender and receiver ids, title, content, post time and IP,
 * and relative and topic ids. IsRead is an int while IsReply is a bool.
 */
using System;

namespace SollaDor.Model
{
    public class Mailinfo
    {
        public string Content { get; set; }
        public int ID { get; set; }
        public int IsRead { get; set; }
        public bool IsReply { get; set; }
        public int LtType { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public int Receiver { get; set; }
        public int RelativeID { get; set; }
        public int Sender { get; set; }
        public string Title { get; set; }
        public int TopicID { get; set; }
    }
}
