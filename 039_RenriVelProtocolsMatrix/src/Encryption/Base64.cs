/*
 * Holds a Base64 string in both its padded and unpadded forms. It also decodes Base64 that has
 * lost its '=' padding by first padding the text to a multiple of four characters.
 */
using System;

namespace RenriVel.Protocols.Matrix.Encryption;

internal class Base64
{
	public string PaddedValue { get; }

	public string UnpaddedValue { get; }

	public Base64(string base64String)
	{
		PaddedValue = PadBase64(base64String);
		UnpaddedValue = UnpadBase64(base64String);
	}

	public Base64(byte[] base64Data)
		: this(Convert.ToBase64String(base64Data))
	{
	}

	public static byte[] AsArray(string base64String)
	{
		string padded = PadBase64(base64String);
		return Convert.FromBase64String(padded);
	}

	private static string PadBase64(string base64)
	{
		// A 6-character input has mod4 equal to 2, so two '=' are added to reach 8. An input whose
		// length is a multiple of 4 is returned unchanged.
		int mod4 = base64.Length % 4;
		if (mod4 != 0)
		{
			int paddingNeeded = 4 - mod4;
			base64 += new string('=', paddingNeeded);
		}

		return base64;
	}

	private static string UnpadBase64(string base64)
	{
		return base64.TrimEnd('=');
	}

	public override string ToString()
	{
		return UnpaddedValue;
	}

	public override int GetHashCode()
	{
		// Hashing the padded form gives "QQ" and "QQ==" the same hash code.
		return PaddedValue.GetHashCode();
	}

	public override bool Equals(object? obj)
	{
		return obj?.GetHashCode() == GetHashCode();
	}

	public byte[] ToArray()
	{
		return Convert.FromBase64String(PaddedValue);
	}
}
