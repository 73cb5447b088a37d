/*
 * Pairs a movie sort's numeric ID with its SortName.
 */
namespace SollaDor.Model
{
    public class Dict_MovieSortInfo
    {
        public int ID { get; set; }
        public string SortName { get; set; }
    }
}
