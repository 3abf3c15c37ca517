/*
 * Parses the two Olm wire formats into read-only objects without decrypting or checking anything.
 * Each Create skips the leading version byte, walks the protobuf fields with ProtobufReader and
 * keeps only the fields it knows. A pre-key message carries a whole normal message in Message, in
 * the form OlmMessage.Create reads.
 */
namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// A parsed Olm normal message: version byte, protobuf fields (1 ratchet key, 2 chain index,
/// 4 cipher text), then an 8-byte truncated MAC over everything before it.
/// </summary>
public class OlmMessage
{
	private const int MacLength = 8;

	public byte Version { get; private init; }
	public byte[] RatchetKey { get; private init; } = [];
	public uint ChainIndex { get; private init; }
	public byte[] CipherText { get; private init; } = [];
	public byte[] Mac { get; private init; } = [];
	/// <summary>
	/// This holds the version byte plus the protobuf bytes, which is the input the truncated Mac
	/// covers; nothing in this class compares the two.
	/// </summary>
	public byte[] RawMessageWithoutMac { get; private init; } = [];

	public static OlmMessage Create(byte[] data)
	{
		if (data.Length < 1 + MacLength)
			throw new FormatException("Olm message too short");
		var body = data.AsSpan()[..^MacLength].ToArray();
		// Byte 0 is the version, so protobuf parsing starts at index 1. With exactly 9 input bytes
		// the reader gets an empty array, and every field keeps its empty or zero default.
		var reader = new ProtobufReader(body.AsSpan()[1..].ToArray());
		byte[] ratchetKey = [], cipherText = [];
		uint chainIndex = 0;
		while (!reader.End)
		{
			var tag = reader.ReadVarInt();
			switch (tag)
			{
				// Each tag is the field number shifted left three bits plus the wire type: 0x0A is
				// field 1 length-delimited, 0x10 is field 2 varint and 0x22 is field 4
				// length-delimited. Any other field is skipped by its wire type (tag & 7).
				case 0x0A: ratchetKey = reader.ReadLengthPrefixedBytes(); break;
				case 0x10: chainIndex = reader.ReadVarInt(); break;
				case 0x22: cipherText = reader.ReadLengthPrefixedBytes(); break;
				default: reader.SkipField((int)(tag & 7)); break;
			}
		}
		return new OlmMessage
		{
			Version = data[0],
			RatchetKey = ratchetKey,
			ChainIndex = chainIndex,
			CipherText = cipherText,
			Mac = data.AsSpan()[^MacLength..].ToArray(),
			RawMessageWithoutMac = body,
		};
	}
}

/// <summary>
/// A parsed Olm pre-key message: version byte, protobuf fields (1 one-time key, 2 base key,
/// 3 identity key, 4 the embedded Olm message).
/// </summary>
public class OlmPreKeyMessage
{
	public byte Version { get; private init; }
	public byte[] OneTimeKey { get; private init; } = [];
	public byte[] BaseKey { get; private init; } = [];
	public byte[] IdentityKey { get; private init; } = [];
	public byte[] Message { get; private init; } = [];

	public static OlmPreKeyMessage Create(byte[] data)
	{
		if (data.Length < 1)
			throw new FormatException("Olm pre-key message too short");
		var reader = new ProtobufReader(data.AsSpan()[1..].ToArray());
		byte[] oneTimeKey = [], baseKey = [], identityKey = [], message = [];
		while (!reader.End)
		{
			var tag = reader.ReadVarInt();
			// Here 0x12 and 0x1A are fields 2 and 3, both length-delimited, and all bytes after
			// the version are read as protobuf, since no trailing MAC is cut off.
			switch (tag)
			{
				case 0x0A: oneTimeKey = reader.ReadLengthPrefixedBytes(); break;
				case 0x12: baseKey = reader.ReadLengthPrefixedBytes(); break;
				case 0x1A: identityKey = reader.ReadLengthPrefixedBytes(); break;
				case 0x22: message = reader.ReadLengthPrefixedBytes(); break;
				default: reader.SkipField((int)(tag & 7)); break;
			}
		}
		return new OlmPreKeyMessage { Version = data[0], OneTimeKey = oneTimeKey, BaseKey = baseKey, IdentityKey = identityKey, Message = message };
	}
}
