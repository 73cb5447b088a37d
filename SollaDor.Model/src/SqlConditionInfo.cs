/*
 * Describes one SQL parameter by name, value and TypeCode. The constructor sets only those three,
 * so Blur stays 0 until it is assigned.
 */
using System;

namespace SollaDor.Model
{
    public class SqlConditionInfo
    {
        public string ParamName { get; set; }
        public int Blur { get; set; }
        public TypeCode ParamType { get; set; }
        public object ParamValue { get; set; }

        public SqlConditionInfo(string paramName, object paramValue, TypeCode paramType)
        {
            ParamName = paramName;
            ParamValue = paramValue;
            ParamType = paramType;
        }
    }
}
