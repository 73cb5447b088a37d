/*
 * Holds a single academy name; the type has no ID property.
 */
namespace SollaDor.Model
{
    public class DictAcademyInfo
    {
        public string Name { get; set; }
    }
}
