/*
 * Central factory for the main data layer. Each static method loads the assembly named by
 * UiConfig.WebDAL, creates the class path + "." + a fixed type name, and returns it through the
 * matching interface from this namespace. Unlike the ApiInterface factory, the class names have no
 * ".ApiInterface" segment, so both factories can draw on one assembly with separate namespaces.
 * The methods share only the read-only path field and can be called in any order.
 */
using System.Data.SqlClient;
using System.Reflection;
using SollaDor.Config;

namespace SollaDor.Factory
{
    public sealed class DataAccess
    {
        /// <summary>
        /// UiConfig.WebDAL must be set, because no fallback is applied here. The value is both the
        /// assembly name passed to Assembly.Load and the namespace prefix of every class name built
        /// below.
        /// </summary>
        private static readonly string path = UiConfig.WebDAL;

        #region 创建数据层

        /// <summary>
        /// Example: with WebDAL "X.Dal", Assembly.Load("X.Dal") runs and
        /// CreateInstance("X.Dal.PhotoComment") calls the public parameterless constructor. A
        /// missing type yields null instead of an exception, so callers see the failure only when
        /// they use the result.
        /// </summary>
        public static IPhotoComment CreatePhotoComment()
        {
            string ClassName = path + ".PhotoComment";
            return (IPhotoComment)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static INews CreateNews()
        {
            string ClassName = path + ".News";
            return (INews)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// IJUser and IHomeIndex declare NoticeInfo(int) and FriendRequest(int, int) with identical
        /// signatures. Each factory method still loads its own class, so changing one
        /// implementation does not change the other.
        /// </summary>
        public static IJUser CreateJUser()
        {
            string ClassName = path + ".JUser";
            return (IJUser)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IBill CreateBill()
        {
            string ClassName = path + ".Bill";
            return (IBill)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// GroupInvitel and GroupInvite (CreateGroupInvite below) are distinct classes whose
        /// interfaces declare the same Add and Reponse members. The factory call, not the
        /// signature, decides which implementation runs.
        /// </summary>
        public static IGroupInvitel CreateGroupInvitel()
        {
            string ClassName = path + ".GroupInvitel";
            return (IGroupInvitel)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IGroup CreateGroup()
        {
            string ClassName = path + ".Group";
            return (IGroup)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IMyInfo CreateMyInfo()
        {
            string ClassName = path + ".MyInfo";
            return (IMyInfo)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IGroupInvite CreateGroupInvite()
        {
            string ClassName = path + ".GroupInvite";
            return (IGroupInvite)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IDict CreateDict()
        {
            string ClassName = path + ".Dict";
            return (IDict)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IUserGroup CreateUserGroup()
        {
            string ClassName = path + ".UserGroup";
            return (IUserGroup)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IDisVote CreateDisVote()
        {
            string ClassName = path + ".DisVote";
            return (IDisVote)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IShare CreateShare()
        {
            string ClassName = path + ".Share";
            return (IShare)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IPhotoLasso CreatePhotoLasso()
        {
            string ClassName = path + ".PhotoLasso";
            return (IPhotoLasso)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IHelp CreateHelp()
        {
            string ClassName = path + ".Help";
            return (IHelp)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IBlog CreateBlog()
        {
            string ClassName = path + ".Blog";
            return (IBlog)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IVote CreateVote()
        {
            string ClassName = path + ".Vote";
            return (IVote)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IGBook CreateGBook()
        {
            string ClassName = path + ".GBook";
            return (IGBook)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IVoteComm CreateVoteComm()
        {
            string ClassName = path + ".VoteComm";
            return (IVoteComm)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IUtilPage CreateUtilPage()
        {
            string ClassName = path + ".UtilPage";
            return (IUtilPage)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IGift CreateGift()
        {
            string ClassName = path + ".Gift";
            return (IGift)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// Assembly.Load returns the already loaded assembly after the first time, but a new User
        /// object is built on every call. Per-instance state is therefore not shared between
        /// callers.
        /// </summary>
        public static IUser CreateUser()
        {
            string ClassName = path + ".User";
            return (IUser)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IShareComment CreateShareComment()
        {
            string ClassName = path + ".ShareComment";
            return (IShareComment)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// The class name looked up is lowercase "ram". CreateInstance(string) matches type names
        /// case-sensitively, so the implementing class must keep that exact casing.
        /// </summary>
        public static Iram Createram()
        {
            string ClassName = path + ".ram";
            return (Iram)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static INotepad CreateNotepad()
        {
            string ClassName = path + ".Notepad";
            return (INotepad)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IGroupMember CreateGroupMember()
        {
            string ClassName = path + ".GroupMember";
            return (IGroupMember)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IHomeIndex CreateHomeIndex()
        {
            string ClassName = path + ".HomeIndex";
            return (IHomeIndex)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IComment CreateComment()
        {
            string ClassName = path + ".Comment";
            return (IComment)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IMovie CreateMovie()
        {
            string ClassName = path + ".Movie";
            return (IMovie)Assembly.Load(path).CreateInstance(ClassName);
        }



        /// <summary>
        /// Admin login and account operations come through this instance. The class needs a public
        /// parameterless constructor for CreateInstance to succeed.
        /// </summary>
        public static IManager CreateManager()
        {
            string ClassName = path + ".Manager";
            return (IManager)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// This is not the same as ApiInterface.DataAccess.CreateFriend. It loads path + ".Friend"
        /// and returns SollaDor.Factory.IFriend, so the two Friend classes can coexist in one
        /// assembly under different namespaces.
        /// </summary>
        public static IFriend CreateFriend()
        {
            string ClassName = path + ".Friend";
            return (IFriend)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IAlbum CreateAlbum()
        {
            string ClassName = path + ".Album";
            return (IAlbum)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static ISpace CreateSpace()
        {
            string ClassName = path + ".Space";
            return (ISpace)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IAsk CreateAsk()
        {
            string ClassName = path + ".Ask";
            return (IAsk)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IMood CreateMood()
        {
            string ClassName = path + ".Mood";
            return (IMood)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IMail CreateMail()
        {
            string ClassName = path + ".Mail";
            return (IMail)Assembly.Load(path).CreateInstance(ClassName);
        }
 

        public static ISysNotepad CreateSysNotepad()
        {
            string ClassName = path + ".SysNotepad";
            return (ISysNotepad)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// ParseUserLog is loaded the same way as the data classes, even though its interface only
        /// turns a UserLogInfo into a string for the current user.
        /// </summary>
        public static IParseUserLog CreateParseUserLog()
        {
            string ClassName = path + ".ParseUserLog";
            return (IParseUserLog)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IVoteOption CreateVoteOption()
        {
            string ClassName = path + ".VoteOption";
            return (IVoteOption)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IPhoto CreatePhoto()
        {
            string ClassName = path + ".Photo";
            return (IPhoto)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IOnlineUser CreateOnlineUser()
        {
            string ClassName = path + ".OnlineUser";
            return (IOnlineUser)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IUserInfo CreateUserInfo()
        {
            string ClassName = path + ".UserInfo";
            return (IUserInfo)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// BUinfo is used as it stands as the class-name suffix. When renaming, keep the interface
        /// and class names in step, since only this string links them.
        /// </summary>
        public static IBUinfo CreateBUinfo()
        {
            string ClassName = path + ".BUinfo";
            return (IBUinfo)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// To add a factory, copy this pattern with the new class suffix. The string must match the
        /// implementing class's full name inside the WebDAL assembly, and nothing checks that at
        /// compile time.
        /// </summary>
        public static IToVote CreateToVote()
        {
            string ClassName = path + ".ToVote";
            return (IToVote)Assembly.Load(path).CreateInstance(ClassName);
        }

        #endregion
    }
}
