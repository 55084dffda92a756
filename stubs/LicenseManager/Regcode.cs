// Stand-in for the outside licensing library LicenseManager, which no package registry serves:
// HashEncode alone, a one-way salted SHA-256 hash of the text. It makes no licence code.
using System;
using System.Security.Cryptography;
using System.Text;

namespace LicenseManager {
	public static class Regcode {
		//Salted hash of text in hex digits, cut to length
		public static string HashEncode(string text, string salt, string version, int length) {
			using (SHA256 sha = SHA256.Create()) {
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(salt + version + text));
				return BitConverter.ToString(hash).Replace("-", string.Empty).Substring(0, length);
			}
		}
	}
}
