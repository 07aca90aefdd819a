/*
 * Hashes a byte array with MD5 and returns the 16-byte digest as a 32-character lowercase
 * hexadecimal string.
 */
using System.Security.Cryptography;

namespace uk.co.dalledor.android.countermark
{
	class md5_hash
	{
		public static string computeMd5Hash (byte[] input_data)
		{
			MD5 md5Hash = MD5.Create ();

			byte[] data = md5Hash.ComputeHash (input_data);
			
			string stringData = "";
			foreach (byte bite in data) {
				stringData += bite.ToString ("x2");
			}

			return stringData;
		}
	}
}
