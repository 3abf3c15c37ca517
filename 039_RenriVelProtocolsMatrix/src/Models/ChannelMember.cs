/*
 * Immutable record holding one channel member's identity, display data and membership flags.
 */
namespace RenriVel.Protocols.Matrix.Models;

public record ChannelMember(string UserId, string DisplayName, string AvatarUrl, string VersionId, bool Kicked, bool IsDirect, bool IsInvited = false);
