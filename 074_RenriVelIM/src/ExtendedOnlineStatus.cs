/*
 * Describes a contact's presence: status, text, avatar hash, emoji, chat state and the resources
 * reporting it. The ChatState setter records the local time of each change, which
 * LastChatStateChange exposes; constructors write the field directly, so it reads
 * DateTime.MinValue until the first set.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.IM;

public class ExtendedOnlineStatus
{
    private ChatStateType chatState = ChatStateType.None;
    private DateTime lastChatStateChange = DateTime.MinValue;
    /// <summary>
    /// Public and mutable, so callers can add to it past the duplicate check of AddResource.
    /// </summary>
    public readonly List<string> Resources = new();

    public ExtendedOnlineStatus(OnlineStatus status, string text)
    {
        Status = status;
        Text = text;
        chatState = ChatStateType.None;
    }
    public ExtendedOnlineStatus(OnlineStatus status, string text, string? avatarHash)
    {
        Status = status;
        Text = text;
        AvatarHash = avatarHash;
        chatState = ChatStateType.None;
    }

    public ExtendedOnlineStatus(OnlineStatus status, string text, string? avatarHash, ChatStateType chatState)
    {
        Status = status;
        Text = text;
        AvatarHash = avatarHash;
        this.chatState = chatState;
    }

    public void AddResource(string resource)
    {
        // Keeps the list free of duplicates; a repeated resource is ignored.
        if (!Resources.Contains(resource))
            Resources.Add(resource);
    }

    public void RemoveResource(string resource)
    {
        // Remove takes out only the first match; the check just skips absent names.
        if (Resources.Contains(resource))
            Resources.Remove(resource);
    }

    public DateTime LastChatStateChange => lastChatStateChange;

    public OnlineStatus Status { get; set; }

    public string? Text { get; set; }

    public string? Emoji { get; set; }
    public bool Snoozed { get; set; }

    public string? AvatarHash { get; set; }

    /// <summary>
    /// The server-defined status this one stands for, null for a standard status.
    /// </summary>
    public CustomIMParticipantStatus? CustomIMParticipantStatus { get; set; }

    public bool IsCustomIMParticipantStatus => CustomIMParticipantStatus != null;

    public ChatStateType ChatState
    {
        get => chatState;
        set
        {
            // Runs even when the value equals the current state, so repeating a state still
            // refreshes the timestamp.
            lastChatStateChange = DateTime.Now;
            chatState = value;
        }
    }
}
