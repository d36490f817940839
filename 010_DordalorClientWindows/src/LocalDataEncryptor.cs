/*
 * Protects strings with Windows DPAPI for the current user, giving Base64 text, and turns that
 * text back into a SecureString. In both directions, a CryptographicException makes the method
 * return the input text unchanged.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Dordalor.Client.Windows
{
	public class LocalDataEncryptor
	{
		public static string EncryptString(string plaintext)
		{
			try
			{
				byte[] rgb = Encoding.Unicode.GetBytes(plaintext);
				// CurrentUser scope with no extra entropy means only the same Windows user can
				// unprotect the result.
				byte[] ciphertext = ProtectedData.Protect(rgb, null, DataProtectionScope.CurrentUser);
				return Convert.ToBase64String(ciphertext);
			}
			catch (CryptographicException) {}

			return plaintext;
		}

		public static SecureString DecryptString(string ciphertext)
		{
			try
			{
				byte[] encbytes = Convert.FromBase64String(ciphertext);
				byte[] bytes = ProtectedData.Unprotect(encbytes, null, DataProtectionScope.CurrentUser);
				return bytes.ConvertBytesToSecureString();
			}
			catch (CryptographicException) {}

			return ciphertext.ConvertStringToSecureString();
		}
	}
}
