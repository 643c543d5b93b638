using System;
using System.Text;
using System.Security.Cryptography;

/// @cond
/// <summary>
/// MD5 wrapper.
/// </summary>
[UnityEngine.NotConvertedAttribute]
[UnityEngine.NotRenamedAttribute]
public static class MD5Wrapper
{
	/// @endcond
	
	/// <summary>
	/// Produces a MD5 hash on the given string
	/// </summary>
	/// <returns>
	/// MD5 hashed string
	/// </returns>
	/// <param name='strToEncrypt'>
	/// String to hash.
	/// </param>
	[UnityEngine.NotRenamedAttribute]
	public static string Md5Sum(string strToEncrypt)
	{
		// Hashes the UTF-8 bytes of the text, so non-ASCII characters count as several bytes. A
		// null string makes GetBytes throw ArgumentNullException.
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hashed bytes to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two lowercase hex digits. PadLeft keeps the leading zero, e.g.
			// 0x0A gives "0a", not "a".
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		// 16 hash bytes times 2 digits already make 32 characters, so this padding adds nothing.
		return hashString.PadLeft(32, '0');
	}
}
