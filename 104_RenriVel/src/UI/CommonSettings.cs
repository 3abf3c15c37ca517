using System;
using System.IO;
using RenriVel.Settings;

namespace RenriVel.UI
{
	/// <summary>
	/// Typed view of the user-interface settings kept in Program.Settings: the startup section,
	/// the folder-tree and tag-bar switches (each with a Changed event the views follow), the
	/// toolbar alignment, the conversation mode, the archiving schedule and the last save folder.
	/// </summary>
	public static class CommonSettings
	{
		/// <summary>
		/// What the main window shows after start; the value is the stored GoOnStartup number.
		/// </summary>
		public enum StartupSection
		{
			Inbox = 0,
			GlobalInbox = 1,
			GlobalUnread = 2,
			Calendar = 3,
			Contacts = 4,
			Tasks = 5,
			Notes = 6,
			Attachments = 7,
			Widgets = 8,
			LastFolder = 9,
			SpecificFolder = 10,
			Favorites = 11,
			SearchFolders = 12,
			Tags = 13,
			Inboxes = 14,
			Chat = 15
		}

		/// <summary>
		/// Where the items of a toolbar stand; stored as "left" or "center".
		/// </summary>
		public enum MainToolbarAlignment
		{
			Left = 0,
			Center = 1
		}

		public static event EventHandler AlwaysShowAllFoldersChanged;
		public static event EventHandler ShowLocalFoldersChanged;
		public static event EventHandler ShowFavoriteFoldersChanged;
		public static event EventHandler ShowInboxesFolderChanged;
		public static event EventHandler ShowCategoryFoldersChanged;
		public static event EventHandler ShowNotesCategoryFoldersChanged;
		public static event EventHandler ShowMailTagBarChanged;
		public static event EventHandler ShowContactTagBarChanged;
		public static event EventHandler ShowNoteTagBarChanged;

		private static global::RenriVel.Settings.Settings Settings => Program.Settings;

		/// <summary>
		/// Stores a switch and raises its event only when the value changes.
		/// </summary>
		private static void SetSwitch(Action<bool> store, bool value, bool current, EventHandler handler)
		{
			if (current == value)
				return;

			store(value);
			handler?.Invoke(null, EventArgs.Empty);
		}

		public static StartupSection GoOnStartup
		{
			get => (StartupSection)Settings.GoOnStartup;
			set => Settings.GoOnStartup = (int)value;
		}

		public static bool AlwaysShowAllFolders
		{
			get => Settings.AlwaysShowAllFolders;
			set => SetSwitch(v => Settings.AlwaysShowAllFolders = v, value, AlwaysShowAllFolders, AlwaysShowAllFoldersChanged);
		}

		public static bool ShowLocalFolders
		{
			get => Settings.ShowLocalFolders;
			set => SetSwitch(v => Settings.ShowLocalFolders = v, value, ShowLocalFolders, ShowLocalFoldersChanged);
		}

		public static bool ShowFavoriteFolders
		{
			get => Settings.GetValue("ShowFavoriteFolders", true);
			set => SetSwitch(v => Settings.SetValue("ShowFavoriteFolders", v), value, ShowFavoriteFolders, ShowFavoriteFoldersChanged);
		}

		public static bool ShowSearchFolders
		{
			get => Settings.ShowSearchFolders;
			set => Settings.ShowSearchFolders = value;
		}

		public static bool ShowInboxesFolder
		{
			get => Settings.ShowInboxesFolder;
			set => SetSwitch(v => Settings.ShowInboxesFolder = v, value, ShowInboxesFolder, ShowInboxesFolderChanged);
		}

		public static bool ShowCategoryFolders
		{
			get => Settings.ShowCategoryFolders;
			set => SetSwitch(v => Settings.ShowCategoryFolders = v, value, ShowCategoryFolders, ShowCategoryFoldersChanged);
		}

		public static bool ShowNotesCategoryFolders
		{
			get => Settings.GetValue("ShowNotesCategoryFolders", true);
			set => SetSwitch(v => Settings.SetValue("ShowNotesCategoryFolders", v), value, ShowNotesCategoryFolders, ShowNotesCategoryFoldersChanged);
		}

		public static bool ShowMailTagBar
		{
			get => Settings.ShowMailTagBar;
			set => SetSwitch(v => Settings.ShowMailTagBar = v, value, ShowMailTagBar, ShowMailTagBarChanged);
		}

		public static bool ShowContactTagBar
		{
			get => Settings.ShowContactTagBar;
			set => SetSwitch(v => Settings.ShowContactTagBar = v, value, ShowContactTagBar, ShowContactTagBarChanged);
		}

		public static bool ShowNoteTagBar
		{
			get => Settings.ShowNoteTagBar;
			set => SetSwitch(v => Settings.ShowNoteTagBar = v, value, ShowNoteTagBar, ShowNoteTagBarChanged);
		}

