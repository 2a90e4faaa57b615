/*
 * Encrypts and decrypts byte arrays with AES-128 in CBC mode and PKCS7 padding. The key and IV
 * both come from one PBKDF2 (Rfc2898DeriveBytes) derivation of the fixed DefaultKey and Salt
 * strings, so the raw ciphertext for a given input is the same on every call. Type picks the
 * format: None passes bytes through, Simple uses the raw ciphertext, and Default wraps it as the
 * text "timestamp:base64:sha256hex". Decrypt recomputes that hash before decrypting and returns
 * false when the check fails.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class Aes
{
	public enum Type
	{
		None,
		Default,
		Simple,
	}

	private const string DefaultKey = "ENCRYPTION_KEY_PLACEHOLDER";
	private const string Salt = "ENCRYPTION_SALT_PLACEHOLDER";
	public static byte[] DefaultKeyBytes = null;
	public static byte[] SaltBytes;

	/// <summary>
	/// Builds the UTF-8 bytes of DefaultKey once and caches them in the public static field; later
	/// calls return that cached array.
	/// </summary>
	public static byte[] getDefaultKey()
	{
		if(DefaultKeyBytes != null) 
			return DefaultKeyBytes;

		DefaultKeyBytes = Encoding.UTF8.GetBytes(DefaultKey);
		
		return DefaultKeyBytes;
	}

	public static byte[] getSalt()
	{
		if(SaltBytes != null) 
			return SaltBytes;

		SaltBytes = Encoding.UTF8.GetBytes(Salt);
		
		return SaltBytes;
	}

	/// <summary>
	/// The key and IV are read in order from the same derivation: bytes 0–15 become the key and
	/// bytes 16–31 the IV. Swapping the two GetBytes calls would change both values.
	/// </summary>
	private static RijndaelManaged NewRijndaelManaged() 
	{
		var key = new Rfc2898DeriveBytes(DefaultKey, getSalt());
		
		var aesAlg = new RijndaelManaged();
		aesAlg.Mode = CipherMode.CBC;
		aesAlg.Padding = PaddingMode.PKCS7;
		aesAlg.KeySize = 128;
		aesAlg.BlockSize = 128;
		aesAlg.Key = key.GetBytes(aesAlg.KeySize / 8);
		aesAlg.IV = key.GetBytes(aesAlg.BlockSize / 8);
		
		return aesAlg;
	}

	public static byte[] Encrypt(byte[] textToEncrypt, Type type) 
	{
		if (type == Type.None) 
			return textToEncrypt;

		var aesAlg = NewRijndaelManaged();
		var encryptor = aesAlg.CreateEncryptor();
		// The result comes from this single TransformFinalBlock call. PKCS7 always adds padding,
		// so a 5-byte input gives 16 bytes and a 16-byte input gives 32.
		var encryptBytes = encryptor.TransformFinalBlock (textToEncrypt, 0, textToEncrypt.Length);
		
		using (var ms = new MemoryStream()) 
		{
			using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write)) 
			{
				cs.Write(textToEncrypt, 0, textToEncrypt.Length);
			}
		}

		// The hash covers base64 text + Salt + timestamp, and the output is written as 64
		// lowercase hex characters. The timestamp text must not contain ':', or Decrypt's Split
		// would misplace the fields.
		if (type == Type.Default) 
		{
			var sha256 = SHA256.Create ();
			var ticks = Timef.timestamp.ToString ();
			var str = Convert.ToBase64String (encryptBytes);
			var sha256Bytes = sha256.ComputeHash (Encoding.UTF8.GetBytes (str + Salt + ticks));
			encryptBytes = Encoding.UTF8.GetBytes (ticks + ":" + str + ":" + ByteToString (sha256Bytes));
		}

		return encryptBytes;
	}

	public static bool Decrypt(byte[] textToDecrypt, Type type, out byte[] decryptResult) 
	{
		if (type == Type.None) 
		{
			decryptResult = textToDecrypt;
			return true;
		}
		
		byte[] encryptBytes = null;
		switch (type) 
		{
		case Type.Simple:
			encryptBytes = textToDecrypt;
			break;
		case Type.Default:
			var str = Encoding.UTF8.GetString(textToDecrypt);
			var arr = str.Split(':');
			// Only the first three ':'-separated parts are read and any extras are ignored. With
			// fewer than three parts, or a hash mismatch, encryptBytes stays null.
			if (arr.Length > 2) 
			{
				string ticks = arr [0];
				var sha256 = SHA256.Create ();
				var sha256Bytes = sha256.ComputeHash (Encoding.UTF8.GetBytes (arr [1] + Salt + ticks));
				if (arr [2] == ByteToString(sha256Bytes)) 
				{
					encryptBytes = Convert.FromBase64String (arr [1]);
				}
			}
			break;
		}
		// This branch is reached for Default input that fails the format or hash check. The caller
		// gets its own input back together with false.
		if(encryptBytes == null)
		{
			decryptResult = textToDecrypt;
			return false;
		}
		var aesAlg = NewRijndaelManaged();
		// Wrong padding or a length that isn't a block multiple makes TransformFinalBlock throw
		// instead of returning false; FromBase64String above can also throw on bad base64.
		decryptResult = aesAlg.CreateDecryptor().TransformFinalBlock(encryptBytes, 0, encryptBytes.Length);
		
		return true;
	}

	/// <summary>
	/// Each byte becomes two lowercase hex digits, so {0x0A, 0xFF} gives "0aff" and an empty array
	/// gives "".
	/// </summary>
	public static string ByteToString(byte[] bytes)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < bytes.Length; ++i)
		{
			sb.Append(bytes[i].ToString("x2"));
		}
		return sb.ToString();
	}
}
