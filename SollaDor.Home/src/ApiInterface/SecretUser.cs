/*
 * Turns a user ID into the string handed to apps and back again. It uses DES with the UserAppKey
 * and UserAppIV pair, which SecretConfig reads once.
 */
using SollaDor.Common;
using SollaDor.Config;

namespace SollaDor.ApiInterface
{
    /// <summary>
    /// 传给应用的加密用户ID
    /// </summary>
    public static class SecretUser
    {
        public static string EncryptUserID(string UserID)
        {
            return DES.Encrypt(UserID, SecretConfig.UserAppKey, SecretConfig.UserAppIV);
        }

        public static string DecryptUserID(string secret)
        {
            return DES.Decrypt(secret, SecretConfig.UserAppKey, SecretConfig.UserAppIV);
        }
    }
}
