/*
 * Serves as the base for actions that target a folder. Everything is derived from the stored
 * Folder: the subtitle is its display name, the title is a subclass template formatted with that
 * name, and both serialized forms hold its path. Subclasses supply Name, ActionType and
 * FullTitleTemplate.
 */
using RenriVel.Mail;
using RenriVel.QuickActions.Resources;
using RenriVel.Storage.Application;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.UI.Mail.Notifications;

public abstract class FolderMailNotificationAction : MailNotificationAction
{
	public Folder Folder { get; }
	public string Path => Folder.Path;

	public override string? Subtitle => Folder.DisplayName;

	protected abstract string FullTitleTemplate { get; }
	/// <summary>
	/// The display name fills the {0} placeholder. For example, a template "Move to {0}" with a
	/// folder named "Inbox" gives "Move to Inbox".
	/// </summary>
	public override string FullTitle => string.Format(FullTitleTemplate, Folder.DisplayName);

	protected FolderMailNotificationAction(Folder folder)
	{
		Folder = folder;
	}

	/// <summary>
	/// Stores the folder only as its path. SerializableData adds Name to that path.
	/// </summary>
	public override string Data => JsonSerializer.Serialize(new DataDTO(Path), MailNotificationJsonSourceGenerationContext.Default.FolderMailNotificationAction_DataDTO);
	internal override IMailNotificationActionDTO SerializableData => new DTO(Name, Path);

	public override string GetShortButtonTitle(IEnumerable<MailNotificationAction> other)
		=> FullTitle;
	/// <summary>
	/// Also compares runtime types, so a copy action and a move action on the same folder are never
	/// equal.
	/// </summary>
	public override bool Equals(MailNotificationAction? other)
	   => other?.Name == Name && other is FolderMailNotificationAction a && Folder.Equals(a.Folder) && GetType() == a.GetType();

	/// <summary>
	/// Equal actions share the same Name and Folder, so this hash agrees with Equals.
	/// </summary>
	public override int GetHashCode()
		=> HashCode.Combine(Name, Folder);

	internal class DTO(string name, string path) : DataDTO(path), IMailNotificationActionDTO
	{
		public string Name { get; } = name;
	}
	internal class DataDTO
	{
		[JsonConstructor]
		public DataDTO(string path)
		{
			Path = path;
		}
		public string Path { get; }
	}
}
