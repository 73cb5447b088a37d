/*
 * Serves one user's data to the application API. The user ID fixed in the constructor is passed to
 * each per-user call on the data-access object. The field checks, the field list and the email
 * lookup do not take it.
 */
using System.Collections.Generic;
using SollaDor.Factory.ApiInterface;

namespace SollaDor.ApiInterface
{
    /// <summary>
    /// 应用接口中的用户
    /// </summary>
    public class ApiUser
    {
        /// <summary>
        /// Runs before the constructor body, so each instance gets its own data-access object from
        /// the factory.
        /// </summary>
        private IApiUser dal = DataAccess.CreateApiUser();
        private int UserID;

        public ApiUser(int UserID)
        {
            this.UserID = UserID;
        }

        public bool IsAppAdded(int AppID)
        {
            return dal.IsAppAdded(UserID, AppID);
        }

        public string GetProperty(string Field)
        {
            return dal.GetProperty(UserID, Field);
        }

        public Dictionary<string, string> GetAllProperty(string[] Fields)
        {
            return dal.GetAllProperty(UserID, Fields);
        }

        /// <summary>
        /// UserID is not passed, so the answer cannot depend on this instance's user.
        /// </summary>
        public bool HasField(string Field)
        {
            return dal.HasField(Field);
        }

        public string[] GetFields()
        {
            return dal.GetFields();
        }

        public int SetField(string Field, object value)
        {
            return dal.SetField(UserID, Field, value);
        }

        public bool CanWrite(string Field)
        {
            return dal.CanWrite(Field);
        }

        public string GetHeadImg()
        {
            return dal.GetHeadImg(UserID);
        }

        public bool ExistUserID()
        {
            return dal.ExistUserID(UserID);
        }

        /// <summary>
        /// The lookup is not given UserID, so it is not tied to this instance's user.
        /// </summary>
        public bool ExistEmail(string email)
        {
            return dal.ExistEmail(email);
        }
    }
}
