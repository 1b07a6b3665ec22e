// Stand-in for the vendor SDK's saved-value stores (QUADETRA.QUADETRAExtendedPlayerPrefs):
// ExtendedPlayerPrefs, a store of its own kept in memory and written to a file in
// Application.persistentDataPath on Flush(), and SecurePlayerPrefs, values kept encrypted in
// PlayerPrefs and read back through an AES implementation of the game's IEncryption.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace QUADETRA.QUADETRAExtendedPlayerPrefs
{
	public static class ExtendedPlayerPrefs
	{
		private const string FILE_NAME = "ExtendedPlayerPrefs.txt";

		// Read from the file on first use after a launch; null until then.
		private static Dictionary<string, object> values;

		static ExtendedPlayerPrefs()
		{
			Engine.Resetting += () => values = null;
		}

		private static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}

		// One line a value: key, type (i, f or b) and value, tab separated.
		private static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							string[] parts = line.Split('\t');
							switch (parts[1]) {
							case "i":
								values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
								break;
							case "f":
								values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
								break;
							case "b":
								values[parts[0]] = parts[2] == "1";
								break;
							}
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static bool GetBool(string key, bool defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is bool ? (bool)value : defaultValue;
		}

		public static void SetBool(string key, bool value)
		{
			Values[key] = value;
		}

		public static void Flush()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values) {
				if (pair.Value is int) {
					lines.Add(pair.Key + "\ti\t" + ((int)pair.Value).ToString(CultureInfo.InvariantCulture));
				} else if (pair.Value is float) {
					lines.Add(pair.Key + "\tf\t" + ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
				} else {
					lines.Add(pair.Key + "\tb\t" + ((bool)pair.Value ? "1" : "0"));
				}
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class SecurePlayerPrefs
	{
		private static readonly IEncryption encryption = new AesEncryption();

		/// <summary>
		/// The value stored encrypted under key in PlayerPrefs; defaultValue when it is missing or
		/// does not decrypt with this password.
		/// </summary>
		public static int GetInt(string key, int defaultValue, string password)
		{
			if (!PlayerPrefs.HasKey(key)) {
				return defaultValue;
			}
			string plainText;
			int value;
			if (encryption.TryDecrypt(PlayerPrefs.GetString(key), password, out plainText)
				&& int.TryParse(plainText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
				return value;
			}
			return defaultValue;
		}

		/// <summary>
		/// Stores the value encrypted under key in PlayerPrefs (PlayerPrefs.Save() writes it out).
		/// </summary>
		public static void SetInt(string key, int value, string password)
		{
			PlayerPrefs.SetString(key, encryption.Encrypt(value.ToString(CultureInfo.InvariantCulture), password));
		}
	}

	/// <summary>
	/// AES-256-CBC with a key derived from the password (PBKDF2-SHA256); the random IV is put in
	/// front of the cipher text, and the whole is Base64 text.
	/// </summary>
	public class AesEncryption : IEncryption
	{
		private static readonly byte[] salt = Encoding.UTF8.GetBytes("QUADETRA.SecurePlayerPrefs");
		private const int ITERATIONS = 1000;

		private static byte[] DeriveKey(string password)
		{
			return Rfc2898DeriveBytes.Pbkdf2(password, salt, ITERATIONS, HashAlgorithmName.SHA256, 32);
		}

		public string Encrypt(string plainText, string password)
		{
			using (Aes aes = Aes.Create()) {
				aes.Key = DeriveKey(password);
				aes.GenerateIV();
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
				byte[] result = new byte[aes.IV.Length + cipher.Length];
				aes.IV.CopyTo(result, 0);
				cipher.CopyTo(result, aes.IV.Length);
				return Convert.ToBase64String(result);
			}
		}

		public bool TryDecrypt(string cipherText, string password, out string plainText)
		{
			plainText = null;
			try {
				byte[] data = Convert.FromBase64String(cipherText);
				if (data.Length <= 16) {
					return false;
				}
				using (Aes aes = Aes.Create()) {
					aes.Key = DeriveKey(password);
					byte[] iv = new byte[16];
					Array.Copy(data, iv, 16);
					byte[] cipher = new byte[data.Length - 16];
					Array.Copy(data, 16, cipher, 0, cipher.Length);
					plainText = Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv));
					return true;
				}
			} catch (FormatException) {
				return false;
			} catch (CryptographicException) {
				return false;
			}
		}
	}
}
