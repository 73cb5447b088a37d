/*
 * Declares an empty public class, Areas, with no members or behaviour.
 */
namespace SollaDor.Common
{
    public class Areas
    {
    }
}
