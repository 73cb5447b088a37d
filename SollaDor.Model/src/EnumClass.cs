/*
 * Maps each named EnumStudyGrade value to a Chinese label.
 */
namespace SollaDor.Model
{
    public static class EnumClass
    {
        public static string GetEduGradeName(EnumStudyGrade grade)
        {
            switch (grade)
            {
                case EnumStudyGrade.JuniorHigh:
                    return "初中";
                case EnumStudyGrade.SeniorHigh:
                    return "高中";
                case EnumStudyGrade.University:
                    return "大学";
                case EnumStudyGrade.Postgraduate:
                    return "研究生";
                case EnumStudyGrade.Doctor:
                    return "博士";
            }
            // Any value without a case, such as default(EnumStudyGrade), which is 0, returns an
            // empty string instead of throwing.
            return string.Empty;
        }
    }
}
