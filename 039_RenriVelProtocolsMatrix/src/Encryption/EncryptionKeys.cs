/*
 * JSON shapes for uploading a device's keys: its identity key set, its fallback keys and its
 * one-time keys. Each part is nullable, so any subset can be sent.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix.Encryption;

internal class EncryptionKeys
{
	[JsonPropertyName("device_keys")]
	public DeviceKeys? DeviceKeys { get; set; }

	[JsonPropertyName("fallback_keys")]
	public FallbackKeys? FallbackKeys { get; set; }

	[JsonPropertyName("one_time_keys")]
	public OneTimeKeys? OneTimeKeys { get; set; }
}

/// <summary>
/// Maps a key id to its fallback key entry.
/// </summary>
internal class FallbackKeys : Dictionary<string, FallbackKey>;

internal class FallbackKey
{
	/// <summary>
	/// Serialized as the "fallback" flag, written before the key and the signatures.
	/// </summary>
	[JsonPropertyName("fallback")]
	[JsonPropertyOrder(0)]
	public required bool Fallback { get ; set ; }

	[JsonPropertyName("key")]
	[JsonPropertyOrder(1)]
	public required string Key { get ; set ; }

	[JsonPropertyName("signatures")]
	[JsonPropertyOrder(2)]
	public Signatures? Signatures { get ; set ; }
}
