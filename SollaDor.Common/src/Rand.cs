/*
 * Builds a random string of letters and digits: Str fills one byte per character from a
 * cryptographic generator, then maps each byte into the 62-character Chars table by remainder.
 */
using System.Security.Cryptography;

namespace SollaDor.Common
{
    public static class Rand
    {
        private const string Chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        /// <summary>
        /// Random string of letters and digits.
        /// </summary>
        public static string Str(int length)
        {
            byte[] bytes = new byte[length];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            char[] str = new char[length];
            for (int i = 0; i < length; i++)
            {
                // Each byte (0 to 255) picks Chars[byte % 62]; for example 200 % 62 = 14, which
                // gives 'o'.
                str[i] = Chars[bytes[i] % Chars.Length];
            }
            return new string(str);
        }
    }
}
