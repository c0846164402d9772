using System;
using System.Security.Cryptography;
using System.Text;

namespace EGFrameworkCtypto
{
	// The request cipher of the framework: AES-128-CBC with a fixed key and IV, Base64 text.
	// Shared by the game (EGHttpResponse.m_aes) and the stand-in game server.
	public class AESHelper
	{
		static readonly byte[] KEY = Encoding.ASCII.GetBytes("EGXedien#Key2013");
		static readonly byte[] IV = Encoding.ASCII.GetBytes("EGXedien#IV-2013");

		public string Encrypt(string s)
		{
			using (Aes aes = Create())
			{
				byte[] data = Encoding.UTF8.GetBytes(s ?? "");
				return Convert.ToBase64String(aes.EncryptCbc(data, IV));
			}
		}

		// Returns the input it cannot decode, so the caller can still read a plain error page.
		public string Decrypt(string s)
		{
			if (string.IsNullOrEmpty(s))
				return "";
			try
			{
				using (Aes aes = Create())
					return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(s.Trim()), IV));
			}
			catch (Exception)
			{
				return s;
			}
		}

		static Aes Create()
		{
			Aes aes = Aes.Create();
			aes.Key = KEY;
			return aes;
		}
	}
}
