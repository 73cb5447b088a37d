/*
 * Id and name pair. The only constructor takes both, so the type cannot be created without
 * arguments.
 */
namespace SollaDor.Model
{
    public class UserCurtInfo
    {
        public int UserID { get; set; }
        public string UserName { get; set; }

        public UserCurtInfo(int userId, string userName)
        {
            UserID = userId;
            UserName = userName;
        }
    }
}
