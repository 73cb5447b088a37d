/*
 * Holds one area entry. The only constructor sets ID, ParentID and Name, and IsLock stays false
 * until it is set.
 */
namespace SollaDor.Model
{
    public class DictAreaInfo
    {
        public int ID { get; set; }
        public bool IsLock { get; set; }
        public string Name { get; set; }
        public int ParentID { get; set; }

        public DictAreaInfo(int id, int parentId, string name)
        {
            ID = id;
            ParentID = parentId;
            Name = name;
        }
    }
}