		public static bool ShowTaskTagBar
		{
			get => Settings.ShowTaskTagBar;
			set => Settings.ShowTaskTagBar = value;
		}

		public static bool ShowFileSyncInLeftSpine => Settings.GetValue("ShowFileSyncInLeftSpine", true);

		public static bool ShowTeamChatInLeftSpine => Settings.GetValue("ShowTeamChatInLeftSpine", true);

		public static bool IncludeArchiveInSearch => Settings.IncludeArchiveInSearch;

		public static bool DoNotPersistMailBodies => Settings.GetValue("DoNotPersistMailBodies", false);

		public static bool UseAvatarLookup
		{
			get => Settings.UseAvatarLookup;
			set => Settings.UseAvatarLookup = value;
		}

		public static bool ShowMonogramAvatars
		{
			get => Settings.ShowMonogramAvatars;
			set => Settings.ShowMonogramAvatars = value;
		}

		/// <summary>
		/// The stored "disable", "messagedetail" or "everywhere"; anything else reads as Everywhere.
		/// </summary>
		public static ConversationsModeOptions ConversationsMode
		{
			get => Enum.TryParse(Settings.ConversationsMode, true, out ConversationsModeOptions mode) ? mode : ConversationsModeOptions.Everywhere;
			set => Settings.ConversationsMode = value.ToString().ToLowerInvariant();
		}

		public static MainToolbarAlignment ToolbarAlignment_Main
		{
			get => ParseAlignment(Settings.ToolbarAlignmentMain);
			set => Settings.ToolbarAlignmentMain = value.ToString().ToLowerInvariant();
		}

		public static MainToolbarAlignment ToolbarAlignment_Other
		{
			get => ParseAlignment(Settings.ToolbarAlignmentOther);
			set => Settings.ToolbarAlignmentOther = value.ToString().ToLowerInvariant();
		}

		private static MainToolbarAlignment ParseAlignment(string value)
			=> string.Equals(value, "left", StringComparison.OrdinalIgnoreCase) ? MainToolbarAlignment.Left : MainToolbarAlignment.Center;

		/// <summary>
		/// The folder the last save or export dialog used. A file name given to it keeps only its
		/// folder.
		/// </summary>
		public static string LastSaveDirectory
		{
			get => Settings.GetValue("LastSaveDirectory", string.Empty);
			set => Settings.SetValue("LastSaveDirectory", string.IsNullOrEmpty(value) || Directory.Exists(value) ? value : Path.GetDirectoryName(value));
		}

		/// <summary>
		/// The profile's data folder.
		/// </summary>
		public static string DefaultDBLocation => Program.DbLocation;

		public static bool AutomaticArchivingEnabled
		{
			get => Settings.AutomaticArchivingEnabled;
			set => Settings.AutomaticArchivingEnabled = value;
		}

		public static bool AskBeforeArchiving
		{
			get => Settings.AskBeforeArchiving;
			set => Settings.AskBeforeArchiving = value;
		}

		/// <summary>Days.</summary>
		public static int ArchiveOlderThan => Settings.ArchiveOlderThan;

		/// <summary>Days between automatic runs.</summary>
		public static int ArchivingInterval => Settings.ArchivingInterval;

		/// <summary>
		/// When the last archiving run finished (UTC), stored as ticks.
		/// </summary>
		public static DateTime LastArchivingCompleted
		{
			get => new DateTime(Settings.LastArchivingCompleted, DateTimeKind.Utc);
			set => Settings.LastArchivingCompleted = value.ToUniversalTime().Ticks;
		}

		/// <summary>
		/// One further time zone the calendar's hours panel shows beside the primary one: its system
		/// id, the label to show and whether it is switched on.
		/// </summary>
		public sealed class CalendarOtherTimeZone
		{
			public string Id { get; set; }

			public string Label { get; set; }

			public bool Enabled { get; set; } = true;
		}

		/// <summary>
		/// The further time zones stored as JSON in <see cref="RenriVel.Settings.Settings.CalendarOtherTimeZonesJson"/>;
		/// an empty or unreadable value gives none.
		/// </summary>
		public static System.Collections.Generic.List<CalendarOtherTimeZone> LoadCalendarOtherTimeZones(global::RenriVel.Settings.Settings settings)
		{
			string json = settings.CalendarOtherTimeZonesJson;
			if (string.IsNullOrWhiteSpace(json))
				return new System.Collections.Generic.List<CalendarOtherTimeZone>();

			try
			{
				return System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.List<CalendarOtherTimeZone>>(json,
					new System.Text.Json.JsonSerializerOptions { PropertyNameCaseInsensitive = true }) ?? new System.Collections.Generic.List<CalendarOtherTimeZone>();
			}
			catch (System.Text.Json.JsonException)
			{
				return new System.Collections.Generic.List<CalendarOtherTimeZone>();
			}
		}
	}
}
