/*
 * Hashes a string's bytes, in the given encoding, with MD5 and returns the digest as 32 lowercase
 * hex characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace MoreGame
{
    public static class CryptUtils
    {
        public static string Md5(string input, Encoding encoding)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(encoding.GetBytes(input)))
                {
                    // x2 pads each byte to two digits, so 0x0A becomes "0a".
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
