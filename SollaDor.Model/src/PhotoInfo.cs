/*
 * Holder for one uploaded photo: album, file path, size and pixel dimensions, description, cover
 * flag, lock state, counters, uploader, and post time and IP. Friend.GetList shows the NT_Photo
 * FilePath, joined on a user's Portrait id, as that friend's portrait.
 */
using System;

namespace SollaDor.Model
{
    public class PhotoInfo
    {
        public int AlbumID { get; set; }
        public int Comments { get; set; }
        public string Description { get; set; }
        public string FilePath { get; set; }
        public int FileSize { get; set; }
        public int Height { get; set; }
        public bool IsCover { get; set; }
        public EnumIsLock IsLock { get; set; }
        public int PhotoID { get; set; }
        public int PhotoType { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public int State { get; set; }
        public int UploadUser { get; set; }
        public int Views { get; set; }
        public int Width { get; set; }
    }
}
