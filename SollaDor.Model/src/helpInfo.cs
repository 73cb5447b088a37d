/*
 * Help entry holder: id, SN string, title and content.
 */
namespace SollaDor.Model
{
    public class helpInfo
    {
        public int ID { get; set; }
        public string SN { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
    }
}
