/*
 * Builds the ApiInterface data-access objects by reflection. Every factory method loads the
 * assembly named by path, creates the class path + ".ApiInterface." + a fixed type name, and casts
 * it to the matching interface. Nothing is cached, so each call returns a new instance.
 */
using System.Reflection;
using SollaDor.Config;

namespace SollaDor.Factory.ApiInterface
{
    public sealed class DataAccess
    {
        /// <summary>
        /// Read once, when the type is first used, so a later change to UiConfig.WebDAL is not
        /// picked up. The same value serves as both the assembly name and the namespace prefix.
        /// </summary>
        private static readonly string path = UiConfig.WebDAL ?? "";

        public DataAccess()
        { 

        }

        #region 创建数据层
        /// <summary>
        /// 创建ApiInterface.Developer接口
        /// </summary>
        public static IDeveloper CreateDeveloper()
        {
            // With WebDAL set to "X.Dal", this resolves "X.Dal.ApiInterface.Developer". If that
            // type is absent, CreateInstance returns null and the cast passes null on. A type that
            // does not implement IDeveloper throws InvalidCastException.
            string ClassName = path + ".ApiInterface.Developer";
            return (IDeveloper)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// 创建ApiInterface.App接口
        /// </summary>
        public static IApp CreateApp()
        {
            string ClassName = path + ".ApiInterface.App";
            return (IApp)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// 创建ApiInterface.UtilUser接口
        /// </summary>
        public static IUtilUser CreateUtilUser()
        {
            string ClassName = path + ".ApiInterface.UtilUser";
            return (IUtilUser)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// 创建ApiInterface.ApiUser接口
        /// </summary>
        public static IApiUser CreateApiUser()
        {
            string ClassName = path + ".ApiInterface.ApiUser";
            return (IApiUser)Assembly.Load(path).CreateInstance(ClassName);
        }

        /// <summary>
        /// This IFriend is the one in SollaDor.Factory.ApiInterface, not SollaDor.Factory.IFriend. It
        /// maps to the class ApiInterface.Friend.
        /// </summary>
        public static IFriend CreateFriend()
        {
            string ClassName = path + ".ApiInterface.Friend";
            return (IFriend)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static INotification CreateNotification()
        {
            string ClassName = path + ".ApiInterface.Notification";
            return (INotification)Assembly.Load(path).CreateInstance(ClassName);
        }

        public static IActivity CreateActivity()
        {
            string ClassName = path + ".ApiInterface.Activity";
            return (IActivity)Assembly.Load(path).CreateInstance(ClassName);
        }
        #endregion
    }
}
