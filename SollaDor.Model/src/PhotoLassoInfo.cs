/*
 * Marks a friend on a photo by four values, PosX, PosY, PosW and PosH, together with photo, friend
 * and owner ids.
 */
namespace SollaDor.Model
{
    public class PhotoLassoInfo
    {
        public int FriendID { get; set; }
        public int ID { get; set; }
        public int PhotoID { get; set; }
        public int PosH { get; set; }
        public int PosW { get; set; }
        public int PosX { get; set; }
        public int PosY { get; set; }
        public int UserID { get; set; }
    }
}
