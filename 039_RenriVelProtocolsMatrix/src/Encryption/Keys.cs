/*
 * Models one-time keys for JSON, writing fallback, key and signatures in that fixed order;
 * OneTimeKeys maps string names to them.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix.Encryption;

public class OneTimeKey
{
	[JsonPropertyName("fallback")]
	[JsonPropertyOrder(0)]
	public bool? Fallback { get; set; }

	[JsonPropertyName("key")]
	[JsonPropertyOrder(1)]
	public required string Key { get; set; }

	[JsonPropertyName("signatures")]
	[JsonPropertyOrder(2)]
	public Signatures? Signatures { get; set; }
}

public class OneTimeKeys : Dictionary<string, OneTimeKey>;
