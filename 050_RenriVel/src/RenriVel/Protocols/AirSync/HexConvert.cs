using System;
using System.Text;

namespace RenriVel.Protocols.AirSync
{
	/// <summary>
	/// Hexadecimal text for the Outlook global object ids that wrap a meeting's UID: two upper-case digits per byte, read
	/// back in either case.
	/// </summary>
	internal static class HexConvert
	{
		public static string ToHex(byte[] bytes)
		{
			var text = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
			{
				text.Append(b.ToString("X2"));
			}

			return text.ToString();
		}

		public static byte[] FromHex(string hex)
		{
			// A trailing odd digit has no pair and is not read.
			var bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
			}

			return bytes;
		}
	}
}
