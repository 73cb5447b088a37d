namespace SollaDor.Model.ApiInterface
{
    // Same numbers as SollaDor.AppClient.EnumErr, which the client decodes.
    public enum enumErrorCode
    {
        AppKeyNotCorrect = 101,
        NoExistUserID = 102,
        ErrUserID = 103,
        ErrField = 104,
        ParamIsInvalid = 105,
        UndefinedMethod = 106
    }
}
