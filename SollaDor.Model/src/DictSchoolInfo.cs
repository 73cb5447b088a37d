/*
 * Holds a single school name, with no ID or other fields.
 */
namespace SollaDor.Model
{
    public class DictSchoolInfo
    {
        public string SchoolName { get; set; }
    }
}
