/*
 * Keeps a global list of mail notification actions in sync with a JSON string in the settings, and
 * also parses the custom action lists stored as JSON elements on each account configuration. The
 * constructor loads the global list and then subscribes to settings changes. The CurrentActions
 * setter writes the list back and raises a flag so that its own store does not trigger a reload.
 * Parsing dispatches on each entry's Name: a simple name yields a simple action, and any other
 * name picks a DTO shape whose folder or tag references are resolved through the account manager,
 * so entries that no longer resolve are dropped. Per-account results are cached in a weak table.
 * Dispose removes the settings subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using static RenriVel.Storage.Data.KeyValueStore;
using RenriVel.Categories;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.UI.Mail.Notifications;

public class MailNotificationActionsManager : IDisposable
{
	/// <summary>
	/// Static, so all manager instances share it. Keys are held weakly, so an entry goes away once
	/// its configuration object is collected.
	/// </summary>
	private static readonly ConditionalWeakTable<IAccountConfigurationWithMailNotificationSettings, CachedAccountActions> mailAccountActions = new();

	protected readonly Settings.Settings settings;
	protected readonly AccountManager accountManager;
	/// <summary>
	/// Replaced as a whole and never changed in place, and every replacement after construction
	/// happens under lock(this). A reader of CurrentActions therefore keeps a consistent list even
	/// if another thread swaps it afterwards.
	/// </summary>
	private IReadOnlyList<MailNotificationAction> actions;

	/// <summary>
	/// True only while the setter is writing to the settings. While it is set, Settings_ValueStored
	/// ignores the events those writes raise and does not reparse the value just stored.
	/// </summary>
	private volatile bool settingActions;

	public MailNotificationActionsManager(Settings.Settings settings, AccountManager accountManager)
	{
		this.settings = settings;
		this.accountManager = accountManager;
		// The list is loaded before the handler is attached, so no settings event can run against
		// an unset field.
		this.actions = LoadActions();

		settings.ValueStored += Settings_ValueStored;
	}

	/// <remarks>Must be thread safe</remarks>
	public IReadOnlyList<MailNotificationAction> CurrentActions
	{
		get
		{
			lock (this)
			{
				return actions;
			}
		}

		[param: AllowNull]
		set
		{
			lock (this)
			{
				// Null means reset to the defaults. LoadActions(null) builds the default simple
				// actions. The setting is then cleared, saved and its key deleted, all while the
				// flag is set, so the handler skips the events these calls raise.
				if (value == null)
				{
					actions = LoadActions((string?)null);

					settingActions = true;
					settings.DefaultMailNotificationActions = null;
					settings.ForceSave();
					settings.DeleteValue(nameof(settings.DefaultMailNotificationActions));
					settingActions = false;

					return;
				}

				// If the new list matches the current one element by element under the
				// full-equality comparer, nothing is stored and no save happens.
				if (actions.SequenceEqual(value, FullyEqualsMailNotificationActionEqualityComparer.Instance))
				{
					return;
				}

				// Null actions and folder actions that do not have a folder set are not kept.

				actions = value.Where(a => a is not null and not FolderMailNotificationAction { Folder: null }).Distinct().ToArray();

				// Only each action's SerializableData DTO is written. The stored JSON is therefore
				// the array that LoadActions(string) later reads back by Name.
				var data = JsonSerializer.Serialize(actions.Select(a => a.SerializableData).ToArray(), MailNotificationJsonSourceGenerationContext.Default.IReadOnlyListIMailNotificationActionDTO);

				// The flag wraps both the store and the save, so the resulting ValueStored event,
				// if any, returns early instead of reloading.
				settingActions = true;
				settings.DefaultMailNotificationActions = data;
				settings.ForceSave();
				settingActions = false;
			}
		}
	}

	/// <summary>
	/// Reloads only when some other writer stores this key. Stores made by the setter are skipped
	/// through settingActions.
	/// </summary>
	private void Settings_ValueStored(object? sender, ValueStoredEventArgs e)
	{
		if (settingActions)
		{
			return;
		}

		if (e.Key == nameof(settings.DefaultMailNotificationActions))
		{
			lock (this)
			{
				actions = LoadActions();
			}
		}
	}

	/// <summary>
	/// Virtual entry point that reads the current setting. The constructor and the settings handler
	/// both use it.
	/// </summary>
	protected virtual IReadOnlyList<MailNotificationAction> LoadActions() => LoadActions(settings.DefaultMailNotificationActions);

	/// <summary>
	/// A null, empty or whitespace string yields the defaults. Otherwise the JSON must be an array.
	/// Its non-object items are skipped, items that fail to load are dropped, and duplicates under
	/// the actions' equality are removed. A string that is not valid JSON makes Deserialize throw,
	/// and nothing here catches that.
	/// </summary>
	public IReadOnlyList<MailNotificationAction> LoadActions(string? json)
	{
		if (string.IsNullOrWhiteSpace(json))
		{
			var actions = new List<MailNotificationAction>();

			actions.AddRange(MailNotificationActions.DEFAULT_ACTIONS.Select(action => new SimpleMailNotificationAction(action)));

			return actions;
		}
		else
		{
			var actions = new List<MailNotificationAction>();

			actions.AddRange(JsonSerializer.Deserialize(json, MailNotificationJsonSourceGenerationContext.Default.IReadOnlyListObject)!
				.OfType<JsonElement>()
				.Where(e => e.ValueKind == JsonValueKind.Object)
				.Select(LoadAction)
				.Where(a => a is not null)
				.Distinct()!);

			return actions;
		}
	}

	/// <summary>
	/// Needs a string Name property. If it is missing or of another kind, the whole entry yields
	/// null.
	/// </summary>
	private MailNotificationAction? LoadAction(JsonElement e)
	{
		if (e.ValueKind == JsonValueKind.Object &&
			e.TryGetProperty(nameof(IMailNotificationActionDTO.Name), out var nameElement) && nameElement.ValueKind == JsonValueKind.String)
		{
			var name = nameElement.GetString();

			if (name is not null)
			{
				return LoadAction(name, e);
			}
		}

		return null;
	}

	/// <remarks>
	/// The account can be null if some action was removed from an account's configuration and now the action DTO belongs
	/// to a different account.
	/// </remarks>
	protected virtual MailNotificationAction? LoadAction(IMailNotificationActionDTO dto, MailAccount? account) => dto switch
	{
		SimpleMailNotificationAction.DTO d => new SimpleMailNotificationAction(d.Name),
		MoveToSpamMailNotificationAction.DTO d => new MoveToSpamMailNotificationAction(d.Type),
		SnoozeMailNotificationAction.DTO d => new SnoozeMailNotificationAction(d.Snooze),
		TagMailNotificationAction.DTO d when (account?.CategoriesManagementAccount?.GetCategories(d.Tags) ?? accountManager.CategoryManager.GetCategories(d.Tags)).ToHashSet() is { Count: > 0 } tags => new TagMailNotificationAction(tags),
		AddNoteMailNotificationAction.DTO d => new AddNoteMailNotificationAction(d.Text, d.OpenForm, d.Existing),
		FolderMailNotificationAction.DTO { Name: "MoveToFolder" } d when accountManager.GetFolder(d.Path) is Folder f => new MoveToFolderMailNotificationAction(f),
		FolderMailNotificationAction.DTO { Name: "CopyToFolder" } d when accountManager.GetFolder(d.Path) is Folder f => new CopyToFolderMailNotificationAction(f),
		CustomMailNotificationAction.DTO { Name: "Custom" } d when d.Actions.Count > 0 && d.Actions.Select(s => LoadAction(s, account)).ToList() is List<MailNotificationAction?> q && q.Count > 0 && q.All(a => a is not null) => new CustomMailNotificationAction(d.Title, q!),
		_ => null
	};

	/// <summary>
	/// Account-free mapping from DTO to action. Tags resolve only against the global category
	/// manager, and a tag DTO whose tags all fail to resolve yields null. A Custom DTO loads only
	/// if it has nested actions and each of them loads; for example, with three nested actions
	/// where one names a folder path that is gone, q holds a null and the whole custom action
	/// becomes null.
	/// </summary>
	protected virtual MailNotificationAction? LoadAction(IMailNotificationActionDTO dto) => dto switch
	{
		SimpleMailNotificationAction.DTO d => new SimpleMailNotificationAction(d.Name),
		MoveToSpamMailNotificationAction.DTO d => new MoveToSpamMailNotificationAction(d.Type),
		SnoozeMailNotificationAction.DTO d => new SnoozeMailNotificationAction(d.Snooze),
		TagMailNotificationAction.DTO d when accountManager.CategoryManager.GetCategories(d.Tags).ToHashSet() is { Count: > 0 } tags => new TagMailNotificationAction(tags),
		AddNoteMailNotificationAction.DTO d => new AddNoteMailNotificationAction(d.Text, d.OpenForm, d.Existing),
		FolderMailNotificationAction.DTO { Name: "MoveToFolder" } d when accountManager.GetFolder(d.Path) is Folder f => new MoveToFolderMailNotificationAction(f),
		FolderMailNotificationAction.DTO { Name: "CopyToFolder" } d when accountManager.GetFolder(d.Path) is Folder f => new CopyToFolderMailNotificationAction(f),
		CustomMailNotificationAction.DTO { Name: "Custom" } d when d.Actions.Count > 0 && d.Actions.Select(s => LoadAction(s)).ToList() is List<MailNotificationAction?> q && q.Count > 0 && q.All(a => a is not null) => new CustomMailNotificationAction(d.Title, q!),
		_ => null
	};

	/// <summary>
	/// Simple names are checked before the switch, so a name that counts as simple never reaches
	/// the typed branches.
	/// </summary>
	private MailNotificationAction? LoadSimpleAction(string name) => MailNotificationActions.IsSimpleMailAction(name) ? new SimpleMailNotificationAction(name) : null;

	/// <summary>
	/// JSON-element path used for the global settings list, with no account, so tags resolve
	/// against the global category manager. Every branch that fails falls through to null.
	/// </summary>
	private MailNotificationAction? LoadAction(string name, JsonElement e)
	{
		var a = LoadSimpleAction(name);

		if (a is not null)
		{
			return a;
		}

		switch (name)
		{
			case "MoveToJunk":
				if (TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.MoveToSpamMailNotificationAction_DTO, out var moveToJunkAction))
				{
					return new MoveToSpamMailNotificationAction(moveToJunkAction.Type);
				}

				break;

			case "Snooze":
				if (TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.SnoozeMailNotificationAction_DTO, out var snoozeAction))
				{
					return new SnoozeMailNotificationAction(snoozeAction.Snooze);
				}

				break;

			// The tag action is kept only if at least one tag resolves to an existing category. If
			// all of its tags were deleted, the action is dropped.
			case "Tag":
				if (TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.TagMailNotificationAction_DTO, out var tagAction))
				{
					var categories = accountManager.CategoryManager.GetCategories(tagAction.Tags).ToHashSet();

					if (categories.Count > 0)
					{
						return new TagMailNotificationAction(categories);
					}
				}

				break;

			case "AddNote":
				if (TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.AddNoteMailNotificationAction_DTO, out var addNoteAction))
				{
					return new AddNoteMailNotificationAction(addNoteAction.Text, addNoteAction.OpenForm, addNoteAction.Existing);
				}

				break;

			// A stored folder path that GetFolder no longer finds drops the action, and
			// CopyToFolder below works the same way.
			case "MoveToFolder":
				if (TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.FolderMailNotificationAction_DTO, out var moveToFolderAction))
				{
					if (accountManager.GetFolder(moveToFolderAction.Path) is Folder folder)
					{
						return new MoveToFolderMailNotificationAction(folder);
					}
				}

				break;

			case "CopyToFolder":
				if (TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.FolderMailNotificationAction_DTO, out var copyToFolderAction))
				{
					if (accountManager.GetFolder(copyToFolderAction.Path) is Folder folder)
					{
						return new CopyToFolderMailNotificationAction(folder);
					}
				}

				break;

			// The nested DTOs are mapped again through LoadAction(dto). A custom action with an
			// empty list, or with any nested action that fails to load, is discarded as a whole.
			case "Custom":
				if (TryDeserializeCustom(e, out var customAction))
				{
					if (customAction.Actions.Select(LoadAction).ToList() is List<MailNotificationAction?> actions && actions.Count > 0)
					{
						if (actions.All(a => a is not null))
						{
							return new CustomMailNotificationAction(customAction.Title, actions!);
						}
					}
				}

				break;
		}

		return null;
	}

	/// <summary>
	/// String-data path used with an account. It mirrors the JSON-element version, except that tags
	/// are resolved through the account first.
	/// </summary>
	public virtual MailNotificationAction? LoadAction(string name, string data, MailAccount account)
	{
		var a = LoadSimpleAction(name);

		if (a is not null)
		{
			return a;
		}

		switch (name)
		{
			case "MoveToJunk":
				if (TryDeserialize<MoveToSpamMailNotificationAction.DTO>(data, MailNotificationJsonSourceGenerationContext.Default.MoveToSpamMailNotificationAction_DTO, out var moveToJunkAction))
				{
					return new MoveToSpamMailNotificationAction(moveToJunkAction.Type);
				}

				break;

			case "Snooze":
				if (TryDeserialize(data, MailNotificationJsonSourceGenerationContext.Default.SnoozeMailNotificationAction_DTO, out var snoozeAction))
				{
					return new SnoozeMailNotificationAction(snoozeAction.Snooze);
				}

				break;

			case "Tag":
				if (TryDeserialize(data, MailNotificationJsonSourceGenerationContext.Default.TagMailNotificationAction_DTO, out var tagAction))
				{
					// Uses the account's own categories when the account offers a
					// CategoriesManagementAccount. It falls back to the global category manager
					// when that member or its result is null.
					var categories = (account?.CategoriesManagementAccount?.GetCategories(tagAction.Tags) ?? accountManager.CategoryManager.GetCategories(tagAction.Tags)).ToHashSet();

					if (categories.Count > 0)
					{
						return new TagMailNotificationAction(categories);
					}
				}

				break;

			case "AddNote":
				if (TryDeserialize(data, MailNotificationJsonSourceGenerationContext.Default.AddNoteMailNotificationAction_DTO, out var addNoteAction))
				{
					return new AddNoteMailNotificationAction(addNoteAction.Text, addNoteAction.OpenForm, addNoteAction.Existing);
				}

				break;

			case "MoveToFolder":
				if (TryDeserialize(data, MailNotificationJsonSourceGenerationContext.Default.FolderMailNotificationAction_DTO, out var moveToFolderAction))
				{
					if (accountManager.GetFolder(moveToFolderAction.Path) is Folder folder)
					{
						return new MoveToFolderMailNotificationAction(folder);
					}
				}

				break;

			case "CopyToFolder":
				if (TryDeserialize(data, MailNotificationJsonSourceGenerationContext.Default.FolderMailNotificationAction_DTO, out var copyToFolderAction))
				{
					if (accountManager.GetFolder(copyToFolderAction.Path) is Folder folder)
					{
						return new CopyToFolderMailNotificationAction(folder);
					}
				}

				break;

			case "Custom":
				if (TryDeserializeCustom(data, out var customAction))
				{
					// Nested actions are resolved with the same account, so their tags use the
					// same category source as the outer action.
					if (customAction.Actions.Select(dto => LoadAction(dto, account)).ToList() is List<MailNotificationAction?> actions && actions.Count > 0)
					{
						if (actions.All(a => a is not null))
						{
							return new CustomMailNotificationAction(customAction.Title, actions!);
						}
					}
				}

				break;
		}

		return null;
	}

	/// <summary>
	/// Any exception or a null result reports false, so callers see a malformed element the same
	/// way as an absent one.
	/// </summary>
	private static bool TryDeserialize<T>(JsonElement jsonElement, JsonTypeInfo<T> typeInfo, [NotNullWhen(true)] out T? value)
	{
		try
		{
			value = jsonElement.Deserialize(typeInfo);
			return value is not null;
		}
		catch
		{

		}

		value = default;
		return false;
	}

	/// <summary>
	/// Same contract as the element overload, but it parses a raw JSON string.
	/// </summary>
	private static bool TryDeserialize<T>(string json, JsonTypeInfo<T> typeInfo, [NotNullWhen(true)] out T? value)
	{
		try
		{
			value = JsonSerializer.Deserialize(json, typeInfo);
			return value is not null;
		}
		catch
		{

		}

		value = default;
		return false;
	}

	/// <summary>
	/// Produces DTOs only, without checking that folders or categories exist. Custom entries
	/// recurse through TryDeserializeCustom, which calls this method again for each nested item, so
	/// custom actions can nest to any depth.
	/// </summary>
	public IMailNotificationActionDTO? DeserializeDTO(string name, JsonElement e) => MailNotificationActions.IsSimpleMailAction(name) ? new SimpleMailNotificationAction.DTO(name) : name switch
	{
		"MoveToJunk" when TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.MoveToSpamMailNotificationAction_DTO, out var value) => value,
		"Snooze" when TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.SnoozeMailNotificationAction_DTO, out var value) => value,
		"Tag" when TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.TagMailNotificationAction_DTO, out var value) => value,
		"AddNote" when TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.AddNoteMailNotificationAction_DTO, out var value) => value,
		"MoveToFolder" when TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.FolderMailNotificationAction_DTO, out var value) => value,
		"CopyToFolder" when TryDeserialize(e, MailNotificationJsonSourceGenerationContext.Default.FolderMailNotificationAction_DTO, out var value) => value,
		"Custom" when TryDeserializeCustom(e, out var value) => value,
		_ =>  null
	};

	/// <summary>
	/// Requires an object with a string Title and an Actions array. A single nested item that has
	/// no string Name, or whose DTO fails to parse, makes the whole call fail. An empty Actions
	/// array is accepted here, and the resulting DTO is always given the name "Custom".
	/// </summary>
	private bool TryDeserializeCustom(JsonElement jsonElement, [NotNullWhen(true)] out CustomMailNotificationAction.DTO? value)
	{
		try
		{
			if (jsonElement.ValueKind == JsonValueKind.Object)
			{
				if (jsonElement.TryGetProperty(nameof(CustomMailNotificationAction.Title), out var titleElement) && titleElement.ValueKind == JsonValueKind.String)
				{
					var title = titleElement.GetString();

					if (title is not null)
					{
						if (jsonElement.TryGetProperty(nameof(CustomMailNotificationAction.Actions), out var actionsElement) && actionsElement.ValueKind == JsonValueKind.Array)
						{
							var actions = new List<IMailNotificationActionDTO>();

							foreach (var e in actionsElement.EnumerateArray())
							{
								string? n;

								if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(nameof(IMailNotificationActionDTO.Name), out var nameElement) && nameElement.ValueKind == JsonValueKind.String)
								{
									n = nameElement.GetString();

									if (n is not null)
									{
										if (DeserializeDTO(n, e) is IMailNotificationActionDTO a)
										{
											actions.Add(a);

											continue;
										}
									}
								}

								value = null;
								return false;
							}

							value = new CustomMailNotificationAction.DTO("Custom", title, actions);
							return true;
						}
					}
				}
			}
		}
		catch
		{
		}

		value = null;
		return false;
	}

	/// <summary>
	/// Parses the string as a generic object first, and only a JsonElement result is passed on to
	/// the element overload.
	/// </summary>
	private bool TryDeserializeCustom(string json, [NotNullWhen(true)] out CustomMailNotificationAction.DTO? value)
	{
		try
		{
			var o = JsonSerializer.Deserialize(json, MailNotificationJsonSourceGenerationContext.Default.Object);

			if (o is JsonElement e)
			{
				return TryDeserializeCustom(e, out value);
			}
		}
		catch
		{
		}

		value = null;
		return false;
	}

	/// <summary>
	/// Loads the custom actions of the account's configuration.
	/// </summary>
	/// <remarks>
	/// The method must be thread safe.
	/// </remarks>
	public IReadOnlyList<MailNotificationAction>? LoadActions(IAccount? account)
	{
		if (account is null)
		{
			return null;
		}

		if (account.Configuration is not IAccountConfigurationWithMailNotificationSettings configuration)
		{
			return null;
		}

		// Actions are resolved against the root mail account, so a sub-account uses its root's
		// categories.
		if (AccountUtils.GetRootAccount(account) is not MailAccount mailAccount)
		{
			return null;
		}

		// The cache is valid only while the configuration still holds the very same list instance.
		// Assigning a new list forces a reparse, while changing the cached list in place does not.
		if (mailAccountActions.TryGetValue(configuration, out var cached) && ReferenceEquals(cached.SourceActions, configuration.CustomNotificationActions))
		{
			return cached.ParsedActions;
		}

		// A null list is cached as a null pair. The next call then finds a hit because
		// ReferenceEquals(null, null) is true, and it returns null without doing any work.
		if (configuration.CustomNotificationActions is null)
		{
			mailAccountActions.AddOrUpdate(configuration, new CachedAccountActions(null, null));

			return null;
		}

		if (configuration.CustomNotificationActions is { } elements)
		{
			// Each element goes through the converter, and OfType drops results that are not DTOs.
			// Unlike nested custom actions, top-level entries that fail are dropped one at a time
			// and the rest are kept.
			var mailNotificationActionDTOs = elements.Select(e => MailNotificationActionDataJsonConverter.Deserialize(in e)).ToList();
			var actions = new List<MailNotificationAction>();

			actions.AddRange(mailNotificationActionDTOs.OfType<IMailNotificationActionDTO>().Select(dto => LoadAction(dto, mailAccount)).Where(a => a is not null).Distinct()!);

			IReadOnlyList<MailNotificationAction> parsedActions = actions;
			mailAccountActions.AddOrUpdate(configuration, new CachedAccountActions(elements, parsedActions));

			return parsedActions;
		}

		return null;
	}

	/// <summary>
	/// A null list clears the stored actions. Otherwise nulls and duplicates are removed and each
	/// DTO is serialized to an element. The cache is then updated with the new element array, so
	/// the next LoadActions returns these exact instances without parsing.
	/// </summary>
	public void StoreActions(IAccountConfigurationWithMailNotificationSettings configuration, IReadOnlyList<MailNotificationAction>? actions)
	{
		var distinctActions = actions?.Where(a => a is not null).Distinct().ToArray();
		configuration.CustomNotificationActions = distinctActions?.Select(a => JsonSerializer.SerializeToElement(a.SerializableData, MailNotificationJsonSourceGenerationContext.Default.IMailNotificationActionDTO)).ToArray();
		mailAccountActions.AddOrUpdate(configuration, new CachedAccountActions(configuration.CustomNotificationActions, distinctActions));
	}

	/// <summary>
	/// Pairs a configuration's raw element list with its parsed result. The raw list serves as the
	/// reference-identity key that decides whether the result is still valid.
	/// </summary>
	private sealed class CachedAccountActions(IReadOnlyList<JsonElement>? sourceActions, IReadOnlyList<MailNotificationAction>? parsedActions)
	{
		public IReadOnlyList<JsonElement>? SourceActions { get; } = sourceActions;
		public IReadOnlyList<MailNotificationAction>? ParsedActions { get; } = parsedActions;
	}

	/// <summary>
	/// Removes the settings subscription. Until this runs, the settings object keeps the manager
	/// reachable and keeps calling its handler.
	/// </summary>
	public virtual void Dispose()
	{
		settings.ValueStored -= Settings_ValueStored;
	}
}
