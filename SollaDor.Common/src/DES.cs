using System;
using System.Security.Cryptography;
using System.Text;

namespace SollaDor.Common
{
    /// <summary>
    /// DES (CBC, PKCS7) of UTF-8 text with an 8-character key and IV; the cipher text is upper-case
    /// hex, so it can go into cookies and URLs unchanged.
    /// </summary>
    public static class DES
    {
        public static string Encrypt(string text, string key, string iv)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (ICryptoTransform transform = des.CreateEncryptor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(iv)))
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return BitConverter.ToString(transform.TransformFinalBlock(data, 0, data.Length)).Replace("-", "");
            }
        }

        /// <summary>
        /// Plain text of a token, or "" when it was not made with this key and IV.
        /// </summary>
        public static string Decrypt(string hex, string key, string iv)
        {
            try
            {
                byte[] data = new byte[hex.Length / 2];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                }
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                using (ICryptoTransform transform = des.CreateDecryptor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(iv)))
                {
                    return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
