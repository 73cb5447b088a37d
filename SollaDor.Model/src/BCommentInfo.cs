/*
 * BCommentInfo adds nothing to BlogCommentInfo and can stand wherever a BlogCommentInfo is
 * expected.
 */
namespace SollaDor.Model
{
    public class BCommentInfo : BlogCommentInfo
    {
    }
}
