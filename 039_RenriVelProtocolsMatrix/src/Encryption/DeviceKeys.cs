/*
 * JSON model of a device's published key set. JsonPropertyOrder writes the fields in the order
 * algorithms, device_id, keys, signatures, unsigned, user_id, which differs from their declaration
 * order.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix.Encryption;

public class DeviceKeys
{
	[JsonPropertyName("algorithms")]
	[JsonPropertyOrder(0)]
	public required string[] Algorithms { get; set; }

	[JsonPropertyName("device_id")]
	[JsonPropertyOrder(1)]
	public required string DeviceId { get; set; }

	[JsonPropertyName("keys")]
	[JsonPropertyOrder(2)]
	public required Dictionary<string, string> Keys { get; set; }

	[JsonPropertyName("user_id")]
	[JsonPropertyOrder(5)]
	public required string UserId { get; set; }

	[JsonPropertyName("signatures")]
	[JsonPropertyOrder(3)]
	public Signatures? Signatures { get; set; }

	[JsonPropertyName("unsigned")]
	[JsonPropertyOrder(4)]
	public Dictionary<string, string>? Unsigned { get; set; }
}
