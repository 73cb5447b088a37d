/*
 * Key-checked API whose one action writes the user ID decrypted from param.
 */
namespace SollaDor.Web.appserver
{
    public class SSecretUser : ApiPage
    {
        /// <summary>
        /// 解密用户ID
        /// </summary>
        protected void DecryptUserID()
        {
            Response.Write(SollaDor.ApiInterface.SecretUser.DecryptUserID(param));
        }
    }
}
