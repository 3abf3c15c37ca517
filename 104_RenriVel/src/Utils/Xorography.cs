using System.Text;

namespace RenriVel.Utils
{
	/// <summary>
	/// Basic XOR algorythm
	/// </summary>
	class Xorography
	{
		private const string key = "ENCRYPTION_KEY_PLACEHOLDER";
		private static byte[] keyData = Encoding.ASCII.GetBytes(key);

		/// <summary>
		/// Encrypts incoming data
		/// </summary>
		/// <param name="source">Data to encrypt</param>
		/// <returns>Encrypted data</returns>
		public static byte[] Encrypt(byte[] source)
		{
			byte[] enc = new byte[source.Length];
			for (int i = 0; i < enc.Length; i++)
				enc[i] = (byte)(source[i] ^ keyData[i % keyData.Length]);

			return enc;
		}

		/// <summary>
		/// Key in data format
		/// </summary>
		public static byte[] KeyData
		{
			get
			{
				return keyData;
			}
		}

		/// <summary>
		/// Key in string format
		/// </summary>
		public static string Key
		{
			get
			{
				return key;
			}
		}
	}
}
