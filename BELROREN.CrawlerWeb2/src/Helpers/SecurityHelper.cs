using System;
using System.Security.Cryptography;
using System.Text;

namespace BELROREN.CrawlerWeb2.Helpers
{
    /// <summary>
    /// Handles all security related functions and features.
    /// </summary>
    public class SecurityHelper
    {
		/// <summary>
		/// Create a unique string with the specified size.
		/// </summary>
		/// <param name="size">Unique id size</param>
		/// <returns>Unique id</returns>
		public static string CreateUniqueId(int size)
		{
			//	Create the instance for the secure random number
			var rngCsp = new RNGCryptoServiceProvider();

			// Create a new empty array with length of specified size
			byte[] buffer = new byte[size];

			// Finally generates the random number, and places it in the fill array (buffer)
			rngCsp.GetBytes(buffer);

			// Base64 of size bytes gives 4 * ceil(size / 3) characters. For example, 16 bytes give
			// 24 characters, which may include '+', '/' and '='.
			return Convert.ToBase64String(buffer);
		}
    }
}
