/*
 * Reads and writes user data through the server's ApiUser endpoint. The logged-in user's id comes
 * from the AppUserID session value that Application.Start stores, and overloads without an id use
 * it. Most calls send one AppRequest and read its text reply as a string, a number or a
 * 0-versus-other flag. GetUserInfo instead sends one request per UserInfo property.
 */
using System;

namespace SollaDor.AppClient
{
    public class User
    {
        public static int UserID
        {
            get { return GetLoggedUserID(); }
        }

        public static int GetLoggedUserID()
        {
            int id = 0;
            // Convert.ToString turns a missing session value into an empty string, so with no
            // login the id is 0.
            int.TryParse(Convert.ToString(System.Web.HttpContext.Current.Session["AppUserID"]), out id);
            return id;
        }

        public static UserInfo GetUserInfo()
        {
            return GetUserInfo(UserID);
        }

        /// <summary>
        /// Sends one GetProperty request for each public UserInfo property, 15 in all, using the
        /// property name as the field. A reply equal to an error code throws through AppRequest.
        /// </summary>
        public static UserInfo GetUserInfo(int UserID)
        {
            UserInfo info = new UserInfo();
            System.Reflection.PropertyInfo[] pro = info.GetType().GetProperties();
            foreach (System.Reflection.PropertyInfo pf in pro)
            {
                // A UserID of 0 makes Send omit the userid field, as for requests without a user.
                AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "GetProperty", pf.Name);
                object val;
                // The reply "true" or "false" becomes 1 or 0 for int properties such as State.
                if (req.Result.ToLower() == "true")
                {
                    val = 1;
                }
                else
                {
                    if (req.Result.ToLower() == "false")
                    {
                        val = 0;
                    }
                    else
                    {
                        // Other replies are converted to the property's type, so "12" for
                        // LoginTimes becomes the int 12. Unconvertible text, such as an empty
                        // reply for an int, throws.
                        val = Convert.ChangeType(req.Result, pf.PropertyType);
                    }
                }
                pf.SetValue(info, val, null);
            }
            return info;
        }

        public static string GetUserName(int UserID)
        {
            object name = GetField(UserID, "UserName");
            return name.ToString();
        }

        public static string GetUserName()
        {
            return GetUserName(UserID);
        }

        public static string GetUserEmail(int UserID)
        {
            object email = GetField(UserID, "Email");
            return email.ToString();
        }

        public static string GetUserEmail()
        {
            return GetUserEmail(UserID);
        }

        public static object GetField(int UserID, string FieldName)
        {
            // Returns the raw reply string boxed as object, with no conversion.
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "GetProperty", FieldName);
            return req.Result;
        }

        public static object[] GetFields(int UserID, string[] Fields)
        {
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "GetAllProperty", string.Join(",", Fields));
            // Values are split on commas in reply order and each stays a string. Split always
            // yields at least one piece, so the array ends with one entry per piece, and an empty
            // reply gives one empty string.
            string[] str = req.Result.Split(',');
            int i = 0;
            object[] values = new object[1];
            foreach (string val in str)
            {
                i++;
                Array.Resize<object>(ref values, i);
                values[i - 1] = val;
            }
            return values;
        }

        public static object GetField(string FieldName)
        {
            return GetField(UserID, FieldName);
        }

        public static object[] GetFields(string[] Fields)
        {
            return GetFields(UserID, Fields);
        }

        public static bool HasField(string FieldName)
        {
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "HasField", FieldName);
            // Only a reply of exactly "0" means false. Any other text, even empty, counts as true,
            // and IsAppAdded, CanWrite and ExistEmail use the same rule.
            if (req.Result == "0")
            {
                return false;
            }
            return true;
        }

        public static string[] HasFields()
        {
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "GetFields", "");
            // Empty entries are kept, so an empty reply gives one empty string.
            return req.Result.Split(',');
        }

        public static bool IsAppAdded(int UserID)
        {
            // The param is a fixed "0", and the user travels in the userid field.
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "IsAppAdded", "0");
            if (req.Result == "0")
            {
                return false;
            }
            return true;
        }

        public static string GetHeadImg()
        {
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "GetHeadImg", "");
            return req.Result;
        }

        public static string GetHeadImg(int UserID)
        {
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "GetHeadImg", "");
            return req.Result;
        }

        public static bool CanWrite(string field)
        {
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "CanWrite", field);
            if (req.Result == "0")
            {
                return false;
            }
            return true;
        }

        public static int SetField(string field, string value)
        {
            // The param is "field,value", so ("Tel", "123") gives "Tel,123". The numeric reply is
            // returned, or 0 when it is not numeric.
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "SetField", field + "," + value);
            int result = 0;
            int.TryParse(req.Result, out result);
            return result;
        }

        public static int SetField(int UserID, string field, string value)
        {
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "SetField", field + "," + value);
            int result = 0;
            int.TryParse(req.Result, out result);
            return result;
        }

        public static bool ExistEmail(string email)
        {
            AppRequest req = new AppRequest(UserID.ToString(), "ApiUser", "ExistEmail", email);
            if (req.Result == "0")
            {
                return false;
            }
            return true;
        }
    }
}
