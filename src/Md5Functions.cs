using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 digests of text.
/// </summary>
[Serializable]
public class Md5Functions
{
	// The MD5 of the UTF-8 bytes as 32 lower-case hex digits, e.g. "" gives d41d8cd98f00b204e9800998ecf8427e.
	public static string Md5Sum(string strToEncrypt)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt))).ToLowerInvariant();
	}
}
