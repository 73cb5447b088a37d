/*
 * Turns a SqlConditionInfo value into a SQL literal for building condition text. GetStr handles
 * Blur values 1, 2 and 3 as LIKE patterns; any other Blur falls through to GetStrByType, which
 * quotes dates and strings and leaves other types as plain ToString output.
 */
using System;
using System.Data.SqlClient;
using SollaDor.Config;

namespace SollaDor.SQLServer
{
    internal class Util
    {
        public static string GetStrByType(SollaDor.Model.SqlConditionInfo info)
        {
            switch (info.ParamType)
            {
                case TypeCode.DateTime:
                    return "'" + info.ParamValue + "'";
                case TypeCode.Char:
                case TypeCode.String:
                    return "'" + Common.Input.Filter((string)info.ParamValue) + "'";
            }
            return info.ParamValue.ToString();
        }
        public static string GetStr(SollaDor.Model.SqlConditionInfo info)
        {
            switch (info.Blur)
            {
                case 1:
                    // Blur 1 puts % in front, 2 puts it after and 3 on both sides, with quotes
                    // doubled. Example: Blur 3 with O'Hara gives '%O''Hara%'.
                    return "'%" + Convert.ToString(info.ParamValue).Replace("'", "''") + "'";
                case 2:
                    return "'" + Convert.ToString(info.ParamValue).Replace("'", "''") + "%'";
                case 3:
                    return "'%" + Convert.ToString(info.ParamValue).Replace("'", "''") + "%'";
            }
            return GetStrByType(info);
        }
    }
}
