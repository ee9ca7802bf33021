/*
 * Encrypts and decrypts strings with AES and carries the results as base64 text. One pair of
 * methods takes the key and IV as base64 arguments. The other pair generates a fresh IV for each
 * encryption, prepends its base64 form to the ciphertext, and uses the built-in key when none is
 * given. Both pairs go through the private Encrypt and Decrypt. DecryptRijndael instead decodes a
 * base64 code with a 256-bit-block Rijndael cipher, using the built-in key and IV.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
	public static class AesCrypt
	{
		private const string KeyDefault = "PEJBU0U2NF9BRVNfS0VZPl9fX19fX19fX19fX19fX18=";

		private const string IvDefault = "<BASE64_AES_IV>";


		#region Public Exposed methods
		/// <summary>
		/// Returns the base64 ciphertext only, so the same key and IV must be passed to the
		/// three-argument DecryptString to read it back.
		/// </summary>
		public static string EncryptString(string decryptedText, string key64, string iv64)
		{
			if (decryptedText.IsNull())
			{
				return null;
			}

			using (var aes = Aes.Create())
			{
				return System.Convert.ToBase64String(
					Encrypt(
						decryptedText,
						System.Convert.FromBase64String(key64),
						System.Convert.FromBase64String(iv64)
						)
					);
			}
		}

		    /// <summary>
		    /// Bad base64, a wrong key or bad padding are not caught here, so the exception reaches
		    /// the caller.
		    /// </summary>
		    public static string DecryptString(string encryptedText64, string key64, string iv64)
		{
			if (encryptedText64.IsNotNull())
			{
				return Decrypt(
					System.Convert.FromBase64String(encryptedText64),
					System.Convert.FromBase64String(key64),
					System.Convert.FromBase64String(iv64)
					);
			}

			return null;
		}

		public static string EncryptString(string decryptText, string key64 = null)
		{
			if (decryptText.IsNull())
			{
				return null;
			}

			using (var aes = Aes.Create())
			{
				// Aes.Create supplies a random 16-byte IV, so encrypting the same text twice gives
				// different output.
				var ivRaw = aes.IV;
				var rezult = System.Convert.ToBase64String(
					Encrypt(
						decryptText,
						System.Convert.FromBase64String(key64 ?? KeyDefault),
						ivRaw
						)
					);

				// A 16-byte IV always encodes to exactly 24 base64 characters, which is the fixed
				// offset DecryptString splits on.
				return System.Convert.ToBase64String(ivRaw) + rezult;
			}
		}

		    public static string DecryptString(string data, string key64 = null)
		{
			if (data.IsNull())
			{
				return null;
			}

			// The split runs before the try, so data shorter than 24 characters throws instead of
			// returning null.
			var iv64 = data.Substring(0, 24);
			var encryptedText64 = data.Substring(24, data.Length - 24);

			string rezult;

			try
			{
				rezult = Decrypt(
					System.Convert.FromBase64String(encryptedText64),
					System.Convert.FromBase64String(key64 ?? KeyDefault),
					System.Convert.FromBase64String(iv64)
					);
			}
			catch
			{
				// Any failure, such as corrupt base64, a wrong key or bad padding, yields null.
				rezult = null;
			}

			return rezult;
		}
		#endregion

		#region Private
		private static byte[] Encrypt(string plainText, byte[] key, byte[] iv)
		{
			// Empty plaintext is rejected as well, so an empty string that gets past a caller's
			// check throws here.
			if (plainText == null || plainText.Length <= 0)
				throw new ArgumentNullException(nameof(plainText));
			if (key == null || key.Length == 0)
				throw new ArgumentNullException(nameof(key));
			if (iv == null || iv.Length == 0)
				throw new ArgumentNullException(nameof(iv));

			byte[] encrypted;
			using (var aes = Aes.Create())
			{
				aes.Key = key;
				aes.IV = iv;

				var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

				using (var msEncrypt = new MemoryStream())
				{
					using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
					using (var swEncrypt = new StreamWriter(csEncrypt))
					{
						// Leaving this block disposes the writer and the crypto stream, which
						// flushes the final padded block; ToArray must come after that, and it
						// still works on the closed MemoryStream.
						swEncrypt.Write(plainText);
					}
					encrypted = msEncrypt.ToArray();
				}
			}

			return encrypted;
		}

		private static string Decrypt(byte[] cipherText, byte[] key, byte[] iv)
		{
			if (cipherText == null || cipherText.Length == 0)
				throw new ArgumentNullException(nameof(cipherText));
			if (key == null || key.Length == 0)
				throw new ArgumentNullException(nameof(key));
			if (iv == null || iv.Length == 0)
				throw new ArgumentNullException(nameof(iv));

			string plaintext = null;

			using (var aes = Aes.Create())
			{
				aes.Key = key;
				aes.IV = iv;

				var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

				using (var msDecrypt = new MemoryStream(cipherText))
				using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
				using (var srDecrypt = new StreamReader(csDecrypt))
				{
					plaintext = srDecrypt.ReadToEnd();
				}
			}

			return plaintext;
		}
		#endregion

		/// <summary>
		/// Для получения requestId из кода. Иначе нельзя узнать счет заказа и подтвердить доставку.
		/// </summary>
		/// <param name="input">Input invoice code</param>
		/// <returns></returns>
		public static string DecryptRijndael(string input)
		{
			if (input.IsNull())
			{
				return null;
			}

			// A 256-bit block needs a 32-byte IV, which the Aes class, fixed at 128-bit blocks,
			// cannot take.
			var rijndael = new System.Security.Cryptography.RijndaelManaged()
			{
				KeySize = 256,
				BlockSize = 256,
				Mode = CipherMode.CBC,
				Padding = PaddingMode.PKCS7,
				Key = System.Convert.FromBase64String(KeyDefault),
				IV = System.Convert.FromBase64String(IvDefault)

			};

			var decryptor = rijndael.CreateDecryptor();
			byte[] encrypted;
			using (var encryptedStream = new System.IO.MemoryStream())
			{
				// Decryption here pushes bytes through a write-mode CryptoStream, and disposing it
				// flushes the last block before ToArray reads the result.
				using (var cryptoStream = new CryptoStream(encryptedStream, decryptor, CryptoStreamMode.Write))
				{
					var inputBytes = System.Convert.FromBase64String(input);
					cryptoStream.Write(inputBytes, 0, inputBytes.Length);
				}
				encrypted = encryptedStream.ToArray();
			}

			return Encoding.UTF8.GetString(encrypted);
		}
	}
}
