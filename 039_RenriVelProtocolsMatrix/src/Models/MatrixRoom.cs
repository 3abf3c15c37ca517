/*
 * Internal model of one Matrix room. It holds the room's identity, version, display data, members,
 * contact classification, parent and child links, permissions, encryption algorithm and
 * notification setting. Identity, members and permissions are fixed at construction, while topic,
 * parent, encryption and invitation state stay settable.
 */
using System;
using System.Collections.Generic;
using RenriVel.Contact;

namespace RenriVel.Protocols.Matrix.Models;

internal class MatrixRoom
{
	public required string Id { get; init; }

	public string? SpecificId { get; init; }

	public required long RoomVersion { get; init; }

	public required string Name { get; init; }

	public required string Type { get; init; }

	public byte[]? Avatar { get; init; }

	public required List<ChannelMember> Members { get; init; }

	public string? Topic { get; set; }

	public IMContactType ContactType { get; set; }

	public StandardContactClass ContactClass { get; set; }

	public DateTime CreatedAt { get; set; }

	public string? Creator { get; set; }

	public bool Disabled { get; set; }

	/// <summary>
	/// The property has no setter, so children are added through the list itself, which starts
	/// empty.
	/// </summary>
	public List<string> Children { get; } = [];

	public string? ParentId { get; set; }

	public ChatChannelActionType Permissions { get; init; }

	public string? EncryptionAlgorithm { get; set; }

	public ChatNotificationsType Subscription { get; set; }
	
	public required bool IsInvited { get; set; }
}
