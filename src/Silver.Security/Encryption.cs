using System;
using System.Security.Cryptography;
using System.Text;

namespace Silver.Security
{
	/// <summary>
	/// An object whose secrets can be encrypted and decrypted in place.
	/// </summary>
	public interface IEncryption
	{
		void Encrypt(IEncryptor encryptor);
		void Decrypt(IDecryptor decryptor);
	}

	public interface IEncryptor
	{
		string Encrypt(string plainText);
	}

	public interface IDecryptor
	{
		string Decrypt(string cipherText);
	}

	/// <summary>
	/// Encrypts the secrets of the configuration files with AES under a key derived from a text.
	/// The same key and text always give the same cipher text, and "" stays "". The cipher text is
	/// unpadded URL-safe Base64, so it never reads as a GUID or holds "provider=".
	/// </summary>
	public class Encryptor : IEncryptor
	{
		private readonly string key;

		public Encryptor(string key)
		{
			this.key = key;
		}

		public string Encrypt(string plainText)
		{
			if (string.IsNullOrEmpty(plainText))
				return "";
			using Aes aes = SecurityUtils.CreateAes(key);
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
			return Convert.ToBase64String(cipher).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		}
	}

	/// <summary>
	/// The inverse of Encryptor; a text that is not cipher text under the key throws.
	/// </summary>
	public class Decryptor : IDecryptor
	{
		private readonly string key;

		public Decryptor(string key)
		{
			this.key = key;
		}

		public string Decrypt(string cipherText)
		{
			if (string.IsNullOrEmpty(cipherText))
				return "";
			string base64 = cipherText.Replace('-', '+').Replace('_', '/');
			base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
			using Aes aes = SecurityUtils.CreateAes(key);
			return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(base64), aes.IV));
		}
	}

	public static class SecurityUtils
	{
		/// <summary>
		/// A deterministic hash of the text, as hexadecimal digits.
		/// </summary>
		public static string HashCode(string text)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text ?? "")));
		}

		/// <summary>
		/// The key that protects a solution's authorization credentials.
		/// </summary>
		public static string GenerateKey(string solutionId)
		{
			return HashCode("Authorizations|" + solutionId);
		}

		internal static Aes CreateAes(string key)
		{
			byte[] keyBytes = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? ""));
			Aes aes = Aes.Create();
			aes.Key = keyBytes;
			aes.IV = MD5.HashData(keyBytes);
			return aes;
		}
	}
}
