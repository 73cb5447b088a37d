/*
 * Holds one app notice: the sender and receiver as user IDs, the text, and when and from which IP
 * it was posted.
 */
using System;

namespace SollaDor.Model.ApiInterface
{
    public class NoticeInfo
    {
        public int AppID { get; set; }
        public int ID { get; set; }
        public string Notice { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public int Receiver { get; set; }
        public int Sender { get; set; }
    }
}
