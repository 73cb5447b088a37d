/*
 * Holder for one schooling entry: school, academy and degree ids, matriculation year, owner id and
 * IP.
 */
namespace SollaDor.Model
{
    public class UserEducationInfo
    {
        public int AcademyID { get; set; }
        public int DegreeID { get; set; }
        public int MatriculationYear { get; set; }
        public string PostIP { get; set; }
        public int SchoolID { get; set; }
        public int UserID { get; set; }
    }
}
