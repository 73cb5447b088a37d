/*
 * Reads and writes single user attributes in SQL Server and checks whether users, emails and app
 * links exist. A field name is matched by reflection against two model classes to choose the table
 * (NT_User or NT_UserInfo) and the .NET type. SetField maps that type to a SqlDbType for its value
 * parameter. GetAllProperty calls GetProperty once per field. The AllFields and WriteFields config
 * entries, both comma-separated, list which fields exist and which may be written. Values and user
 * IDs reach the queries through DbHelper as SQL parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using SollaDor.Profile;

namespace SollaDor.SQLServer.ApiInterface
{
    public class ApiUser : DbBase, SollaDor.Factory.ApiInterface.IApiUser
    {
        /// <summary>
        /// Get Property
        /// </summary>
        /// <param name="UserID">UserID</param>
        /// <param name="Field">property name</param>
        /// <returns>property value</returns>
        public string GetProperty(int UserID, string Field)
        {
            SqlParameter parm = new SqlParameter("@UserID", UserID);
            Type type;
            // The out type is not used here. An empty table name means the field matched neither
            // model class, so "" is returned without running a query.
            string tableName = GetTableName(Field, out type);
            if (tableName.Length == 0)
            {
                return "";
            }
            // Field goes into the SQL text as the caller spelled it, and only UserID is a
            // parameter. GetTableName ignores case, so "username" still resolves to NT_User.
            string sql = "select " + Field + " from " + tableName + " where UserID=@UserID";
            object obj = DbHelper.ExecuteScalar(CommandType.Text, sql, parm);
            // A missing user row gives null and a NULL column gives DBNull. Both become "", the
            // same as an unknown field, so callers cannot tell these cases apart.
            if (obj == DBNull.Value || obj == null)
            {
                return "";
            }
            else
            {
                return Convert.ToString(obj);
            }
        }
        /// <summary>
        /// <remarks>  
        /// Get User property By UserID
        /// </remarks>
        /// </summary>
        /// <param name="UserID">UserID</param>
        /// <param name="Fields">要获取的User属性数组, var arr = new string[]{"UserName", "NickName", "Email"} </param>
        /// <returns>目标属性值</returns>
        public System.Collections.Generic.Dictionary<string, string> GetAllProperty(int UserID, string[] Fields)
        {
            System.Collections.Generic.Dictionary<string, string> UserDict = new System.Collections.Generic.Dictionary<string, string>();
            // Each field costs one query. Dictionary.Add throws on a repeated name, but the
            // default comparer is case-sensitive, so "Email" and "email" are both added.
            foreach (var f in Fields)
            {
                string value = GetProperty(UserID, f);
                UserDict.Add(f, value);
            }
            return (UserDict);
        }
        /// <summary>
        /// 本地具备的字段
        /// </summary>
        /// <param name="Field"></param>
        /// <returns></returns>
        public bool HasField(string Field)
        {
            string[] fields = GetFields();
            foreach (string f in fields)
            {
                // The comparison ignores case, unlike CanWrite. Entries are not trimmed, so a
                // config value "UserName, Email" yields " Email", which never matches "Email".
                if (f.ToLower() == Field.ToLower()) return true;
            }
            return false;
        }
        /// <summary>
        /// Get all fields
        /// </summary>
        /// <returns></returns>
        public string[] GetFields()
        {
            string str = SollaDor.Config.UserApiConfig.SysConfig["AllFields"];
            // Split keeps empty entries, so "a,,b" gives three fields, one of them empty.
            return str.Split(',');
        }
        public int SetField(int UserID, string Field, object value)
        {
            // Write permission is checked before the table is resolved. A field not listed returns
            // 0, the same as an update that touched no rows.
            if (!CanWrite(Field))
            {
                return 0;
            }
            Type type;
            string tableName = GetTableName(Field, out type);
            // @Value gets the SqlDbType derived from the model property. For example, an int
            // property gives SqlDbType.Int and a string gives NVarChar.
            SqlParameter[] parms = {
                new SqlParameter("@UserID", UserID),
                new SqlParameter("@Value", ConvertType(type))
            };
            // The value is assigned after construction so the explicit SqlDbType from ConvertType
            // is kept. The method returns the affected row count, which is 0 when no row has that
            // UserID.
            parms[1].Value = value;
            string sql = "update " + tableName + " set " + Field + "=@Value where UserID=@UserID ";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, parms);
        }
        public bool CanWrite(string Field)
        {
            string str = SollaDor.Config.UserApiConfig.SysConfig["WriteFields"];
            string[] fields = str.Split(',');
            foreach (string f in fields)
            {
                // This is an exact, case-sensitive match. "email" is refused when the config lists
                // "Email", even though GetTableName would accept it.
                if (f == Field) return true;
            }
            return false;
        }
        public bool IsAppAdded(int UserID, int AppID)
        {
            SqlParameter[] parm = {
                                     new SqlParameter("@UserID",UserID),
                                     new SqlParameter("@AppID",AppID)
                                 };
            string sql = "Select Count(*) from App_UserApp where UserID=@UserID and AppID=@AppID";
            // Count(*) always returns a number, so the conversion cannot see null.
            int i = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, parm));
            if (i > 0) return true;
            return false;
        }
        /// <summary>
        /// Get User headimage
        /// </summary>
        /// <param name="UserID">UserID</param>
        /// <returns>Image path</returns>
        public string GetHeadImg(int UserID)
        {            
            SqlParameter userParm = new SqlParameter("@UserID", UserID);
            string sql = "select Portrait from NT_User where UserID=@UserID";
            // The "as int?" cast turns null (no user row), DBNull (empty Portrait) or any non-int
            // value into null. Convert.ToInt32 then gives PhotoID 0.
            var PhotoID = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, userParm) as int?);
            // Only the photo chosen as the portrait and uploaded by the user is considered.
            sql = "select FilePath from Nt_Photo where PhotoID=@PhotoID and UploadUser=@UserID";
            SqlParameter[] photoParms = {
                new SqlParameter("@PhotoID", PhotoID),
                new SqlParameter("@UserID", UserID)
            };
            // Convert.ToString turns both null and DBNull into "". So a missing photo, or a photo
            // uploaded by someone else, yields an empty path.
            var FilePath = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, sql, photoParms));
            return FilePath;
        }

        /// <summary>
        /// Is user exits
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public bool ExistUserID(int UserID)
        {
            SqlParameter userParm = new SqlParameter("@UserID", UserID);
            string sql = "select Count(*) from Nt_User where UserID=@UserID";
            // Same Count(*) pattern as IsAppAdded. Any positive count means the ID exists.
            var count = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, userParm));
            if (count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Is email exits
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public bool ExistEmail(string email)
        {
            SqlParameter emailParm = new SqlParameter("@Email", email);
            string sql = "select Count(*) from Nt_User where Email=@Email";
            var count = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, sql, emailParm));
            if (count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up a public instance property by name, ignoring case, first on UserInfo and then
        /// on UserBasicInfo. A name present on both maps to NT_User. For an unknown name, the out
        /// type is string and the table name is empty.
        /// </summary>
        private static string GetTableName(string fieldName, out Type type)
        {
            SollaDor.Model.UserInfo user = new SollaDor.Model.UserInfo();
            PropertyInfo field = user.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
            if (field != null)
            {
                type = field.PropertyType;
                return "NT_User";
            }
            else
            {
                SollaDor.Model.UserBasicInfo basicInfo = new SollaDor.Model.UserBasicInfo();
                field = basicInfo.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                if (field != null)
                {
                    type = field.PropertyType;
                    return "NT_UserInfo";
                }
                else
                {
                    type = typeof(string);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// convert Type
        /// </summary>
        /// <param name="t">type</param>
        /// <returns></returns>
        private static SqlDbType ConvertType(Type t)
        {
            // Type.GetTypeCode returns Object for nullable types such as int?, so those fall to
            // Variant. An enum reports the type code of its underlying type, so an int-backed enum
            // maps to Int. Unsigned types map to the signed SQL type of the same width.
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean:
                    return SqlDbType.Bit;
                case TypeCode.Byte:
                    return SqlDbType.TinyInt;
                case TypeCode.DateTime:
                    return SqlDbType.DateTime;
                case TypeCode.Decimal:
                    return SqlDbType.Decimal;
                case TypeCode.Double:
                    return SqlDbType.Float;
                case TypeCode.Int16:
                    return SqlDbType.SmallInt;
                case TypeCode.Int32:
                    return SqlDbType.Int;
                case TypeCode.Int64:
                    return SqlDbType.BigInt;
                case TypeCode.SByte:
                    return SqlDbType.TinyInt;
                case TypeCode.Single:
                    return SqlDbType.Real;
                case TypeCode.String:
                    return SqlDbType.NVarChar;
                case TypeCode.UInt16:
                    return SqlDbType.SmallInt;
                case TypeCode.UInt32:
                    return SqlDbType.Int;
                case TypeCode.UInt64:
                    return SqlDbType.BigInt;
                default:
                    return SqlDbType.Variant;
            }
        }
    }
}
