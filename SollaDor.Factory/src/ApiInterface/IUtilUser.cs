/*
 * Declares linking users to apps by an ID pair and listing the AppInfo records for one user.
 */
using System.Collections.Generic;
using SollaDor.Model;
using SollaDor.Model.ApiInterface;

namespace SollaDor.Factory.ApiInterface
{
    public interface IUtilUser
    {
        int AddApp(int UserID, int AppID);
        int DeleteApp(int UserID, int AppID);
        List<AppInfo> GetUserApp(int UserID);
    }
}
