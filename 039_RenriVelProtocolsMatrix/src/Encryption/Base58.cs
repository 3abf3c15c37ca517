/*
 * Decodes Base58 text into bytes in three steps. It folds each character's position in Alphabet
 * into a BigInteger, converts that number to unsigned big-endian bytes, and then adds back one
 * zero byte for each leading zero-digit character.
 */
using System;
using System.Linq;
using System.Numerics;

namespace RenriVel.Protocols.Matrix.Encryption;

internal static class Base58
{
	private const string Alphabet = "123456789ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz";

	public static byte[] Decode(string input)
	{
		string cleaned = new(input.Where(c => !char.IsWhiteSpace(c)).ToArray());

		BigInteger value = BigInteger.Zero;
		foreach (char c in cleaned)
		{
			int digit = Alphabet.IndexOf(c);
			if (digit < 0) throw new FormatException($"Bad Base58 char: {c}");
			value = value * 58 + digit;
		}

		// BigInteger.ToByteArray is little-endian and may carry an extra sign byte, so the result
		// is reversed and its leading zero bytes are dropped. For example, "2" has digit 1, giving
		// value 1 and bytes [1].
		byte[] raw = value.IsZero ? new byte[1] : Enumerable.Reverse(value.ToByteArray()).SkipWhile(b => b == 0).ToArray(); // unsigned, big-endian

		// Each leading Alphabet[0] character prepends a zero byte, so "12" gives value 1 and the
		// result [0, 1].
		int zeros = cleaned.TakeWhile(ch => ch == Alphabet[0]).Count();
		if (zeros > 0)
		{
			byte[] data = new byte[zeros + raw.Length];
			Array.Copy(raw, 0, data, zeros, raw.Length);
			return data;
		}

		return raw;
	}
}
