/*
 * Immutable description of an in-app notification, validated as each init property is set: title
 * and message must contain non-whitespace text, and the button count is limited per platform. Each
 * instance gets its own Id at construction, which callers pass to dismiss it, while event handlers
 * match requests by reference.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Resources.UI;

namespace RenriVel.UI.InAppNotifications;

public sealed class InAppNotificationRequest
{
    private readonly string _title;
    private readonly string _message;
    /// <summary>
    /// Used when the initializer does not set Buttons: one primary button with a resource text and
    /// no Id.
    /// </summary>
    private readonly IReadOnlyList<InAppNotificationButton> _buttons = [
        new InAppNotificationButton(Schedule_base.InvitationOK, null, true)
    ];

    public required string Title
    {
        get => _title;
        init
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("Notification title must not be empty.", nameof(Title));
            }

            _title = value;
        }
    }

    public required string Message
    {
        get => _message;
        init
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("Notification message must not be empty.", nameof(Message));
            }

            _message = value;
        }
    }

    public string LearnMoreUrl { get; init; }

    public IReadOnlyList<InAppNotificationButton> Buttons
    {
        get => _buttons;
        init
        {
            // Android and iOS allow exactly one button; other platforms allow one or two, so three
            // buttons throw everywhere while two throw only on mobile.
            if (OperatingSystem.IsAndroid() || OperatingSystem.IsIOS())
            {
                if (value.Count != 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(Buttons), "In-app notifications support one button.");
                }
            }
            else if (value.Count is < 1 or > 2)
            {
                throw new ArgumentOutOfRangeException(nameof(Buttons), "In-app notifications support one or two buttons.");
            }

            _buttons = value;
        }
    }

    public CancellationToken CancellationToken { get; init; }

    public Guid Id { get; } = Guid.NewGuid();
}

public sealed class InAppNotificationButton
{
    /// <summary>
    /// Only text is validated; a null id is allowed, as the default button shows.
    /// </summary>
    public InAppNotificationButton(string text, string id = null, bool isPrimary = false)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            throw new ArgumentException("Notification button text must not be empty.", nameof(text));
        }

        Text = text;
        Id = id;
        IsPrimary = isPrimary;
    }

    public string Text { get; }

    public string Id { get; }

    public bool IsPrimary { get; }
}
