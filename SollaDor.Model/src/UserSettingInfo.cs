/*
 * Declares a class with no members; instances carry no data.
 */
namespace SollaDor.Model
{
    public class UserSettingInfo
    {
    }
}
