/*
 * Encrypts and decrypts strings with DES, using a key stretched from a password by
 * Rfc2898DeriveBytes (PBKDF2). Encrypt draws a random 8-byte IV and uses it both as the cipher IV
 * and as the derivation salt. It returns Base64 of the IV followed by the ciphertext. TryDecrypt
 * reads the first 8 bytes back as IV and salt, so both methods must keep the same layout and
 * iteration count.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class DESEncryption : IEncryption
{
	/// <summary>
	/// The derived key depends on this count, so changing it leaves every value stored before the
	/// change undecryptable.
	/// </summary>
	private const int Iterations = 1000;

	/// <summary>
	/// Encrypts the specified plain text.
	/// </summary>
	/// <param name="plainText">The plain text.</param>
	/// <param name="password">The password.</param>
	public string Encrypt(string plainText, string password)
	{
		if (plainText == null)
		{
			throw new ArgumentNullException("plainText");
		}

		if (string.IsNullOrEmpty(password))
		{
			throw new ArgumentNullException("password");
		}

		var provider = new DESCryptoServiceProvider();
		provider.GenerateIV();

		var derivedBytes = new Rfc2898DeriveBytes(password, provider.IV, Iterations);
		// DES KeySize is 64 bits, so 8 key bytes are derived. Because the fresh IV is the salt,
		// the same password yields a different key on each call.
		var keyBytes = derivedBytes.GetBytes(provider.KeySize / 8);
		using (var output = new MemoryStream())
		using (var encryptStream = new CryptoStream(output, provider.CreateEncryptor(keyBytes, provider.IV), CryptoStreamMode.Write))
		{
			// The IV is written to the underlying stream before any encrypted byte, so it becomes
			// the plaintext prefix that TryDecrypt reads back.
			output.Write(provider.IV, 0, provider.IV.Length);
			var inBytes = Encoding.UTF8.GetBytes(plainText);
			encryptStream.Write(inBytes, 0, inBytes.Length);
			// FlushFinalBlock writes the last padded block, and ToArray would miss it without this
			// call. Example: 5 bytes of UTF-8 text give 8 IV bytes plus one 8-byte block, which is
			// 24 Base64 characters.
			encryptStream.FlushFinalBlock();
			return Convert.ToBase64String(output.ToArray());
		}
	}

	/// <summary>
	/// Tries the decrypt.
	/// </summary>
	/// <param name="cipherText">The cipher text.</param>
	/// <param name="password">The password.</param>
	/// <param name="plainText">The plain text.</param>
	public bool TryDecrypt(string cipherText, string password, out string plainText)
	{
		// Empty input is reported as failure, not thrown as in Encrypt.
		if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password))
		{
			plainText = string.Empty;
			return false;
		}

		try
		{
			byte[] inArray = Convert.FromBase64String(cipherText);
			using (var inputStream = new MemoryStream(inArray))
			{
				var provider = new DESCryptoServiceProvider();
				var IV = new byte[8];

				inputStream.Read(IV, 0, IV.Length);

				var derivedBytes = new Rfc2898DeriveBytes(password, IV, Iterations);
				byte[] keyBytes = derivedBytes.GetBytes(provider.KeySize / 8);

				using (var decryptStream = new CryptoStream(inputStream, provider.CreateDecryptor(keyBytes, IV), CryptoStreamMode.Read))
				using (var reader = new StreamReader(decryptStream))
				{
					plainText = reader.ReadToEnd();
					return true;
				}
			}
		}
		catch (Exception exception)
		{
			// Bad Base64, a wrong password or damaged data all end here and give false with an
			// empty string.
			Console.WriteLine(exception);
		}

		plainText = string.Empty;
		return false;
	}
}
