using SollaDor.Model;

namespace SollaDor.Factory
{
    /// <summary>
    /// Member account rows read and written as UserInfo.
    /// </summary>
    public interface IBUinfo
    {
        int insertInfo(UserInfo info);
        UserInfo getUserInfoByID(int userID);
        int EditInfo(UserInfo info);
    }
}
