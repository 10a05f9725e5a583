/*
 * Stores strings in PlayerPrefs under the MD5 hex of the key, encrypting the value with
 * DESEncryption and the given password. Nothing here calls PlayerPrefs.Save;
 * PlayerPrefsEncypted.Save does that after SetString.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public static class SecurePlayerPrefs
{
	public static void SetString(string key, string value, string password)
	{
		var encryption = new DESEncryption();
	
		var prefKey = GenerateMD5(key);
		var prefValue = encryption.Encrypt(value, password);
		
		PlayerPrefs.SetString(prefKey, prefValue);
	}	
	
	public static string GetString(string key, string password)
	{
		var prefKey = GenerateMD5(key);
		
		if (PlayerPrefs.HasKey(prefKey))
		{
			var encryption = new DESEncryption();
			var storedValue = PlayerPrefs.GetString(prefKey);
			
			string plainText;
			// The result is not checked, so a failed decrypt returns TryDecrypt's empty string.
			encryption.TryDecrypt(storedValue, password, out plainText);
			
			return plainText;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// defaultValue is returned only when the key is absent; a present but undecryptable value
	/// gives an empty string.
	/// </summary>
	public static string GetString(string key, string defaultValue, string password)
	{
		if (HasKey(key))
		{
			return GetString(key, password);
		}
		
		return defaultValue;
	}	

	public static bool HasKey(string key)
	{
		var prefKey = GenerateMD5(key);
		
		var result = PlayerPrefs.HasKey(prefKey);

		return result;
	}	

	/// <summary>
	/// Gives 32 uppercase hex characters, two per hash byte, so the same key always maps to the
	/// same pref name.
	/// </summary>
	private static string GenerateMD5(string text)
	{
		var md5 = MD5.Create();
		var inputBytes = Encoding.UTF8.GetBytes(text);
		var hash = md5.ComputeHash(inputBytes);
		var sb = new StringBuilder();
		
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("X2"));
		}
		
		return sb.ToString();
	}		
}
