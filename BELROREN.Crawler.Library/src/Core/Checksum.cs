/*
 * Computes MD5 hashes of a string, a byte array or a stream and returns them as lowercase hex
 * text.
 */
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace BELROREN.Crawler.Library.Core
{
    public static class Checksum
    {
        public static string StringMD5(string value)
        {
            // The string is encoded as UTF-8 first, so the result equals hashing its UTF-8 bytes.
            return StringMD5(Encoding.UTF8.GetBytes(value));
        }

        public static string StringMD5(byte[] bytes)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ByteToString(md5.ComputeHash(bytes));
            }
        }

        /// <summary>
        /// The hash covers the stream from its current position to its end.
        /// </summary>
        public static string StringMD5(Stream stream)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ByteToString(md5.ComputeHash(stream));
            }
        }

        /// <summary>
        /// Each byte becomes two lowercase hex digits, so an MD5 hash gives 32 characters; for
        /// example, byte 10 becomes 0a.
        /// </summary>
        private static string ByteToString(byte[] data)
        {
            StringBuilder strBuilder = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                strBuilder.Append(data[i].ToString("x2"));
            }

            return strBuilder.ToString();
        }
    }
}
