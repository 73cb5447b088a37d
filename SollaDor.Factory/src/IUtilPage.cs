/*
 * Declares paged queries that return one page as a DataTable and report the total record and page
 * counts through out parameters.
 */
using System.Data;
using SollaDor.Model;

namespace SollaDor.Factory
{
  public interface IUtilPage
    {
        /// <summary>
        /// The conditions argument is a params array, so callers may pass zero or more
        /// SqlConditionInfo values after the out arguments.
        /// </summary>
        DataTable GetPage(string pageCode, int pageIndex, int pageSize, out int recordCount, out int pageCount, params SqlConditionInfo[] conditions);
		DataTable GetUserPage(int pr, int city, int beginYear, int endyear, int sex, int tx, int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition);
		DataTable GetMinPage(int PageIndex, int PageSize, out int RecordCount, out int PageCount, params SqlConditionInfo[] SqlCondition);

    }
}
