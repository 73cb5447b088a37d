/*
 * Lists the error codes that AppRequest.Send recognizes when the server's whole reply equals one
 * of these numbers.
 */
namespace SollaDor.AppClient
{
    public enum EnumErr
    {
        ErrKey = 101,
        NoExistUserID = 102,
        ErrUserID = 103,
        ErrField = 104,
        ErrParams = 105,
        ErrRequestType = 106
    }
}
