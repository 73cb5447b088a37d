/*
 * Declares per-user property access by field name: single and multi-field reads, writes taking an
 * untyped object value, field discovery and writability checks, plus user, app and email existence
 * tests.
 */
using System.Collections.Generic;

namespace SollaDor.Factory.ApiInterface
{
    public interface IApiUser
    {
        string GetProperty(int UserID, string Field);
        Dictionary<string, string> GetAllProperty(int UserID, string[] Fields);
        bool HasField(string Field);
        string[] GetFields();
        int SetField(int UserID, string Field, object value);
        bool CanWrite(string Field);
        bool IsAppAdded(int UserID, int AppID);
        string GetHeadImg(int UserID);
        bool ExistUserID(int UserID);
        bool ExistEmail(string email);
    }
}
