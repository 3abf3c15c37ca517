using System;
using System.Collections.Generic;
using RenriVel.Contact;

namespace RenriVel.Protocols.Teams;

/// <summary>
/// A Teams chat, team or channel as read from Graph, before it becomes a contact: its id, caption and
/// description, creation and update times, last message, contact type and class, the id of the team a channel
/// belongs to, when the user last read it, whether it is archived, and its members.
/// </summary>
public record TeamsChat(
    string Id,
    string Name,
    string? Description,
    DateTime Created,
    DateTime Updated,
    string? LastMessageId,
    IMContactType ContactType,
    StandardContactClass ContactClass,
    DateTime LastMessageTime,
    string? ParentId = null,
    DateTime? LastReadTime = null,
    bool IsArchived = false)
{
    public bool IsArchived { get; set; } = IsArchived;

    public List<Membership> Members { get; } = new List<Membership>();
}
