/*
 * Holds one photo album's fields as settable properties, with the owner in UserID and the
 * visibility as an EnumPrivacy value.
 */
using System;

namespace SollaDor.Model
{
    public class AlbumInfo
    {
        public int AlbumID { get; set; }
        public DateTime CreateTime { get; set; }
        public string Description { get; set; }
        public int GroupID { get; set; }
        public int ImagesCount { get; set; }
        public EnumPrivacy Privacy { get; set; }
        public string Title { get; set; }
        public int UserID { get; set; }
    }
}
