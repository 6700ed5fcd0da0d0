/*
 * Converts text to and from Base64, using UTF-8 for the bytes between the string and its Base64
 * form.
 */
using System.Text;

namespace ElmeNex.Core.Utils
{
	public static class EncodeHelper
	{
		public static string Base64Encode(string plainText)
		{
			byte[] byteText = Encoding.UTF8.GetBytes(plainText);
			return System.Convert.ToBase64String(byteText);
		}

		public static string Base64Decode(string base64EncodedData)
		{
			// Throws FormatException when the input is not valid Base64.
			byte[] byteText = System.Convert.FromBase64String(base64EncodedData);
			return Encoding.UTF8.GetString(byteText);
		}
	}
}
