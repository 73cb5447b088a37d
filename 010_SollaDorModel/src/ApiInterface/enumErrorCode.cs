namespace SollaDor.Model.ApiInterface
{
    // Same numbers as SollaDor.AppClient.EnumErr, which the client decodes.
    public enum enumErrorCode
    {
        AppKeyNotCorrect = 101,
        ParamIsInvalid = 105,
        UndefinedMethod = 106
    }
}
