/*
 * Id and name pair. Friend.GetList uses these as dictionary keys for its per-province friend
 * counts.
 */
namespace SollaDor.Model
{
    public class NetworkInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
