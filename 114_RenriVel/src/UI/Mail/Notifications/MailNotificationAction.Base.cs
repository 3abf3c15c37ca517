using RenriVel.QuickActions;
using System;
using System.Collections.Generic;

namespace RenriVel.UI.Mail.Notifications;

/// <summary>
/// An action offered on a new-mail notification. Name identifies the kind of action in the stored
/// settings; Data is the action's own payload as JSON and SerializableData the stored form (Name
/// and payload).
/// </summary>
public abstract class MailNotificationAction : IEquatable<MailNotificationAction>
{
	public abstract string Name { get; }

	/// <summary>
	/// The quick action the notification action runs; null when the name is no quick action.
	/// </summary>
	public abstract ActionType? ActionType { get; }

	public abstract string FullTitle { get; }

	public abstract string? Subtitle { get; }

	/// <summary>
	/// The title shown for the action in lists; the full title unless an action has a title of its
	/// own.
	/// </summary>
	public virtual string Title => FullTitle;

	public abstract string Data { get; }

	internal abstract IMailNotificationActionDTO SerializableData { get; }

	/// <summary>
	/// The title of the action's button; other are the actions shown beside it, from which the
	/// title must stay distinguishable.
	/// </summary>
	public abstract string GetShortButtonTitle(IEnumerable<MailNotificationAction> other);

	public abstract bool Equals(MailNotificationAction? other);

	public override bool Equals(object? obj) => Equals(obj as MailNotificationAction);

	public abstract override int GetHashCode();
}
