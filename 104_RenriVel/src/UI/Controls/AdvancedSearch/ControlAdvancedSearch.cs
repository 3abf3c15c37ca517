/*
 * Builds and edits a search query string through a grid of condition rows. Each row pairs a label
 * with a value control chosen by the condition's value type, and a folder combo box picks which
 * folders the query covers. Assigning QueryText tokenizes the text with QueryTextConverter, reuses
 * or adds one row per condition and fills each value control. Editing a control rebuilds that
 * row's cached fragment, and reading QueryText joins the fragments back into one string. Row
 * changes run between BeginUpdate and EndUpdate, which hold back QueryChanged and
 * PreferredHeightChanged until the outermost call ends; SearchItemType and culture changes reload
 * conditions, rows and folder choices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Common.UI.Controls.MonthCalendar;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.UI.Controls.SettingsControls;
using RenriVel.Mail.Classification.Query;
using RenriVel.Resources.Storage.Application;
using RenriVel.Resources.Storage.Query;
using RenriVel.Resources.UI;
using RenriVel.Schedule;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Schedule.Query;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.Chat;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Forms;
using RenriVel.UI.Themes;
using RenriVel.Utils;

using Microsoft.Win32;

using DateTimePicker = RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker;

#nullable enable

namespace RenriVel.UI.Controls.AdvancedSearch
{
	/// <summary>
	/// Hosts the condition rows inside tableMainLayout. activeControlSets lists the rows in the
	/// same order as their table rows, and removeRow relies on that order when it shifts later rows
	/// up.
	/// </summary>
	public class ControlAdvancedSearch : AutomationViewUserControl
	{
		/// <summary>
		/// Says which address row ensureProperMailFieldsInComposer keeps: From or Recipients for
		/// mail, and None for other item types.
		/// </summary>
		private enum EmailFieldType
		{
			None,
			From,
			Recipients,
			Email
		}

		/// <summary>
		/// Raised through OnQueryChanged, which holds it back while an update is open and fires it
		/// once from EndUpdate.
		/// </summary>
		public event EventHandler? QueryChanged;

		/// <summary>
		/// Raised only when QueryOk actually changes value.
		/// </summary>
		public event EventHandler? QueryOkChanged;

		/// <summary>
		/// Raised when rows are added or removed so a host can resize. EndUpdate raises it only if
		/// the row count differs from the count taken at the outermost BeginUpdate.
		/// </summary>
		public event EventHandler? PreferredHeightChanged;

		private bool showFolderSelection = true;

		/// <summary>
		/// Backing field of SearchItemType. reloadComboBoxFolder reads it directly to decide which
		/// folder choices to offer.
		/// </summary>
		private ItemType itemType;

		/// <summary>
		/// Folders the host marks as current. When the list is non-empty, the current-folder
		/// entries appear in the combo box, and CurrentAccountScope can infer a single account from
		/// them.
		/// </summary>
		private readonly List<Folder> currentFolders = new();

		/// <summary>
		/// Folders picked in the custom-selection dialog. While this list is empty, a Custom
		/// restriction is turned back into AllFolders.
		/// </summary>
		private readonly List<Folder> selectedFolders = new();

		/// <summary>
		/// Set while the QueryTextAndFolders setter runs, so a nested assignment through it is
		/// ignored.
		/// </summary>
		private bool updatingQuery;

		/// <summary>
		/// Set while code selects a combo box item itself. comboBoxFolder_SelectedIndexChanged then
		/// does not treat the change as a user choice and does not open dialogs.
		/// </summary>
		private bool updatingRestriction;

		/// <summary>
		/// Becomes true after the first FolderRestriction assignment. OnLoad applies the default
		/// restriction only if nothing set one before.
		/// </summary>
		private bool restrictionInitialized;

		/// <summary>
		/// Last restriction applied. FolderRestriction returns it only when the combo box has no
		/// FolderRestrictionMenuItem selected.
		/// </summary>
		private FolderRestrictionType folderRestriction;

		/// <summary>
		/// Restriction captured when the drop-down opens, so the selection handler can tell that
		/// the user picked CurrentAccount while it was already active. It is cleared after each
		/// selection.
		/// </summary>
		private FolderRestrictionType? folderRestrictionBeforeDropDown;

		/// <summary>
		/// Configuration UID of an account chosen explicitly for the CurrentAccount scope. Null
		/// means the account is inferred from currentFolders.
		/// </summary>
		private string? currentAccountConfigurationId;

		/// <summary>
		/// Carried in from QueryTextAndFolders, handed to CurrentAccountScope.GetFolders, and
		/// carried back out; no control in this class edits it.
		/// </summary>
		private bool includeTrashAndSpam;

		private bool queryOk = true;

		/// <summary>
		/// Live rows in table order. Each entry owns its key label and value control, and both are
		/// disposed when the row is removed.
		/// </summary>
		private readonly List<InputControlSet> activeControlSets = new();

		/// <summary>
		/// Conditions offered in the Choose fields menu. reloadAvailableItems rebuilds this list
		/// from allConditions and keeps the text condition at the top.
		/// </summary>
		private readonly List<IComposedConditionItem> availableConditions = new();

		/// <summary>
		/// Shows the emoji picker balloon for Emoji rows; it is disposed together with components.
		/// </summary>
		private readonly BalloonManager balloonManager;

		/// <summary>
		/// Holds the string from buildQuery, or the text last assigned to QueryText. Any value
		/// control change sets it to null, so the next read rebuilds it.
		/// </summary>
		private string? cachedQuery;

		/// <summary>
		/// Every condition for the current item type, with a negated copy inserted right after each
		/// flag condition that has one.
		/// </summary>
		private List<IComposedConditionItem>? allConditions;

		/// <summary>
		/// Pairs of a negated condition and its original. Choosing one of them from the menu
		/// removes a row that holds the other.
		/// </summary>
		private List<List<IComposedConditionItem>>? exclusiveConditions;

		/// <summary>
		/// Date conditions grouped by their joined database keys, keeping only groups of two or
		/// more. The LINQ query is built lazily over allConditions.
		/// </summary>
		private IEnumerable<IGrouping<string, IComposedConditionItem>>? dateConditionPairs;

		/// <summary>
		/// Accounts whose tags, chat contacts and emoji feed the value controls. It stays null
		/// until set, and TagAccounts reads it as an empty set meanwhile.
		/// </summary>
		private ISet<IAccount>? tagAccounts;

		/// <summary>
		/// Nesting depth of BeginUpdate calls; events are held back while it is above zero.
		/// </summary>
		private int updating;

		/// <summary>
		/// Records that OnQueryChanged was called during an update, so EndUpdate raises
		/// QueryChanged exactly once.
		/// </summary>
		private bool updated;

		/// <summary>
		/// True while QueryText loads text into the controls. During that time refreshSubquery
		/// neither marks rows as edited nor rebuilds their caches.
		/// </summary>
		private bool loading;

		/// <summary>
		/// True while culture-dependent value controls are refilled. control_ValueChanged ignores
		/// the events raised meanwhile.
		/// </summary>
		private bool changingCulture;

		/// <summary>
		/// Set at the end of OnLoad. From then on, scalePaddingsAndMargins scales the padding and
		/// margins of newly created row controls.
		/// </summary>
		private bool controlLoaded;

		/// <summary>
		/// Row count taken at the outermost BeginUpdate. EndUpdate compares against it to decide
		/// whether to raise PreferredHeightChanged.
		/// </summary>
		private int rowsBeforeUpdate;

		private IContainer? components;

		private Panel panelSplitter = null!;

		private TableLayoutPanelEx tableMainLayout = null!;

		private SingleLineRightAlignedLabel labelFolder = null!;

		private ComboBoxWithDataGrid comboBoxFolder = null!;

		private ControlCheckBox checkIncludeArchive = null!;

		private ScrollPanel panelMain = null!;

		private SingleLineLinkLabel linkLabel_ChooseFields = null!;

		private ContextMenuStripEx contextMenu_Fields = null!;

		public ControlAdvancedSearch()
		{
			InitializeComponent();

			comboBoxFolder.BeforeDropDown += ComboBoxFolder_BeforeDropDown;
			Clear();
			clearItems();

			balloonManager = new BalloonManager(this);

			if (!UIUtils.DesignMode)
			{
				// A culture change relabels conditions, menus and value controls. The handler is
				// removed again in Dispose.
				CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;

				// The splitter takes its line color from the active theme, replacing the
				// designer's ControlDark.
				panelSplitter.BackColor = ThemeManager.Instance.GetActiveTheme(this).LightLine;
			}
		}

		/// <summary>
		/// The culture handler is removed even when disposing is false, so CultureChanger.Instance
		/// no longer refers to this control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// balloonManager is disposed only together with components, which
				// InitializeComponent always creates.
				balloonManager.Dispose();
				components.Dispose();
			}

			CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;

			base.Dispose(disposing);
		}

		/// <summary>
		/// Order matters here. Conditions are rebuilt first, then the lists derived from them.
		/// Next, existing rows take the new condition objects and labels. Last, the value controls
		/// refill their localized items.
		/// </summary>
		private void CultureChanger_CultureChanged(object? sender, EventArgs e)
		{
			reloadAllConditions();
			reloadAvailableItems();
			reloadComboBoxFolder();
			reloadContextMenuItems();
			reloadConditionsForControls();
			reloadLocalizedValueControls();
		}

		public void Clear()
		{
			currentAccountConfigurationId = null;
			includeTrashAndSpam = false;
			// This loads an empty query and passes an empty folder list. If the value is not a
			// current-account scope, that list selects Custom. The FolderRestriction setter then
			// falls back to AllFolders because no folder is selected.
			QueryTextAndFolders = new QueryTextAndFolders(string.Empty, new List<Folder>(), IncludeArchive);
		}

		/// <summary>
		/// Assigning an equal sequence does nothing. A different sequence rebuilds the folder combo
		/// box and reapplies the default restriction, because the current-folder entries exist only
		/// while the list is non-empty.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<Folder> CurrentFolders
		{
			get
			{
				return currentFolders.AsReadOnly();
			}

			set
			{
				if (!folderListEquals(currentFolders, value))
				{
					currentFolders.Clear();
					currentFolders.AddRange(value);
					reloadComboBoxFolder();
					folderRestrictionSelectDefault();
				}
			}
		}

		/// <summary>
		/// Reading builds the string from the row caches once and keeps it until a value changes.
		/// Writing stores the text as the cache and loads it into rows with loading set, so rows
		/// filled from text are not marked as edited.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string QueryText
		{
			get
			{
				if (cachedQuery == null)
				{
					cachedQuery = buildQuery();
				}

				return cachedQuery;
			}

			[param: AllowNull]
			set
			{
				// The assigned text itself becomes the cache. Reading QueryText right after an
				// assignment therefore returns that text unchanged, not a rebuilt form, until a
				// control raises a change.
				cachedQuery = value;

				loading = true;
				{
					loadQuery(cachedQuery);
				}
				loading = false;
			}
		}

		/// <summary>
		/// Hides or shows the folder label, combo box and splitter together. The include-archive
		/// check box keeps its own visibility rule.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowFolderSelection
		{
			get
			{
				return showFolderSelection;
			}

			set
			{
				showFolderSelection = value;
				labelFolder.Visible = comboBoxFolder.Visible = panelSplitter.Visible = value;
			}
		}

		/// <summary>
		/// Archive inclusion is offered for mail only.
		/// </summary>
		private void refreshIncludeArchiveVisibility()
		{
			checkIncludeArchive.Visible = itemType == ItemType.Mail;
		}

		/// <summary>
		/// Reading canonicalizes QueryText for the item type and pairs it with the folders the
		/// restriction resolves to. The explicit account id is included only under CurrentAccount.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public QueryTextAndFolders QueryTextAndFolders
		{
			get
			{
				return new QueryTextAndFolders(QueryTextConverter.CanonicalSearch(QueryText, SearchItemType, Program.CategoryManager), ActiveQueryFolders, IncludeArchive, includeTrashAndSpam) { CurrentAccountConfigurationId = FolderRestriction == FolderRestrictionType.CurrentAccount ? currentAccountConfigurationId : null };
			}
			set
			{
				// Re-entry guard: an assignment made while this one is running is dropped.
				if (!updatingQuery)
				{
					if (value == null)
					{
						throw new ArgumentNullException();
					}

					// The account id is stored before SelectedFolders, because that setter
					// rebuilds the combo box and uses the id for the CurrentAccount entry and its
					// label. FolderRestriction then selects within the rebuilt list.
					updatingQuery = true;
					{
						QueryText = value.Text;
						currentAccountConfigurationId = value.CurrentAccountConfigurationId;
						includeTrashAndSpam = value.IncludeTrashAndSpam;
						SelectedFolders = value.IsCurrentAccountScope ? Array.Empty<Folder>() : value.Folders;
						// A current-account scope wins. Otherwise null folders mean AllFolders,
						// and any list, even an empty one, means Custom; the setter turns Custom
						// into AllFolders when no folder is selected.
						FolderRestriction = value.IsCurrentAccountScope
							? FolderRestrictionType.CurrentAccount
							: (value.Folders == null ? FolderRestrictionType.AllFolders : FolderRestrictionType.Custom);
						IncludeArchive = value.IncludeArchive;
					}
					updatingQuery = false;

					// Tag accounts follow the final restriction, so the category and contact
					// controls list matching accounts.
					SetTagAccountsOnRestriction();

					OnQueryChanged(new EventArgs());
				}
			}
		}

		/// <summary>
		/// Any DummyAccount in the assigned set widens it to every account of
		/// Program.AccountManager. Each assignment pushes the accounts to the category and contact
		/// rows through UpdateAccounts.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ISet<IAccount> TagAccounts
		{
			[return: NotNull]
			get
			{
				return tagAccounts ?? new HashSet<IAccount>();
			}
			set
			{
				if (value != null && value.Any(a => a is DummyAccount))
				{
					tagAccounts = Program.AccountManager.AllAccounts.ToHashSet();
				}
				else
				{
					tagAccounts = value;
				}

				UpdateAccounts();
			}
		}

		/// <summary>
		/// Only the first Category row is updated. Its current selection is passed back in so it
		/// survives the new source.
		/// </summary>
		public void UpdateAccounts()
		{
			InputControlSet? tagControlSet = activeControlSets.FirstOrDefault(c => c.Condition.ValueType == ConditionValueType.Category);

			if (tagControlSet != null)
			{
				var accounts = TagAccounts;
				ComboBoxCategory tagControl = (ComboBoxCategory)tagControlSet.ValueControl;

				tagControl.SetAccountsAsSource(accounts, tagControl.AllSelectedItemsNotNull, SearchItemType);
			}

			// All returns true on an empty set. With no tag accounts, isChat is therefore true
			// while chatAccount is null, and the provider falls back to
			// Program.EmailSuggestionProvider.
			bool isChat = TagAccounts?.All(a => a is IIMAccount) ?? false;
			IIMAccount? chatAccount = TagAccounts?.FirstOrDefault() as IIMAccount;

			foreach (var chatControlSet in activeControlSets.Where(c => c.ValueControl is ControlContactTextBox))
			{
				var chatControl = (ControlContactTextBox)chatControlSet.ValueControl;

				// Contact boxes without a suggestions contact type keep their email behavior.
				if (!chatControl.SuggestionsContactType.HasValue)
				{
					continue;
				}

				chatControl.ShowRecipientsHistory = !isChat;
				chatControl.ExpandDistributionList = isChat ? ControlContactTextBox.ExpandDistributionListOption.No : ControlContactTextBox.ExpandDistributionListOption.Yes;
				chatControl.ShowExpandableDistributionLists = !isChat;
				chatControl.UseShortNames = isChat;
				chatControl.ShowChatContacts = isChat;

				// Chat suggestions come from the first folder of the first tag account's contact
				// home set.
				chatControl.SuggestionProvider = isChat && chatAccount != null
					? new ChatContactSuggestionProvider(chatAccount.GetHomeSet(FolderType.Contact).First(), chatControl.SuggestionsContactType, null, OnlineStatusLocalizer.Instance)
					: Program.EmailSuggestionProvider;
			}
		}

		/// <summary>
		/// Outside an update this fires QueryChanged at once. Inside an update it only sets
		/// updated, and EndUpdate calls back here when the depth returns to zero.
		/// </summary>
		protected void OnQueryChanged(EventArgs e)
		{
			if (updating == 0)
			{
				updated = false;
				QueryChanged?.Invoke(this, e);
			}
			else
			{
				updated = true;
			}
		}

		public bool QueryOk
		{
			get
			{
				return queryOk;
			}

			private set
			{
				if (queryOk != value)
				{
					queryOk = value;

					OnQueryOkChanged(new EventArgs());
				}
			}
		}

		protected void OnQueryOkChanged(EventArgs e)
		{
			QueryOkChanged?.Invoke(this, e);
		}

		/// <summary>
		/// A new type refreshes archive visibility (only once the handle exists; OnLoad does it
		/// otherwise), then the folder choices, then every row via searchItemTypeChanged. Setting
		/// the same type does nothing.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemType SearchItemType
		{
			get
			{
				return itemType;
			}
			set
			{
				if (itemType != value)
				{
					itemType = value;
					if (IsHandleCreated)
					{
						refreshIncludeArchiveVisibility();
					}
					reloadComboBoxFolder();
					searchItemTypeChanged();
				}
			}
		}

		/// <summary>
		/// Backed by the check box state; only a different value is written to it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IncludeArchive
		{
			get
			{
				return checkIncludeArchive.Checked;
			}
			set
			{
				if (checkIncludeArchive.Checked != value)
				{
					checkIncludeArchive.Checked = value;
				}
			}
		}

		/// <summary>
		/// Assigning null leaves an empty selection. Each assignment rebuilds the combo box so the
		/// Custom entry lists the folder names.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<Folder> SelectedFolders
		{
			get
			{
				return selectedFolders.AsReadOnly();
			}
			[param: AllowNull]
			set
			{
				selectedFolders.Clear();

				if (value != null)
				{
					selectedFolders.AddRange(value);
				}

				reloadComboBoxFolder();
			}
		}

		/// <summary>
		/// The getter prefers the selected combo box item over the stored field. The setter selects
		/// the matching item under updatingRestriction. If the value is Custom with no selected
		/// folders, or has no item in the list, it selects the first item and stores AllFolders.
		/// </summary>
		[DefaultValue(FolderRestrictionType.AllFolders)]
		public FolderRestrictionType FolderRestriction
		{
			get
			{
				if (comboBoxFolder.SelectedItem is FolderRestrictionMenuItem selectedRestriction)
				{
					return selectedRestriction.FolderRestriction;
				}

				return folderRestriction;
			}
			set
			{
				folderRestriction = value;

				// An empty list is filled first so the loop below has items to match. The nested
				// reloadComboBoxFolder ends by calling this setter with the field just stored, and
				// by then the list is no longer empty.
				if (comboBoxFolder.Items.Count == 0)
				{
					reloadComboBoxFolder();
				}

				bool itemFound = false;
				foreach (FolderRestrictionMenuItem i in comboBoxFolder.Items)
				{
					if (i.FolderRestriction == value)
					{
						updatingRestriction = true;
						// Example: Custom with no folders picked selects index 0, which
						// reloadComboBoxFolder always fills with AllFolders.
						if (selectedFolders.Count == 0 && i.FolderRestriction == FolderRestrictionType.Custom)
						{
							comboBoxFolder.SelectedIndex = 0;
							folderRestriction = FolderRestrictionType.AllFolders;
						}
						else
						{
							comboBoxFolder.SelectedItem = i;
						}
						updatingRestriction = false;
						itemFound = true;

						break;
					}
				}
				// Example: CurrentFolder requested while currentFolders is empty has no entry, so
				// AllFolders at index 0 is selected.
				if (!itemFound && comboBoxFolder.Items.Count > 0)
				{
					updatingRestriction = true;
					comboBoxFolder.SelectedIndex = 0;
					updatingRestriction = false;
					folderRestriction = FolderRestrictionType.AllFolders;
				}

				restrictionInitialized = true;
			}
		}

		/// <summary>
		/// Returns the folders the query runs over. For CurrentAccount, these are the compatible
		/// folders of the selected account, or an empty list when no account resolves. Otherwise
		/// QueryTextConverter resolves the restriction against the current and selected folders.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Folder> ActiveQueryFolders
		{
			get
			{
				if (FolderRestriction == FolderRestrictionType.CurrentAccount)
				{
					IAccountWithFolder? account = GetSelectedCurrentAccount();
					return account == null ? new List<Folder>() : CurrentAccountScope.GetFolders(account, SearchItemType, includeTrashAndSpam).ToList();
				}

				bool undefinedRestriction;
				return QueryTextConverter.GetFoldersFromRestrictionType(FolderRestriction, CurrentFolders, SelectedFolders, SearchItemType, out undefinedRestriction);
			}
		}

		/// <summary>
		/// AllFolders uses every account. Any other restriction uses the root accounts that own the
		/// active folders, so an empty folder list leaves no tag accounts.
		/// </summary>
		private void SetTagAccountsOnRestriction()
		{
			if (FolderRestriction == FolderRestrictionType.AllFolders)
			{
				TagAccounts = Program.AccountManager.AllAccounts.ToHashSet();
			}
			else
			{
				TagAccounts = ActiveQueryFolders?.Select(f => f.Account.GetRootAccount()).ToHashSet() ?? new HashSet<IAccount>();
			}
		}

		/// <summary>
		/// Rebuilds the folder list and archive visibility now that the handle exists. The settings
		/// default is applied only if no restriction was set before load, and scaling is switched
		/// on for rows added later.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			reloadComboBoxFolder();
			refreshIncludeArchiveVisibility();

			if (!UIUtils.DesignMode && !restrictionInitialized)
			{
				folderRestrictionSelectDefault();
			}

			controlLoaded = true;
		}

		/// <summary>
		/// Compares in order, item by item, using Equals. For example, [A, B] against [B, A]
		/// differs at the first pair and returns false. A null other list equals only an empty
		/// current list.
		/// </summary>
		private static bool folderListEquals(List<Folder> currentFolders, IEnumerable<Folder>? otherFolders)
		{
			if (otherFolders == null)
			{
				return currentFolders.Count == 0;
			}

			using (var e1 = currentFolders.GetEnumerator())
			using (var e2 = otherFolders.GetEnumerator())
			{
				while (true)
				{
					bool movedFirst = e1.MoveNext();
					bool movedSecond = e2.MoveNext();

					// One sequence ended before the other, so the lengths differ.
					if (movedFirst != movedSecond)
					{
						return false;
					}

					if (!movedFirst)
					{
						return true;
					}

					if (!Equals(e1.Current, e2.Current))
					{
						return false;
					}
				}
			}
		}

		/// <summary>
		/// Reacts to a user choice. Custom opens the folder picker, CurrentAccount may open the
		/// account picker, and tag accounts are recomputed last.
		/// </summary>
		private void comboBoxFolder_SelectedIndexChanged(object? sender, EventArgs e)
		{
			if (updatingRestriction)
			{
				return;
			}

			FolderRestrictionType restriction = ((FolderRestrictionMenuItem)comboBoxFolder.SelectedItem!).FolderRestriction;
			// This is computed before the drop-down snapshot is cleared, because re-choosing an
			// already active CurrentAccount is itself a reason to prompt.
			bool needsCurrentAccountSelection = restriction == FolderRestrictionType.CurrentAccount &&
				ShouldPromptForCurrentAccountSelection(folderRestrictionBeforeDropDown == FolderRestrictionType.CurrentAccount);
			folderRestrictionBeforeDropDown = null;

			// Stored before any dialog opens, so the FolderRestriction getter and
			// reloadComboBoxFolder keep this choice.
			folderRestriction = restriction;

			if (restriction == FolderRestrictionType.Custom)
			{
				// The dialog starts from the current selection. On OK, the new folders replace it
				// and the combo box is rebuilt so the Custom entry names them.
				using (formSelectFolder formSelectFolder = new(formSelectFolder.FormSelectFolderOptions.CreateForFolders(SearchItemType) with
				{
					ShowReadOnlyAccounts = true
				}))
				{
					formSelectFolder.SelectedFolders = selectedFolders;

					if (formSelectFolder.ShowDialog() == DialogResult.OK)
					{
						selectedFolders.Clear();
						selectedFolders.AddRange(formSelectFolder.SelectedFolders);

						reloadComboBoxFolder();
					}

					// Cancelling with nothing selected, or confirming an empty selection, returns
					// to AllFolders.
					if (selectedFolders.Count == 0)
					{
						FolderRestriction = FolderRestrictionType.AllFolders;
					}
				}
			}

			if (needsCurrentAccountSelection)
			{
				// Saved so a cancelled prompt can restore the earlier account.
				string? previousCurrentAccountConfigurationId = currentAccountConfigurationId;

				if (TrySelectCurrentAccount())
				{
					// Only a different account needs a rebuilt list, because the entry's label
					// shows the stored account name.
					if (currentAccountConfigurationId != previousCurrentAccountConfigurationId)
					{
						reloadComboBoxFolder();
					}
				}
				else if (previousCurrentAccountConfigurationId == null && currentFolders.Count == 0)
				{
					// The prompt was cancelled with no earlier account and no current folders, so
					// nothing can define the current account and the scope falls back to all
					// folders.
					FolderRestriction = FolderRestrictionType.AllFolders;
				}
				else
				{
					// The prompt was cancelled while an account or current folders still define
					// the scope, so the earlier id is kept and the list is rebuilt.
					currentAccountConfigurationId = previousCurrentAccountConfigurationId;
					reloadComboBoxFolder();
				}
			}

			SetTagAccountsOnRestriction();
		}

		/// <summary>
		/// Snapshot taken as the list opens; the next selection change reads it once.
		/// </summary>
		private void ComboBoxFolder_BeforeDropDown(object? sender, EventArgs e)
		{
			folderRestrictionBeforeDropDown = FolderRestriction;
		}

		protected void OnPreferredHeightChanged(EventArgs e)
		{
			PreferredHeightChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Gets the width the first column would like to have.
		/// </summary>
		/// <returns>Preferred width.</returns>
		public int GetPreferredSizeForFirstColumn()
		{
			// Measures each first-column control with unlimited space and adds its horizontal
			// margin, and the widest result wins. It pairs with SetFirstColumnWidth, which fixes
			// column 0 to a given width.
			var controls1stColumn = new List<Control>();
			foreach (Control control in tableMainLayout.Controls)
			{
				if (tableMainLayout.GetColumn(control) == 0)
				{
					controls1stColumn.Add(control);
				}
			}

			return controls1stColumn.Max(c => c.GetPreferredSize(new Size(int.MaxValue, int.MaxValue)).Width + c.Margin.Horizontal);
		}

		/// <summary>
		/// Switches column 0 to an absolute width inside a suspended layout, so the table lays out
		/// once on resume.
		/// </summary>
		public void SetFirstColumnWidth(int width)
		{
			tableMainLayout.SuspendLayout();
			tableMainLayout.ColumnStyles[0].SizeType = SizeType.Absolute;
			tableMainLayout.ColumnStyles[0].Width = width;
			tableMainLayout.ResumeLayout(true);
		}

		/// <summary>
		/// Calls nest, and only the outermost one records the row count and suspends the table
		/// layout. For example, loadQuery opens one update, and each addRow inside it opens and
		/// closes a nested one with no side effects.
		/// </summary>
		private void BeginUpdate()
		{
			if (updating++ == 0)
			{
				rowsBeforeUpdate = activeControlSets.Count;

				tableMainLayout.SuspendLayout();
			}
		}

		/// <summary>
		/// The outermost call resumes layout and raises QueryChanged if one was held back. It also
		/// raises PreferredHeightChanged if rows were added or removed in between.
		/// </summary>
		private void EndUpdate()
		{
			if (--updating == 0)
			{
				tableMainLayout.ResumeLayout();

				if (updated)
				{
					OnQueryChanged(new EventArgs());
				}

				if (rowsBeforeUpdate != activeControlSets.Count)
				{
					OnPreferredHeightChanged(new EventArgs());
				}
			}
		}

		/// <summary>
		/// Matching rows are collected first so activeControlSets is not changed while it is being
		/// enumerated. With emptyOnly, rows that hold a value are kept.
		/// </summary>
		private void RemoveCondition(IComposedConditionItem condition, bool emptyOnly)
		{
			var setsToRemove = new List<InputControlSet>();
			foreach (var controlSet in activeControlSets)
			{
				if (controlSet.Condition.EqualsConditions(condition) && (!emptyOnly || isEmptyValue(controlSet)))
				{
					setsToRemove.Add(controlSet);
				}
			}

			BeginUpdate();

			foreach (var controlSet in setsToRemove)
			{
				removeRow(controlSet);
			}

			EndUpdate();
		}

		private void RemoveAll()
		{
			BeginUpdate();

			// Iterates over a copy because removeRow removes entries from activeControlSets.
			foreach (var controlSet in activeControlSets.ToList())
			{
				removeRow(controlSet);
			}

			EndUpdate();
		}

		/// <summary>
		/// Ignores proposedSize. Width is 450, and height reaches the bottom of the Choose fields
		/// link plus its margin and the control's padding, capped at 600; both limits go through
		/// ScaleUtils.Scale once the handle exists.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			int width = IsHandleCreated ? ScaleUtils.Scale(this, 450) : 450;
			int height = linkLabel_ChooseFields.Bounds.Bottom + linkLabel_ChooseFields.Margin.Bottom + Padding.Vertical;
			var size = new Size(width, height);

			if (IsHandleCreated)
			{
				size.Height = Math.Min(size.Height, ScaleUtils.Scale(this, 600));
			}
			else
			{
				size.Height = Math.Min(size.Height, 600);
			}

			return size;
		}

		/// <summary>
		/// A negated condition shares its keys with the original, so both conditions must also
		/// agree on being NegateConditionItem to count as equal.
		/// </summary>
		private bool EqualConditions(IComposedConditionItem condition1, IComposedConditionItem condition2)
		{
			bool firstNegated = condition1 is NegateConditionItem;
			bool secondNegated = condition2 is NegateConditionItem;

			return firstNegated == secondNegated && condition1.EqualsConditions(condition2);
		}

		/// <summary>
		/// Ticks each menu entry whose condition already has a row, then opens the menu just below
		/// the link.
		/// </summary>
		private void linkLabel_ChooseFields_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
		{
			foreach (ToolStripMenuItem item in contextMenu_Fields.Items)
			{
				item.Checked = activeControlSets.Any(acs => EqualConditions(acs.Condition, (item.Tag as IComposedConditionItem)!));
			}

			contextMenu_Fields.Show(linkLabel_ChooseFields, new Point(0, linkLabel_ChooseFields.Height));
		}

		/// <summary>
		/// Marker type for the inverted flag conditions built by RewriteConditionItemByValue.
		/// loadSubQuery and buildSubQuery invert the toggle state for it.
		/// </summary>
		private class NegateConditionItem : ConditionItem
		{
			public NegateConditionItem(bool active, string keyDB, string key, string name, string description, ItemType itemType, ConditionValueType valueType, ulong flag)
				: base(active, keyDB, key, name, description, itemType, valueType, flag)
			{
			}
		}

		#region "Requires separated dates"

		/// <summary>
		/// Date condition that writes up to two separate conditions, found in DateConditions by the
		/// keys in beforeAfterKeys that contain after and before.
		/// </summary>
		private class DateWithinConditionItem : ConditionItem
		{
			private readonly IList<IComposedConditionItem> DateConditions;
			private readonly IEnumerable<string> beforeAfterKeys;

			public bool IsBirthday { get; init; }

			public DateWithinConditionItem(IList<IComposedConditionItem> dateConditions, string keyDB, string key, string name, string description, ItemType itemType,
				ConditionValueType valueType, ulong flag, ulong parameterTag, bool addQuotes, IEnumerable<string> beforeAfterKeys)
				: base(true, keyDB, key, name, description, itemType, valueType, flag, parameterTag)
			{
				DateConditions = dateConditions;
				this.beforeAfterKeys = beforeAfterKeys;
				AddQuotes = addQuotes;
			}

			/// <summary>
			/// Example: with dates F and T, this appends the after condition's key, a colon and F,
			/// then a space and the before condition's key, a colon and T. An empty date or a
			/// missing condition leaves its part out.
			/// </summary>
			public void AppendCondition(StringBuilder builder, string? fromDate, string? toDate)
			{
				string? beforeKey = beforeAfterKeys.FirstOrDefault(k => k != null && k.Contains("before"));
				string? afterKey = beforeAfterKeys.FirstOrDefault(k => k != null && k.Contains("after"));

				var afterCondition = DateConditions.FirstOrDefault(c => c.Keys.Contains(afterKey));
				var beforeCondition = DateConditions.FirstOrDefault(c => c.Keys.Contains(beforeKey));

				if (afterCondition != null && !string.IsNullOrEmpty(fromDate))
				{
					QueryTextConverter.AppendConditionKey(builder, afterCondition);
					builder.Append(':');
					builder.Append(fromDate);
				}

				if (beforeCondition != null && !string.IsNullOrEmpty(toDate))
				{
					if (builder.Length > 0)
					{
						builder.Append(' ');
					}

					QueryTextConverter.AppendConditionKey(builder, beforeCondition);
					builder.Append(':');
					builder.Append(toDate);
				}
			}
		}

		#endregion

		/// <summary>
		/// A checked item removes its row. An unchecked item first removes rows holding the other
		/// member of its exclusive pair, then adds a row; for example, picking the negated
		/// attachment toggle replaces a plain attachment row.
		/// </summary>
		private void contextMenu_Fields_ItemClicked(object? sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem is ToolStripMenuItem item)
			{
				if (item.Checked)
				{
					var affectedSet = activeControlSets.FirstOrDefault(set => EqualConditions(set.Condition, (IComposedConditionItem)item.Tag!));
					if (affectedSet != null)
					{
						removeRow(affectedSet);
					}
				}
				else
				{
					var clickedCondition = (IComposedConditionItem)item.Tag!;

					// Remove exclusive conditions
					foreach (var exConditionGroup in exclusiveConditions!)
					{
						if (exConditionGroup.Contains(clickedCondition))
						{
							foreach (var exCondition in exConditionGroup)
							{
								if (exCondition != clickedCondition)
								{
									var affectedSet = activeControlSets.FirstOrDefault(set => EqualConditions(set.Condition, exCondition));
									if (affectedSet != null)
									{
										removeRow(affectedSet);
									}
								}
							}

							break;
						}
					}

					addRow(clickedCondition);
				}
			}
		}

		/// <summary>
		/// Every value control and each of its children carry their InputControlSet in Tag, set by
		/// setTagRecursive. This lets an importance check box inside its panel still find its row.
		/// </summary>
		private void control_ValueChanged(object? sender, EventArgs? e)
		{
			if (changingCulture)
			{
				return;
			}

			// The whole-query cache is dropped even while loading, so the next QueryText read
			// rebuilds from the row caches.
			cachedQuery = null;

			if (sender is Control control && control.Tag is InputControlSet cs)
			{
				refreshSubquery(cs);
			}
		}

		/// <summary>
		/// Outside loading, marks the row as edited and rebuilds its fragment. A
		/// QueryConversionException leaves the row without a fragment and stores the message, which
		/// tableMainLayout_Paint shows as a warning icon.
		/// </summary>
		private void refreshSubquery(InputControlSet controlSet)
		{
			if (!loading)
			{
				controlSet.Edited = true;

				string? oldMessage = controlSet.ErrorMessage;
				try
				{
					controlSet.ErrorMessage = null;
					controlSet.QueryCache = buildSubQuery(controlSet);
				}
				catch (QueryTextConverter.QueryConversionException ex)
				{
					controlSet.QueryCache = null;
					controlSet.ErrorMessage = ex.Message;
				}

				// A classification row gets an explanatory message when the feature is part of the
				// branding but switched off. An earlier conversion message takes precedence.
				if (controlSet.ValueControl is ComboBoxMailClassification && !Program.MailClassificationFeature.Enabled && BrandingUtils.Features.HasFlag(ApplicationFeatures.Classification))
				{
					controlSet.ErrorMessage ??= RenriVel.Mail.Resources.Mail_base.MailClassificationDisabled;
				}

				// Repaints only when the message changed, since the warning icons are drawn in the
				// table's Paint handler.
				if (oldMessage != controlSet.ErrorMessage)
				{
					tableMainLayout.Invalidate();
				}
			}

			// Called even while loading, so QueryChanged still follows, deferred by any open
			// update.
			OnQueryChanged(new EventArgs());
		}

		private void searchItemTypeChanged()
		{
			// Conditions are reloaded first because the later steps read them. Clearing QueryText
			// empties the values and RemoveAll drops every row; the default rows and the mail
			// address row are added afterward.
			reloadAllConditions();
			// Null goes through loadQuery as empty text and leaves cachedQuery null, so the next
			// read rebuilds from the rows.
			QueryText = null!;

			RemoveAll();

			reloadAvailableItems();
			reloadDefaultQueryFields();
			ensureProperMailFieldsInComposer();

			reloadContextMenuItems();
		}

		/// <summary>
		/// Example: applicable conditions [attachment, subject] become [attachment, negated
		/// attachment, subject] when the attachment condition with the value no yields a NotQuery.
		/// That pair then goes into exclusiveConditions.
		/// </summary>
		private void reloadAllConditions()
		{
			if (exclusiveConditions == null)
			{
				exclusiveConditions = new List<List<IComposedConditionItem>>();
			}
			exclusiveConditions.Clear();

			allConditions = QueryTextConverter.GetApplicableConditions(SearchItemType).ToList();

			dateConditionPairs = allConditions.Where(c => c.ValueType == ConditionValueType.Date)
				.GroupBy(c => string.Join(",", c.KeysDB)).Where(g => g.Count() > 1);

			for (int i = 0; i < allConditions.Count; i++)
			{
				var condition = allConditions[i];

				// The probe value no decides, through RewriteConditionItemByValue, whether a
				// condition has a negated form.
				var negation = RewriteConditionItemByValue(condition,
					new QueryTextConverter.ConditionKeysValuesPair(condition.Keys.ToArray(), new[] { new Token(TokenType.Value, "no", 0, new List<int>()) }));
				if (condition != negation)
				{
					exclusiveConditions.Add(new List<IComposedConditionItem>() { negation, condition });
					// The negation goes right after its original, and the index skips past it so
					// it is not probed again.
					allConditions.Insert(i + 1, negation);
					i++;
				}
			}
		}

		/// <summary>
		/// Adds the starting rows for each item type. Each is marked as edited, so loading a query
		/// that does not use a row clears it instead of removing it; item types not listed get no
		/// rows.
		/// </summary>
		private void reloadDefaultQueryFields()
		{
			switch (SearchItemType)
			{
				case ItemType.Mail:
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(Array.Empty<string>(), SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "doesnthave" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "from" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "to" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "subject" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "attachment" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "within" }, SearchItemType), true);
					break;

				case ItemType.Event:
				case ItemType.Task:
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(Array.Empty<string>(), SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "doesnthave" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "tag" }, SearchItemType), true);
					break;

				case ItemType.Contact:
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(Array.Empty<string>(), SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "doesnthave" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "tag" }, SearchItemType), true);
					break;

				case ItemType.Note:
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(Array.Empty<string>(), SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "doesnthave" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "title" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "body" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "tag" }, SearchItemType), true);
					break;

				case ItemType.IndexedAttachment:
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(Array.Empty<string>(), SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "doesnthave" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "filename" }, SearchItemType), true);
					break;

				case ItemType.Chat:
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(Array.Empty<string>(), SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "from" }, SearchItemType), true);
					EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "has" }, SearchItemType), true);
					break;
			}
		}

		/// <summary>
		/// For mail, the From row is kept when no active folder is a Draft, Outbox or Sent folder,
		/// and the recipient row is kept otherwise. For other types both address rows are removed
		/// if empty. The unwanted row is removed before the wanted one is ensured.
		/// </summary>
		private void ensureProperMailFieldsInComposer()
		{
			var emailControlType = EmailFieldType.None;

			if (SearchItemType == ItemType.Mail)
			{
				bool folderContainsSent = true;
				if (ActiveQueryFolders != null)
				{
					foreach (var folder in ActiveQueryFolders)
					{
						if (folder.SpecialType == SpecialFolderType.Draft || folder.SpecialType == SpecialFolderType.Outbox
							|| folder.SpecialType == SpecialFolderType.Sent)
						{
							folderContainsSent = false;
						}
					}
				}

				if (folderContainsSent)
				{
					emailControlType = EmailFieldType.From;
				}
				else
				{
					emailControlType = EmailFieldType.Recipients;
				}
			}

			// Only empty rows are removed, so an address the user typed stays even when the other
			// row is preferred.
			if (emailControlType != EmailFieldType.From)
			{
				RemoveCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "from" }, ItemType.Mail), true);
			}

			if (emailControlType != EmailFieldType.Recipients)
			{
				RemoveCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "recipient" }, ItemType.Mail), true);
			}

			if (emailControlType == EmailFieldType.From)
			{
				EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "from" }, ItemType.Mail), true);
			}

			if (emailControlType == EmailFieldType.Recipients)
			{
				EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "recipient" }, ItemType.Mail), true);
			}
		}

		/// <summary>
		/// The current choice is read before the list is cleared and reapplied at the end through
		/// FolderRestriction. That setter falls back to AllFolders when the rebuilt list no longer
		/// has the entry.
		/// </summary>
		private void reloadComboBoxFolder()
		{
			FolderRestrictionType previousRestriction = FolderRestriction;

			comboBoxFolder.Items.Clear();

			// Indexed attachments get only the all-folders and current-folder entries.
			if (itemType == ItemType.IndexedAttachment)
			{
				comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(Resources.UI.Controls_base.AllFolders, FolderRestrictionType.AllFolders));
				comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(Resources.UI.Controls_base.CurrentFolder, FolderRestrictionType.CurrentFolder));
			}
			else
			{
				comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(Resources.UI.Controls_base.AllFolders, FolderRestrictionType.AllFolders));

				// CurrentAccount is offered for supported types when an account is already stored
				// or at least one compatible account exists.
				if (SupportsCurrentAccountScope(SearchItemType) && (currentAccountConfigurationId != null ||
					CurrentAccountScope.GetCompatibleAccounts(Program.AccountManager, SearchItemType).Count > 0))
				{
					comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(GetCurrentAccountRestrictionText(), FolderRestrictionType.CurrentAccount));
				}

				if (currentFolders.Count > 0)
				{
					comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(Resources.UI.Controls_base.CurrentFolder, FolderRestrictionType.CurrentFolder));
					comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(Resources.UI.Controls_base.CurrentFolderWithSubfolders, FolderRestrictionType.CurrentFolderWithSubfolders));
				}

				// Example: selected folders named Inbox and Projects produce the custom-selection
				// text followed by " (Inbox, Projects)".
				StringBuilder folderSelectionItemBuilder = new(Resources.UI.Controls_base.CustomSelection);
				if (selectedFolders.Count > 0)
				{
					int i = 0;
					foreach (var folder in selectedFolders)
					{
						folderSelectionItemBuilder.Append(i++ == 0 ? " (" : ", ");
						folderSelectionItemBuilder.Append(folder.DisplayName);
					}
					folderSelectionItemBuilder.Append(')');
				}
				comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(folderSelectionItemBuilder.ToString(), FolderRestrictionType.Custom));
			}

			FolderRestriction = previousRestriction;
		}

		/// <summary>
		/// With current folders, or a type that supports CurrentAccount, the saved search range
		/// setting is used, with AllFolders passed to FolderRestrictionText.Get as the fallback.
		/// Otherwise the restriction is AllFolders.
		/// </summary>
		private void folderRestrictionSelectDefault()
		{
			if (currentFolders.Count > 0 || SupportsCurrentAccountScope(SearchItemType))
			{
				FolderRestriction = FolderRestrictionText.Get(Program.Settings.SearchRange, FolderRestrictionType.AllFolders);
			}
			else
			{
				FolderRestriction = FolderRestrictionType.AllFolders;
			}
		}

		private IAccountWithFolder? GetSelectedCurrentAccount()
		{
			// An explicit account wins. Otherwise CurrentAccountScope.TryGetSingleAccount derives
			// one from the current folders, and the result is null when neither resolves.
			return GetExplicitCurrentAccount() ?? (CurrentAccountScope.TryGetSingleAccount(currentFolders, SearchItemType, out var account) ? account : null);
		}

		private IAccountWithFolder? GetExplicitCurrentAccount()
		{
			// Looks up the stored id through Program.TryAccountManager. A missing manager, an
			// unknown id or an account that is not an IAccountWithFolder all give null.
			return currentAccountConfigurationId == null ?
				null :
				Program.TryAccountManager?.GetAccountById(currentAccountConfigurationId) as IAccountWithFolder;
		}

		private string? GetCurrentAccountConfigurationId()
		{
			// Returns the stored id first, otherwise the configuration UID of the inferred
			// account.
			return currentAccountConfigurationId ?? GetSelectedCurrentAccount()?.Configuration.ConfigurationUID;
		}

		private bool HasExplicitCurrentAccountSelection()
		{
			return currentAccountConfigurationId != null;
		}

		/// <summary>
		/// Prompts when the user re-chose an active CurrentAccount, when the stored id no longer
		/// resolves to an account, or when there is neither a stored id nor current folders to
		/// infer one from.
		/// </summary>
		private bool ShouldPromptForCurrentAccountSelection(bool userReselectedCurrentAccount)
		{
			bool invalidExplicitSelection = HasExplicitCurrentAccountSelection() && GetExplicitCurrentAccount() == null;
			bool querySpecificCurrentAccount = !HasExplicitCurrentAccountSelection() && currentFolders.Count == 0;
			return userReselectedCurrentAccount || invalidExplicitSelection || querySpecificCurrentAccount;
		}

		/// <summary>
		/// Shows the account's name, or the raw stored id when that account cannot be found. When
		/// no id is stored, it shows the generic current-account text.
		/// </summary>
		private string GetCurrentAccountRestrictionText()
		{
			string? accountName = HasExplicitCurrentAccountSelection() ? TryGetStoredAccountName() : null;
			return accountName == null ? Resources.UI.Controls_base.ControlSearchFolderCurrentAccount : Resources.UI.Controls_base.Account + " (" + accountName + ")";
		}

		private string? TryGetStoredAccountName()
		{
			return GetExplicitCurrentAccount()?.Configuration.AccountName ?? currentAccountConfigurationId;
		}

		/// <summary>
		/// Opens the folder dialog with only account nodes, limited to accounts compatible with the
		/// item type, and preselects a folder from the current account's event home set. On OK with
		/// an account selected, it stores that account's UID and raises QueryChanged; otherwise it
		/// returns false and changes nothing.
		/// </summary>
		private bool TrySelectCurrentAccount()
		{
			IAccountWithFolder? selectedAccount = GetSelectedCurrentAccount();
			formSelectFolder.FormSelectFolderOptions options = new()
			{
				Folder = selectedAccount?.GetHomeSet(FolderType.Event).FirstOrDefault(),
				FolderType = FolderType.None,
				DefaultTypeOnly = false,
				ShowAccountNodes = true,
				ShowReadOnlyAccounts = true,
				AllowRootAccountSelection = true,
				AllowNewItemContextMenu = false,
				ShowOnlyAccountNodes = true,
				AccountPredicate = account => CurrentAccountScope.IsCompatibleAccount(Program.AccountManager, account, SearchItemType),
				DialogTitle = Resources.UI.Chat.NewChannelSelectAccountFormTitle,
				SelectionCaption = Resources.UI.Chat.NewChannelSelectAccountFormTitle
			};

			using formSelectFolder form = new(options);
			if (form.ShowDialog() != DialogResult.OK || form.SelectedFolder?.Account is not IAccount account)
			{
				return false;
			}

			currentAccountConfigurationId = account.Configuration.ConfigurationUID;
			OnQueryChanged(EventArgs.Empty);
			return true;
		}

		/// <summary>
		/// Of the item types this control sets up rows for, only Chat has no current-account scope.
		/// </summary>
		private static bool SupportsCurrentAccountScope(ItemType itemType)
		{
			return itemType is ItemType.Mail or ItemType.Event or ItemType.Task or ItemType.Note or ItemType.Contact or ItemType.IndexedAttachment;
		}

		/// <summary>
		/// A multi-part condition becomes a MultipleConditionItem that carries the first part's
		/// key, name, value type, flags and quoting. Single conditions, and multi-part ones with no
		/// first part, come back unchanged.
		/// </summary>
		private IComposedConditionItem RewriteConditionItem(IComposedConditionItem composedCondition)
		{
			if (composedCondition.IsMultipleCondition)
			{
				var firstConditionItem = composedCondition.FirstOrDefault();
				if (firstConditionItem != null)
				{
					return new MultipleConditionItem(composedCondition.OfType<IComposedConditionItem>().ToList(), firstConditionItem.KeyDB, firstConditionItem.Key,
						firstConditionItem.Name, firstConditionItem.Description, firstConditionItem.ItemType, firstConditionItem.ValueType,
						firstConditionItem.Flag, firstConditionItem.ParameterTag, firstConditionItem.AddQuotes);
				}
			}

			return composedCondition;
		}

		/// <summary>
		/// Only flag conditions keyed attachment, read or flag, whose value turns into a NotQuery,
		/// are swapped for a NegateConditionItem with the matching inverted name. Everything else
		/// is returned as is, and callers detect that by reference comparison.
		/// </summary>
		private IComposedConditionItem RewriteConditionItemByValue(IComposedConditionItem composedCondition, QueryTextConverter.ConditionKeysValuesPair valuesPair)
		{
			string key = composedCondition.Keys.First();

			if (composedCondition.ValueType == ConditionValueType.Flag &&
				QueryTextConverter.TokensToSubQuery(composedCondition, valuesPair.Values) is NotQuery &&
				key is "attachment" or "read" or "flag")
			{
				string negatedName = key switch
				{
					"attachment" => Resources.Storage.Query.TextConversion_base.NameHasNoAttachment,
					"read" => Resources.Storage.Query.TextConversion_base.NameMarkedAsUnread,
					"flag" => Resources.Storage.Query.TextConversion_base.NameIsNotFlagged,
					_ => throw new ArgumentException()
				};
				return new NegateConditionItem(true, composedCondition.KeysDB.First(), composedCondition.Keys.First(), negatedName, composedCondition.Description,
					composedCondition.ItemType, composedCondition.ValueType, composedCondition.Flag);
			}

			return composedCondition;
		}

		#region Query Loader

		/// <summary>
		/// Empty text just clears the row values. Otherwise tokens become key/value pairs grouped
		/// by condition, and each group reuses the first unclaimed row with an equal condition or
		/// adds a new row. Leftover rows are cleared if edited and removed if not. EndUpdate in the
		/// finally block also runs after the early return.
		/// </summary>
		private void loadQuery(string queryText)
		{
			try
			{
				BeginUpdate();

				if (string.IsNullOrEmpty(queryText))
				{
					clearAllValues();

					return;
				}

				bool simplePlainQuery = true;
				var loadedControlSets = activeControlSets.ToList();

				var queryTokens = QueryTextConverter.TokenizeSearch(queryText);
				// Or-groups cannot be split into independent rows.
				if (queryTokens.Any(t => t.Type == TokenType.OrStart || t.Type == TokenType.OrEnd))
				{
					simplePlainQuery = false;
				}

				var conditionValuePairs = QueryTextConverter.TokensToKeysValuesPairs(queryTokens);

				// Rows are grouped by composed condition, so repeated pairs for one key fill a
				// single row. A query with parentheses is not split up: it all goes into one
				// text row.
				var groupedCVPairs = simplePlainQuery
					? conditionValuePairs.GroupBy(p => QueryTextConverter.GetComposedConditionByKey(p.Keys, SearchItemType))
					: conditionValuePairs.GroupBy(p => QueryTextConverter.GetComposedConditionByKey(new[] { "text" }, SearchItemType));

				foreach (var cvPair in groupedCVPairs)
				{
					// Rewrite condition for the exclusive conditions
					var composedCondition = RewriteConditionItemByValue(cvPair.Key, cvPair.First());

					// Rows are matched with EqualConditions, so a negated toggle row is reused
					// only for a negated value.
					InputControlSet? controlSet = null;
					foreach (var cs in loadedControlSets)
					{
						if (EqualConditions(cs.Condition, composedCondition))
						{
							controlSet = cs;
							break;
						}
					}

					// Add new control set when the condition is not drawn
					if (controlSet != null)
					{
						// A claimed row leaves the list, so a second group for the same condition
						// gets its own row.
						loadedControlSets.Remove(controlSet);
					}
					else
					{
						controlSet = addRow(composedCondition);
					}

					// The full original text goes into the single row and its cache, bypassing
					// per-type parsing.
					if (!simplePlainQuery)
					{
						controlSet.ValueControl.Text = queryText;
						controlSet.QueryCache = new List<string>() { queryText };
						continue;
					}

					loadSubQuery(controlSet, cvPair);
				}

				// Remove or clear redundant control sets
				foreach (var remainingCS in loadedControlSets)
				{
					// Edited rows include the defaults, which stay visible but empty.
					if (remainingCS.Edited)
					{
						clearSubQuery(remainingCS);
					}
					else
					{
						removeRow(remainingCS);
					}
				}
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// Returns the raw value tokens and the condition inside the wrapper that TokensToSubQuery
		/// builds. For a TimeRangeQuery that is the second condition of its first nested
		/// BooleanQuery's first BooleanQuery; a boolean with classification parts is kept whole;
		/// other booleans give their first condition; anything else is returned itself.
		/// </summary>
		internal static void getTokensAndCondition(
		QueryTextConverter.ConditionKeysValuesPair valuePair,
		IComposedConditionItem composedCondition,
		out Token[] tokens,
		out QueryCondition condition)
		{
			tokens = valuePair.Values;

			// Remove excessive lists arisen from '(' and ')' queries
			var query = QueryTextConverter.TokensToSubQuery(composedCondition, tokens);
			if (query is TimeRangeQuery timeRangeQuery)
			{
				condition = ((BooleanQuery)((BooleanQuery)timeRangeQuery.Conditions[0]).Conditions[0]).Conditions[1];
			}
			else if (query is BooleanQuery bq && bq.Conditions.Any(c => c is MailClassificationQuery))
			{
				condition = query;
			}
			else
			{
				condition = query is BooleanQuery ? ((BooleanQuery)query).Conditions[0] : query;
			}
		}

		/// <summary>
		/// Fills one row's value control from its grouped key/value pairs according to the
		/// condition's value type. Afterwards it builds the row's fragment from the control if the
		/// type branch did not set one.
		/// </summary>
		private void loadSubQuery(InputControlSet controlSet, IGrouping<IComposedConditionItem, QueryTextConverter.ConditionKeysValuesPair> valuesPair)
		{
			getTokensAndCondition(valuesPair.First(), controlSet.Condition, out var tokens, out var condition);

			// A DateQuery open at the low end (Min at DateTime.MinValue or one tick after it)
			// carries its date in Max; otherwise Min holds the date. The result is converted to
			// local time.
			DateTime? getDateTimeFromQuery(QueryCondition query)
			{
				DateTime? result = null;
				if (query is DateQuery dateQuery)
				{
					if (dateQuery.Min == DateTime.MinValue ||
					    dateQuery.Min == DateTime.MinValue.AddTicks(1))
					{
						result = dateQuery.Max;
					}
					else
					{
						result = dateQuery.Min;
					}
				}

				if (!result.HasValue)
				{
					return null;
				}

				return result.Value.ToLocalTime();
			}

			// Out-of-range dates are clamped to the picker limits. A null date fails both
			// comparisons and clears the picker.
			void setDateToPicker(DateTimePicker dateControl, DateTime? dateTime)
			{
				if (dateTime < dateControl.MinDate)
				{
					dateControl.Value = dateControl.MinDate;
				}
				else if (dateTime > dateControl.MaxDate)
				{
					dateControl.Value = dateControl.MaxDate;
				}
				else
				{
					dateControl.NullableValue = dateTime;
				}
			}

			IComposedConditionItem composedCondition = controlSet.Condition;

			controlSet.ErrorMessage = null;

			switch (composedCondition.ValueType)
			{
				case ConditionValueType.Text:
					string textToLoad;
					// Example: two pairs, subject:a and subject:b, merge into one text with both
					// tokens, and the cache then holds a and b as separate entries.
					if (valuesPair.Count() > 1)
					{
						textToLoad = QueryTextConverter.TokensToString(valuesPair.SelectMany(vp => vp.Values));
					}
					else
					{
						textToLoad = QueryTextConverter.TokensToString(tokens);
					}

					// Remove negation minus for remove item button
					if (composedCondition.IsNegation && textToLoad.Length > 0 && textToLoad[0] == '-')
					{
						textToLoad = textToLoad.Replace("-", string.Empty);
					}

					var itemType = composedCondition.ItemType;
					// For chat rows with a suggestion folder, each token's value minus its first
					// character is looked up by name among that folder's contacts. The first
					// contact of the required type is kept, and found contacts become blocks in
					// the box.
					if (itemType == ItemType.Chat)
					{
						var chatControl = controlSet.ValueControl as ControlContactTextBox;
						if (chatControl != null && chatControl.SuggestionProvider.SuggestionFolder != null)
						{
							chatControl.Text = string.Empty;

							foreach (var token in valuesPair.SelectMany(vp => vp.Values))
							{
								var contact = chatControl.SuggestionProvider.SuggestionFolder.ContactItems.FindItemsByName(string.Empty, token.Value[1..])
									?.FirstOrDefault(c => chatControl.SuggestionProvider.SuggestionsContactType is not { } requiredType || c.Type == requiredType);

								if (contact != null)
								{
									chatControl.AddContact(contact, false);
								}
							}
						}
						else
						{
							controlSet.ValueControl.Text = textToLoad;
						}
					}
					else
					{
						controlSet.ValueControl.Text = textToLoad;
					}

					// Create query cache.
					if (valuesPair.Count() > 1)
					{
						controlSet.QueryCache = valuesPair.SelectMany(vp => vp.Values).Select(t => t.Value).ToList();
					}
					else
					{
						controlSet.QueryCache = new List<string>()
						{
							textToLoad
						};
					}
					break;

				case ConditionValueType.Flag:
					// Example: attachment:no loaded into the negated attachment row yields a
					// NotQuery. isChecked therefore starts false and is reversed to true,
					// switching the toggle on.
					ControlToggle toggle = (ControlToggle)controlSet.ValueControl;

					// Since properties in UI are reversed
					bool isChecked = !(condition is NotQuery);

					// Reverse for negation conditions
					if (composedCondition is NegateConditionItem)
					{
						isChecked = !isChecked;
					}

					toggle.Checked = isChecked;
					break;
				case ConditionValueType.Category:
					// A NoCategoryQuery shows as a null entry, and a CategoryNameQuery selects
					// each of its names. Any other condition leaves the selection empty.
					ComboBoxCategory catBoxloaded = (ComboBoxCategory)controlSet.ValueControl;
					catBoxloaded.VisibleSelectedItems.Clear();
					if (condition is NoCategoryQuery)
					{
						catBoxloaded.VisibleSelectedItems.Add(null);
						catBoxloaded.Invalidate();
					}
					else if (condition is CategoryNameQuery catQuery)
					{
						foreach (var v in catQuery.Values)
						{
							catBoxloaded.VisibleSelectedItems.Add(v);
						}
						catBoxloaded.Invalidate();
					}

					break;

				case ConditionValueType.Classification:
					// A boolean of classification queries selects all of them; a single query
					// selects one.
					ComboBoxMailClassification classificationComboBox = (ComboBoxMailClassification)controlSet.ValueControl;
					var classifications = new HashSet<MailClassification>();
					if (condition is BooleanQuery booleanQuery)
					{
						foreach (var classificationQuery in booleanQuery.Conditions.OfType<MailClassificationQuery>())
						{
							classifications.Add(classificationQuery.Classification);
						}
					}
					else if (condition is MailClassificationQuery classificationQuery)
					{
						classifications.Add(classificationQuery.Classification);
					}

					classificationComboBox.SelectedItems = classifications;
					break;

				case ConditionValueType.Importance:
					FlowLayoutPanel importanceControl = (FlowLayoutPanel)controlSet.ValueControl;

					// Check box i is checked when the text of i appears among the string forms of
					// the ImportanceQuery values.
					var labelCheckedItems = new List<string>(((ImportanceQuery)condition).Values.Select(ii => ii.ToString()));
					int cii = 0;
					foreach (ControlCheckBox c in importanceControl.Controls)
					{
						c.Checked = labelCheckedItems.Contains(cii++.ToString());
					}

					break;

				case ConditionValueType.Status:
					var statusBox = (ComboBoxWithDataGrid)controlSet.ValueControl;
					// The status text is the localized status names, comma-separated when there
					// are several.
					statusBox.Text = ComposeStringFromStatusSubquery(condition);
					break;

				case ConditionValueType.ChatAttribute:
					var chatAttributeBox = (ComboBoxCheckBoxMultiselect)controlSet.ValueControl;
					// Each pair contributes the value of its first token, or null when it has no
					// tokens.
					chatAttributeBox.SelectedItems = valuesPair.Select(p => p.Values.FirstOrDefault()).Select(p => p?.Value);
					break;

				case ConditionValueType.Size:
					var sizeBox = (ComboBoxWithDataGrid)controlSet.ValueControl;
					sizeBox.Text = QueryTextConverter.ComposeStringFromSizeSubquery(condition);
					break;

				case ConditionValueType.Date:
					var dateControl = (DateTimePicker)controlSet.ValueControl;
					DateTime? dateTime = getDateTimeFromQuery(condition);
					setDateToPicker(dateControl, dateTime);
					break;

				case ConditionValueType.RelativeDate:
					var relativeControl = (ComboBoxWithDataGrid)controlSet.ValueControl;

					// Maps the token to the index used by fillRelativeDateItems. An unknown token
					// selects the last entry, the same as 1year.
					switch (tokens[0].Value)
					{
						case "1day":
							relativeControl.SelectedIndex = 0;
							break;

						case "3days":
							relativeControl.SelectedIndex = 1;
							break;

						case "1week":
							relativeControl.SelectedIndex = 2;
							break;

						case "2weeks":
							relativeControl.SelectedIndex = 3;
							break;

						case "1month":
							relativeControl.SelectedIndex = 4;
							break;

						case "2months":
							relativeControl.SelectedIndex = 5;
							break;

						case "6months":
							relativeControl.SelectedIndex = 6;
							break;

						case "1year":
							relativeControl.SelectedIndex = 7;
							break;

						default:
							relativeControl.SelectedIndex = 7;
							break;
					}

					break;

				case ConditionValueType.Emoji:
					ControlTextBox folderControl = (ControlTextBox)controlSet.ValueControl;
					// The emoji token is shown as the box text.
					folderControl.Text = tokens[0].Value;
					break;

				default:
					throw new NotImplementedException($"Control to query value type '{composedCondition.ValueType}' is not implemented.");
			}

			// Fill query cache when not filled yet.
			if (controlSet.QueryCache == null)
			{
				controlSet.QueryCache = buildSubQuery(controlSet);
			}

			// Repaint so the warning icons reflect the cleared error message.
			tableMainLayout.Invalidate();
		}

		#endregion Query Loader

		/// <summary>
		/// Joins the cached fragment of every row that has one, in row order and separated by
		/// spaces. Rows without a cache, whether empty or failed, are skipped.
		/// </summary>
		private string buildQuery()
		{
			var queryBuilder = new StringBuilder();

			foreach (var controlSet in activeControlSets)
			{
				if (controlSet.QueryCache != null)
				{

					var conditionItem = controlSet.Condition;
					if (queryBuilder.Length > 0)
					{
						queryBuilder.Append(' ');
					}

					// Date range rows write their own after and before conditions from the first
					// two cache entries.
					if (conditionItem is DateWithinConditionItem dwci)
					{
						dwci.AppendCondition(queryBuilder, controlSet.QueryCache[0], controlSet.QueryCache.Count > 1 ? controlSet.QueryCache[1] : null);
						continue;
					}

					// Example: a MultipleConditionItem with cache [x, y] writes its key, a colon
					// and x, a space, then the key, a colon and y. The trailing space is removed
					// afterward.
					if (conditionItem is MultipleConditionItem)
					{
						foreach (var part in controlSet.QueryCache)
						{
							QueryTextConverter.AppendConditionKey(queryBuilder, conditionItem);
							queryBuilder.Append(':');
							queryBuilder.Append(part);
							queryBuilder.Append(' ');
						}

						if (controlSet.QueryCache.Count > 0)
						{
							queryBuilder.Remove(queryBuilder.Length - 1, 1);
						}
					}
					else
					{
						// The key is left out only for the default condition when it comes first
						// or is a negation, and only if it has one value without commas. For
						// example, a lone default row with cache [hello] yields just hello.
						if (!conditionItem.IsDefault || queryBuilder.Length > 0 && !conditionItem.IsNegation ||
							controlSet.QueryCache.Count > 1 || controlSet.QueryCache.Any(t => t.Contains(',')))
						{
							QueryTextConverter.AppendConditionKey(queryBuilder, conditionItem);
							queryBuilder.Append(':');
						}

						// Example: a negated cache [a b] is split on spaces and commas into a and
						// b and written as -a -b.
						if (conditionItem.IsNegation)
						{
							queryBuilder.Append('-');
							queryBuilder.Append(controlSet.QueryCache.SelectMany(q => q.Split(',', ' ')).ToList().JoinFast(" -"));
						}
						else
						{
							// Several values are written comma-separated after the key; for
							// example, [x, y] becomes x,y.
							queryBuilder.Append(controlSet.QueryCache.JoinFast(","));
						}
					}
				}
			}

			return queryBuilder.ToString();
		}

		/// <summary>
		/// Turns one row's control state into its list of value strings, or null when the value is
		/// empty. It produces one entry per part of the composed condition, except single-key
		/// multi-part text conditions, which produce one entry.
		/// </summary>
		private IReadOnlyList<string>? buildSubQuery(InputControlSet controlSet)
		{
			if (isEmptyValue(controlSet))
			{
				return null;
			}

			var querySet = new List<string>();

			IComposedConditionItem composedCondition = controlSet.Condition;

			// minus, equal and not equal, not use quotes
			if (composedCondition.Keys.Count() == 1 && composedCondition.Count() > 1 && composedCondition.ValueType == ConditionValueType.Text)
			{
				bool addQuotes = false;
				// Text containing a colon, double quote, backslash, minus or brace is quoted and
				// passed through EscapeForQuotedValue, unless it already starts and ends with a
				// double quote. For example, a:b is written as a:b wrapped in quotes.
				if (controlSet.ValueControl.Text.IndexOfAny(new[] { ':', '"', '\\', '-', '{', '}' }) > -1)
				{
					addQuotes = true;
				}

				if (addQuotes && controlSet.ValueControl.Text.Length > 0 &&
					!(controlSet.ValueControl.Text[0] == '"' && controlSet.ValueControl.Text[^1] == '"'))
				{
					querySet.Add($"\"{QueryTextConverter.EscapeForQuotedValue(controlSet.ValueControl.Text)}\"");
				}
				else
				{
					querySet.Add(controlSet.ValueControl.Text);
				}
			}
			else
			{
				foreach (ConditionItem condition in composedCondition)
				{
					switch (composedCondition.ValueType)
					{
						case ConditionValueType.Text:
							bool addQuotes = false;
							if (controlSet.ValueControl.Text.IndexOfAny(new[] { ':', '"', '\\', '-', '{', '}' }) > -1)
							{
								addQuotes = true;
							}

							if (controlSet.ValueControl is ControlContactTextBox cct)
							{
								// Contact boxes under a multiple condition emit one entry per
								// resolved contact, falling back to the block text when there are
								// none. Other conditions take the block text.
								if (condition is MultipleConditionItem)
								{
									var strings = cct.GetContactsText().ToArray();
									{
										foreach (var s in strings)
										{
											querySet.Add(s);
										}
									}

									if (strings.Length == 0)
									{
										querySet.Add(cct.GetBlocksText());
									}
								}
								else
								{
									querySet.Add(cct.GetBlocksText());
								}
							}
							else if (addQuotes && controlSet.ValueControl.Text.Length > 0 &&
								!(controlSet.ValueControl.Text[0] == '"' && controlSet.ValueControl.Text[^1] == '"'))
							{
								querySet.Add($"\"{QueryTextConverter.EscapeForQuotedValue(controlSet.ValueControl.Text)}\"");
							}
							else
							{
								querySet.Add(controlSet.ValueControl.Text);
							}
							break;

						case ConditionValueType.Flag:
							// Negated items invert the toggle, so a switched-on toggle in the
							// negated attachment row emits the first ValuesNo value.
							bool isChecked = ((ControlToggle)(controlSet.ValueControl as ControlToggle)!).Checked;
							if (condition is NegateConditionItem)
							{
								isChecked = !isChecked;
							}

							if (isChecked)
							{
								querySet.Add(QueryTextConverter.ValuesYes[0]);
							}
							else
							{
								querySet.Add(QueryTextConverter.ValuesNo[0]);
							}

							break;

						case ConditionValueType.Category:
							ComboBoxCategory catBox = (ComboBoxCategory)(controlSet.ValueControl as ComboBoxCategory)!;
							// The null selection stands for no tag and writes the NoTag resource
							// text instead of names.
							if (catBox.AllSelectedItems.Contains(null))
							{
								querySet.Add(Resources.Storage.Application.Categories_base.NoTag);
							}
							else
							{
								querySet.Add(QueryTextConverter.TokensToString(catBox.AllSelectedItems.Where(i => i != null).Cast<string>().Select(c => new Token(TokenType.QuotedValue, c, 0, new List<int>()))));
							}
							break;

						case ConditionValueType.Classification:
							ComboBoxMailClassification classificationComboBox = (ComboBoxMailClassification)controlSet.ValueControl;
							// Classifications are written as their lowercased enum names.
							querySet.Add(QueryTextConverter.TokensToString(classificationComboBox.SelectedItems.Select(c => new Token(TokenType.Value, c.ToString().ToLowerInvariant(), 0, new List<int>()))));
							break;

						case ConditionValueType.Importance:
							FlowLayoutPanel importanceBox = (FlowLayoutPanel)(controlSet.ValueControl as FlowLayoutPanel)!;
							List<MailImportance> labelCheckedItems = new();
							int cii = 0;
							foreach (ControlCheckBox c in importanceBox.Controls)
							{
								if (c.Checked)
								{
									// The check box position is cast to MailImportance and later
									// mapped to that entry's first keyword in ValuesImportance.
									labelCheckedItems.Add((MailImportance)cii);
								}

								cii++;
							}

							querySet.Add(QueryTextConverter.TokensToString(labelCheckedItems.Select(ii => new Token(TokenType.QuotedValue, QueryTextConverter.ValuesImportance[(int)ii][0], 0, new List<int>()))));
							break;

						case ConditionValueType.Status:
							{
								var statusComboBox = (ComboBoxWithDataGrid)controlSet.ValueControl;
								int selected = statusComboBox.SelectedIndex;
								// Index 0 and no selection (-1) both map to NoStatus. The written
								// value is the first keyword ValuesStatus lists for the status,
								// lowercased, or the lowercased enum name when none is listed.
								ScheduleStatus token = selected switch
								{
									1 => ScheduleStatus.InProcess,
									2 => ScheduleStatus.Completed,
									3 => ScheduleStatus.Deferred,
									4 => ScheduleStatus.WaitingOnOthers,
									_ => ScheduleStatus.NoStatus
								};

								var item = QueryTextConverter.ValuesStatus.FirstOrDefault(kv => kv.Item2 == token);
								if (item != null)
								{
									querySet.Add(item.Item1[0].ToString().ToLowerInvariant());
								}
								else
								{
									querySet.Add(token.ToString().ToLowerInvariant());
								}
								break;
							}

						case ConditionValueType.ChatAttribute:
							ComboBoxCheckBoxMultiselect chatAttributeBox = (ComboBoxCheckBoxMultiselect)controlSet.ValueControl;
							querySet.AddRange(chatAttributeBox.SelectedItems.OfType<string>());
							break;

						case ConditionValueType.Size:
							ComboBoxWithDataGrid sizeBox = (ComboBoxWithDataGrid)controlSet.ValueControl;
							querySet.Add(sizeBox.Text);
							break;

						case ConditionValueType.Date:
							var dateControl = (DateTimePicker)controlSet.ValueControl;
							DateTime date = dateControl.Value;
							// A picker value with no kind is treated as local time. It is then
							// formatted with the condition's DateTimeFormat, or the default format
							// when that is empty.
							if (date.Kind == DateTimeKind.Unspecified)
							{
								date = DateTime.SpecifyKind(date, DateTimeKind.Local);
							}

							string dateString = string.IsNullOrEmpty(condition.DateTimeFormat)
								? date.ToString()
								: date.ToString(condition.DateTimeFormat);

							querySet.Add(condition.AddQuotes ? "\"" + dateString + "\"" : dateString);

							break;

						case ConditionValueType.RelativeDate:
							var relativeControl = (ComboBoxWithDataGrid)controlSet.ValueControl;
							int selectedRelativeDate = relativeControl.SelectedIndex;

							// The indexes match fillRelativeDateItems and getRelativeDateIndex;
							// any other index throws.
							string dateOption = selectedRelativeDate switch
							{
								0 => "1day",
								1 => "3days",
								2 => "1week",
								3 => "2weeks",
								4 => "1month",
								5 => "2months",
								6 => "6months",
								7 => "1year",
								_ => throw new ArgumentOutOfRangeException(),
							};

							querySet.Add(dateOption);
							break;

						case ConditionValueType.Emoji:
							ControlTextBox folderControl = (ControlTextBox)controlSet.ValueControl;
							querySet.Add(controlSet.ValueControl.Text);
							break;

						default:
							throw new NotImplementedException($"Control to query value type '{composedCondition.ValueType}' is not implemented.");
					}
				}
			}

			return querySet;
		}

		/// <summary>
		/// Any status not listed, NoStatus included, shows as not started.
		/// </summary>
		private static string StatusToText(ScheduleStatus status) => status switch
		{
			ScheduleStatus.WaitingOnOthers => Resources.UI.Tasks.UserStatusWaitingOnSomeoneElse,
			ScheduleStatus.InProcess => Resources.UI.Tasks.UserStatusInProgress,
			ScheduleStatus.Completed => Resources.UI.Tasks.UserStatusCompleted,
			ScheduleStatus.Deferred => Resources.UI.Tasks.UserStatusDeferred,
			_ => Resources.UI.Tasks.UserStatusNotStarted
		};

		/// <summary>
		/// A single StatusQuery gives one name. A BooleanQuery gives its parts' names joined by
		/// commas, and a part of another type throws with its type name attached.
		/// </summary>
		public static string ComposeStringFromStatusSubquery(QueryCondition condition)
		{
			StringBuilder builder = new();

			if (condition is StatusQuery statusQuery)
			{
				builder.Append(StatusToText(statusQuery.Status));
				return builder.ToString();
			}

			int conditionCount = 0;
			foreach (var subQuery in ((BooleanQuery)condition).Conditions)
			{
				if (conditionCount++ > 0)
				{
					builder.Append(',');
				}

				if (subQuery is StatusQuery statusQuery1)
				{
					builder.Append(StatusToText(statusQuery1.Status));
				}
				else
				{
					throw new NotImplementedException().WithData(("subQuery.Type", subQuery.GetType().Name));
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// After a culture change, each row takes the reloaded condition equal to its own and
		/// relabels its key with that condition's text.
		/// </summary>
		private void reloadConditionsForControls()
		{
			foreach (var inputControlSet in activeControlSets)
			{
				foreach (var condition in availableConditions)
				{
					if (inputControlSet.Condition.EqualsConditions(condition))
					{
						inputControlSet.Condition = condition;
						inputControlSet.KeyControl.Text = condition.ToString();
					}
				}
			}
		}

		/// <summary>
		/// changingCulture stops value change handlers from rebuilding caches while items are
		/// refilled, and the open update keeps layout suspended meanwhile.
		/// </summary>
		private void reloadLocalizedValueControls()
		{
			BeginUpdate();
			changingCulture = true;
			try
			{
				foreach (var inputControlSet in activeControlSets)
				{
					if (needsLocalizedValueControlReload(inputControlSet.Condition))
					{
						reloadLocalizedValueControl(inputControlSet);
					}
				}
			}
			finally
			{
				changingCulture = false;
				EndUpdate();
			}

			tableMainLayout.Invalidate();
		}

		/// <summary>
		/// These types show localized item texts or formats; text, flag, size, classification and
		/// emoji values need no refill.
		/// </summary>
		private static bool needsLocalizedValueControlReload(IComposedConditionItem condition)
		{
			return condition.ValueType switch
			{
				ConditionValueType.Date or ConditionValueType.Category or ConditionValueType.Importance or ConditionValueType.Status or ConditionValueType.RelativeDate or ConditionValueType.ChatAttribute => true,
				_ => false
			};
		}

		private void reloadLocalizedValueControl(InputControlSet controlSet)
		{
			switch (controlSet.Condition.ValueType)
			{
				case ConditionValueType.Category:
					refreshCategoryControl((ComboBoxCategory)controlSet.ValueControl);
					break;
				case ConditionValueType.Importance:
					refreshImportanceControl((FlowLayoutPanel)controlSet.ValueControl);
					break;
				case ConditionValueType.Date:
					refreshDateControl((DateTimePicker)controlSet.ValueControl);
					break;
				case ConditionValueType.Status:
					refreshStatusControl(controlSet);
					break;
				case ConditionValueType.RelativeDate:
					refreshRelativeDateControl(controlSet);
					break;
				case ConditionValueType.ChatAttribute:
					refreshChatAttributeControl((ComboBoxCheckBoxMultiselect)controlSet.ValueControl);
					break;
			}
		}

		/// <summary>
		/// Text selections are passed back as the kept selection. The null no-tag entry is re-added
		/// separately because only strings are passed.
		/// </summary>
		private void refreshCategoryControl(ComboBoxCategory categoryControl)
		{
			var selectedCategories = categoryControl.AllSelectedItems.ToList();
			categoryControl.SetAccountsAsSource(TagAccounts, selectedCategories.OfType<string>(), SearchItemType);
			if (selectedCategories.Contains(null))
			{
				categoryControl.VisibleSelectedItems.Add(null);
			}
			categoryControl.Invalidate();
		}

		private void refreshImportanceControl(FlowLayoutPanel importanceControl)
		{
			for (int i = 0; i < Math.Min(importanceControl.Controls.Count, QueryTextConverter.ValuesImportance.Length); i++)
			{
				((ControlCheckBox)importanceControl.Controls[i]).Text = firstLetterUpper(QueryTextConverter.ValuesImportance[i][0]);
			}
		}

		/// <summary>
		/// Switching to the other format and back makes the picker redraw its text in the new
		/// culture.
		/// </summary>
		private static void refreshDateControl(DateTimePicker dateControl)
		{
			var format = dateControl.Format;
			dateControl.Format = format == DateTimePickerFormat.Short ? DateTimePickerFormat.Long : DateTimePickerFormat.Short;
			dateControl.Format = format;
		}

		/// <summary>
		/// The index comes from the row's cached value when that maps to a status, since the
		/// displayed text is still in the old language. The current index is the fallback.
		/// </summary>
		private void refreshStatusControl(InputControlSet controlSet)
		{
			var statusControl = (ComboBoxWithDataGrid)controlSet.ValueControl;
			int index = getStatusIndex(controlSet.QueryCache) ?? statusControl.SelectedIndex;

			fillStatusItems(statusControl);
			if (index >= 0)
			{
				statusControl.SelectedIndex = index;
			}
		}

		private void refreshRelativeDateControl(InputControlSet controlSet)
		{
			var relativeDateControl = (ComboBoxWithDataGrid)controlSet.ValueControl;
			int index = getRelativeDateIndex(controlSet.QueryCache) ?? relativeDateControl.SelectedIndex;

			fillRelativeDateItems(relativeDateControl);
			if (index >= 0)
			{
				relativeDateControl.SelectedIndex = index;
			}
		}

		private void refreshChatAttributeControl(ComboBoxCheckBoxMultiselect chatAttributeControl)
		{
			// Selected items are captured before the source is replaced, then passed back so they
			// stay selected.
			var selectedItems = chatAttributeControl.SelectedItems.ToList();
			chatAttributeControl.SetSource(getChatAttributeOptions(), selectedItems);
		}

		private void fillStatusItems(ComboBoxWithDataGrid statusControl)
		{
			statusControl.Items.Clear();
			statusControl.Items.AddRange(new object[] { Resources.UI.Tasks.UserStatusNotStarted,
					Resources.UI.Tasks.UserStatusInProgress, Resources.UI.Tasks.UserStatusCompleted, Resources.UI.Tasks.UserStatusDeferred,
					Resources.UI.Tasks.UserStatusWaitingOnSomeoneElse });
		}

		private void fillRelativeDateItems(ComboBoxWithDataGrid relativeDateControl)
		{
			relativeDateControl.Items.Clear();
			relativeDateControl.Items.AddRange(new object[] {
				Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate1Day,
				Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate3Days,
				Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate1Week,
				Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate2Weeks,
				Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate1Month,
				Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate2Months,
				Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate6Months,
				Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate1Year});
		}

		/// <summary>
		/// Item values are the query tokens; only the captions are localized.
		/// </summary>
		private IList<IUICheckableItem> getChatAttributeOptions()
		{
			return new List<IUICheckableItem>(6)
				{
					new ComboBoxItem("star", Resources.UI.Chat.ChatHasStar),
					new ComboBoxItem("pin", Resources.UI.Chat.ChatHasPin),
					new ComboBoxItem("link", Resources.UI.Chat.ChatHasLink),
					new ComboBoxItem("reaction", Resources.UI.Chat.ChatHasReaction),
					new ComboBoxItem("file", Resources.UI.Chat.ChatHasFile),
					new ComboBoxItem("action", Resources.UI.Chat.ChatHasAction),
				};
		}

		/// <summary>
		/// Matches the cache's first value against the ValuesStatus keywords, ignoring case, then
		/// tries parsing it as a ScheduleStatus name. For example, a value matching no keyword but
		/// parsing as Completed gives index 2; unknown text gives null.
		/// </summary>
		private static int? getStatusIndex(IReadOnlyList<string>? queryCache)
		{
			string? value = queryCache?.FirstOrDefault();
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}

			var kvp = QueryTextConverter.ValuesStatus.FirstOrDefault(kv => kv.Item1.Any(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase)));
			ScheduleStatus? status = kvp?.Item2 ?? (Enum.TryParse(value, true, out ScheduleStatus parsedStatus) ? parsedStatus : null);
			return status switch
			{
				ScheduleStatus.NoStatus => 0,
				ScheduleStatus.InProcess => 1,
				ScheduleStatus.Completed => 2,
				ScheduleStatus.Deferred => 3,
				ScheduleStatus.WaitingOnOthers => 4,
				_ => null
			};
		}

		/// <summary>
		/// Reverses the RelativeDate mapping in buildSubQuery; returns null when the cache is empty
		/// or holds other text.
		/// </summary>
		private static int? getRelativeDateIndex(IReadOnlyList<string>? queryCache)
		{
			return queryCache?.FirstOrDefault() switch
			{
				"1day" => 0,
				"3days" => 1,
				"1week" => 2,
				"2weeks" => 3,
				"1month" => 4,
				"2months" => 5,
				"6months" => 6,
				"1year" => 7,
				_ => null
			};
		}

		/// <summary>
		/// Each condition is passed through RewriteConditionItem for the menu. The text condition
		/// is inserted at the top if the list does not contain it.
		/// </summary>
		private void reloadAvailableItems()
		{
			availableConditions.Clear();
			var dateConditionsNames = new List<string>();
			foreach (var condition in allConditions!)
			{
				var rewrittenCondition = RewriteConditionItem(condition);
				if (rewrittenCondition != condition && rewrittenCondition is not MultipleConditionItem)
				{
					string keysJoined = string.Join(",", rewrittenCondition.KeysDB);
					if (dateConditionsNames.Contains(keysJoined))
					{
						continue;
					}
					dateConditionsNames.Add(keysJoined);
				}
				availableConditions.Add(rewrittenCondition);
			}

			// Text condition is always visible.
			var textCondition = QueryTextConverter.GetComposedConditionByKey(new[] { "text" }, SearchItemType);
			if (!availableConditions.Contains(textCondition))
			{
				availableConditions.Insert(0, textCondition);
			}
		}

		/// <summary>
		/// Adds one menu item per available condition, with the condition stored in Tag for the
		/// click handlers to read back.
		/// </summary>
		private void reloadContextMenuItems()
		{
			contextMenu_Fields.Items.Clear();

			foreach (var cond in availableConditions)
			{
				contextMenu_Fields.Items.Add(new ToolStripMenuItem(cond.ToString()) { Tag = cond });
			}

			refreshAddButtonEnable();
		}

		private void refreshAddButtonEnable()
		{
			// The link is disabled while the menu has no items.
			linkLabel_ChooseFields.Enabled = contextMenu_Fields != null && contextMenu_Fields.Items.Count > 0;
		}

		/// <summary>
		/// Returns early only if a row with an equal condition exists and is still empty. Otherwise
		/// a multi-part condition is first turned into a MultipleConditionItem, and a row is added.
		/// </summary>
		private void EnsureCondition(IComposedConditionItem condition, bool isDefault)
		{
			foreach (var to in activeControlSets)
			{
				if (EqualConditions(to.Condition, condition) && isEmptyValue(to.Condition, to.ValueControl))
				{
					return;
				}
			}

			if (condition.IsMultipleCondition && !(condition is MultipleConditionItem))
			{
				condition = RewriteConditionItem(condition);
			}

			addRow(condition, isDefault);
		}

		/// <summary>
		/// Inserts the new row where the Choose fields link was, and the link moves one row down.
		/// Tab indexes follow rows: the key gets twice the row, the value one more, and the link
		/// comes last.
		/// </summary>
		private InputControlSet addRow(IComposedConditionItem condition, bool isDefault = false)
		{
			BeginUpdate();

			var controlSet = new InputControlSet(condition, createKeyControl(condition), createValueControl(condition));
			if (isDefault)
			{
				controlSet.Edited = true;
			}

			controlSet.KeyControl.ScaleNewlyCreatedControl();
			controlSet.ValueControl.ScaleNewlyCreatedControl();

			// The same set is put in Tag on every nested control, so control_ValueChanged can find
			// the row from any of them.
			controlSet.KeyControl.Tag = controlSet;
			setTagRecursive(controlSet.ValueControl, controlSet);

			int addButtonRow = tableMainLayout.GetRow(linkLabel_ChooseFields);
			tableMainLayout.RowCount++;
			tableMainLayout.RowStyles.Insert(addButtonRow, new RowStyle());
			tableMainLayout.Controls.Add(controlSet.KeyControl, 0, addButtonRow);
			tableMainLayout.Controls.Add(controlSet.ValueControl, 1, addButtonRow);

			tableMainLayout.SetRow(linkLabel_ChooseFields, addButtonRow + 1);

			activeControlSets.Add(controlSet);

			controlSet.KeyControl.TabIndex = addButtonRow * 2;
			controlSet.ValueControl.TabIndex = (addButtonRow * 2) + 1;
			linkLabel_ChooseFields.TabIndex = ((tableMainLayout.RowCount - 1) * 2) + 1;

			// The theme is applied to the whole control tree, since child controls are created
			// together with their parent.
			setThemeForControl(controlSet.ValueControl);
			setThemeForControl(controlSet.KeyControl);

			refreshAddButtonEnable();

			// Raised directly here, in addition to EndUpdate's row-count check.
			OnPreferredHeightChanged(EventArgs.Empty);

			EndUpdate();

			return controlSet;
		}

		private void setThemeForControl(Control control)
		{
			ThemeSetter.SetThemeForControl(control);

			setThemeForChildControl(control);
		}

		private void setThemeForChildControl(Control control)
		{
			foreach (Control childControl in control.Controls)
			{
				setThemeForControl(childControl);
			}
		}

		/// <summary>
		/// Removes and disposes the row's controls, moves every later row and the link up by one,
		/// and drops the freed row style. This relies on activeControlSets having the same order as
		/// the table rows.
		/// </summary>
		private void removeRow(InputControlSet controlSet)
		{
			BeginUpdate();

			int removeKeyRowIndex = tableMainLayout.GetRow(controlSet.KeyControl);

			int index = activeControlSets.IndexOf(controlSet);
			activeControlSets.RemoveAt(index);

			tableMainLayout.Controls.Remove(controlSet.KeyControl);
			tableMainLayout.Controls.Remove(controlSet.ValueControl);

			for (int i = index; i < activeControlSets.Count; i++)
			{
				int row = tableMainLayout.GetRow(activeControlSets[i].KeyControl) - 1;
				tableMainLayout.SetRow(activeControlSets[i].KeyControl, row);
				tableMainLayout.SetRow(activeControlSets[i].ValueControl, row);
			}

			tableMainLayout.SetRow(linkLabel_ChooseFields, tableMainLayout.GetRow(linkLabel_ChooseFields) - 1);

			tableMainLayout.RowStyles.RemoveAt(removeKeyRowIndex);
			tableMainLayout.RowCount--;

			controlSet.KeyControl.Dispose();
			controlSet.ValueControl.Dispose();

			EndUpdate();
			refreshAddButtonEnable();

			OnPreferredHeightChanged(EventArgs.Empty);

			PerformLayout();
		}

		/// <summary>
		/// Removes every row at once; the constructor calls it before any row exists.
		/// </summary>
		private void clearItems()
		{
			BeginUpdate();

			foreach (var controlSet in activeControlSets)
			{
				int removeKeyRowIndex = tableMainLayout.GetRow(controlSet.KeyControl);
				tableMainLayout.Controls.Remove(controlSet.KeyControl);
				tableMainLayout.Controls.Remove(controlSet.ValueControl);

				if (removeKeyRowIndex >= 0)
				{
					tableMainLayout.RowStyles.RemoveAt(removeKeyRowIndex);
					tableMainLayout.RowCount--;
				}

				controlSet.KeyControl.Dispose();
				controlSet.ValueControl.Dispose();
			}

			activeControlSets.Clear();

			EndUpdate();
			refreshAddButtonEnable();

			OnPreferredHeightChanged(new EventArgs());
		}

		private bool isEmptyValue(InputControlSet inputControlSet)
		{
			return isEmptyValue(inputControlSet.Condition, inputControlSet.ValueControl);
		}

		/// <summary>
		/// Text-like values count as empty when they contain no Value or QuotedValue token, for
		/// example only whitespace. A flag is empty when switched off, and a date when the picker
		/// value is default(DateTime).
		/// </summary>
		private bool isEmptyValue(IComposedConditionItem condition, Control control)
		{
			return condition.ValueType switch
			{
				ConditionValueType.Text => string.IsNullOrEmpty(control.Text) ||
					!QueryTextConverter.TokenizeText(control.Text).Any(token => (int)(token.Type & (TokenType.Value | TokenType.QuotedValue)) != 0),
				ConditionValueType.Flag => !((ControlToggle)control).Checked,
				ConditionValueType.Category => ((ComboBoxCategory)control).AllSelectedItems.Count() == 0,
				ConditionValueType.Classification => ((ComboBoxMailClassification)control).SelectedItems.Count() == 0,
				ConditionValueType.Importance => !((FlowLayoutPanel)control).Controls.Cast<ControlCheckBox>().Any(c => c.Checked),
				ConditionValueType.Status => string.IsNullOrEmpty(((ComboBoxWithDataGrid)control).Text) ||
					!QueryTextConverter.TokenizeText(((ComboBoxWithDataGrid)control).Text).Any(token => (int)(token.Type & (TokenType.Value | TokenType.QuotedValue)) != 0),
				ConditionValueType.ChatAttribute => !((ComboBoxCheckBoxMultiselect)control).SelectedItems.Any(),
				ConditionValueType.Size => String.IsNullOrEmpty(((ComboBoxWithDataGrid)control).Text) ||
					!QueryTextConverter.TokenizeText(((ComboBoxWithDataGrid)control).Text).Any(token => (int)(token.Type & (TokenType.Value | TokenType.QuotedValue)) != 0),
				ConditionValueType.Date => ((DateTimePicker)control).Value == default(DateTime),
				ConditionValueType.RelativeDate => string.IsNullOrEmpty(((ComboBoxWithDataGrid)control).Text) ||
					!QueryTextConverter.TokenizeText(((ComboBoxWithDataGrid)control).Text).Any(token => (int)(token.Type & (TokenType.Value | TokenType.QuotedValue)) != 0),
				ConditionValueType.Emoji => string.IsNullOrEmpty(control.Text),
				_ => throw new NotImplementedException($"Unsupported condition value type '{condition.ValueType}'.")
			};
		}

		private void clearAllValues()
		{
			BeginUpdate();

			foreach (var controlSet in activeControlSets.Where(set => !isEmptyValue(set)))
			{
				clearSubQuery(controlSet);
			}

			EndUpdate();
		}

		private void clearSubQuery(InputControlSet inputControlSet)
		{
			clearValue(inputControlSet.Condition, inputControlSet.ValueControl);
			inputControlSet.QueryCache = null;
			inputControlSet.ErrorMessage = null;
		}

		/// <summary>
		/// Returns each control type to a state that isEmptyValue treats as empty.
		/// </summary>
		private void clearValue(IComposedConditionItem condition, Control control)
		{
			switch (condition.ValueType)
			{
				case ConditionValueType.Text:
					control.Text = string.Empty;
					break;
				case ConditionValueType.Flag:
					((ControlToggle)control).Checked = false;
					break;
				case ConditionValueType.Category:
					((ComboBoxCategory)control).ClearSelection();
					break;
				case ConditionValueType.Classification:
					((ComboBoxMailClassification)control).Clear();
					break;
				case ConditionValueType.Importance:
					foreach (var ctrl in ((FlowLayoutPanel)control).Controls.Cast<ControlCheckBox>())
					{
						ctrl.Checked = false;
					}
					break;
				case ConditionValueType.Status:
					((ComboBoxWithDataGrid)control).ResetText();
					break;
				case ConditionValueType.ChatAttribute:
					((ComboBoxCheckBoxMultiselect)control).ClearSelection();
					break;
				case ConditionValueType.Size:
					((ComboBoxWithDataGrid)control).ResetText();
					break;
				case ConditionValueType.Date:
					((DateTimePicker)control).NullableValue = null;
					break;
				case ConditionValueType.RelativeDate:
					((ComboBoxWithDataGrid)control).ResetText();
					break;
				case ConditionValueType.Emoji:
					control.Text = string.Empty;
					break;
				default:
					throw new NotImplementedException($"Unsupported condition value type '{condition.ValueType}'.");
			}
		}

		/// <summary>
		/// A right-docked, auto-sized label showing the condition name.
		/// </summary>
		private Control createKeyControl(IComposedConditionItem condition)
		{
			var control = new SingleLineRightAlignedLabel
			{
				Text = condition.ToString() ?? string.Empty,
				Dock = DockStyle.Right,
				AutoSize = true
			};

			scalePaddingsAndMargins(control);

			return control;
		}

		/// <summary>
		/// Builds the editor for the condition's value type and hooks its change event to
		/// control_ValueChanged; the date picker is hooked inside CreateDateTimePicker.
		/// </summary>
		private Control createValueControl(IComposedConditionItem condition)
		{
			Control? control = null;

			switch (condition.ValueType)
			{
				case ConditionValueType.Text:
					var flag = condition.Flag;
					// The flag bits are read as they stand: a clear lowest bit creates a contact
					// text box, and either the 2048 or the 4096 bit sets a suggestions contact
					// type.
					bool isRecipients = (flag & 1ul) == 0;
					bool isChat = (flag & 2048ul) != 0;
					bool isContact = (flag & 4096ul) != 0;

					ContactType? suggestionsContactType = null;

					IMContactType? imContactType = default;

					if (isChat)
						suggestionsContactType = RenriVel.Contact.ContactType.Contact;
					if (isContact)
						suggestionsContactType = RenriVel.Contact.ContactType.Contact;
					var account = TagAccounts?.FirstOrDefault() as IIMAccount;
					// Chat-style suggestions need both a suggestions contact type and an IM
					// account as the first tag account. Otherwise the email suggestion provider
					// and recipient history are used.
					bool canLoadChatSuggestions = suggestionsContactType is not null && account is not null;

					ControlTextBox textBox;

					if (!isRecipients)
					{
						textBox = new ControlTextBox();
					}
					else
					{
						ControlContactTextBox contactTextBox = new()
						{
							EmailInsert = ControlContactTextBox.EmailInsertStyle.AddressOnly,
							SeparatorChars = new[] { ',' },
							ShowRecipientsHistory = !canLoadChatSuggestions,
							SuggestionsContactType = suggestionsContactType,
							SuggestionProvider = canLoadChatSuggestions && account != null
								? new ChatContactSuggestionProvider(account.GetHomeSet(FolderType.Contact).First(), suggestionsContactType, imContactType, OnlineStatusLocalizer.Instance)
								: Program.EmailSuggestionProvider,
							ExpandDistributionList = canLoadChatSuggestions ? ControlContactTextBox.ExpandDistributionListOption.No : ControlContactTextBox.ExpandDistributionListOption.Yes,
							ShowExpandableDistributionLists = !canLoadChatSuggestions,
							UseShortNames = canLoadChatSuggestions,
							ShowChatContacts = canLoadChatSuggestions
						};

						textBox = contactTextBox;
					}

					textBox.TextChanged += control_ValueChanged;
					control = textBox;
					break;

				case ConditionValueType.Flag:
					ControlToggle toggle = new();
					toggle.CheckedChanged += control_ValueChanged;
					control = toggle;
					break;

				case ConditionValueType.Category:
					ComboBoxCategory categoryBox = new() { SearchMode = true, BorderStyle = BorderStyle.FixedSingle };
					categoryBox.SetAccountsAsSource(TagAccounts, Array.Empty<string>(), SearchItemType);
					categoryBox.SelectionChanged += control_ValueChanged;
					control = categoryBox;
					break;

				case ConditionValueType.Classification:
					// A classification editor exists only when the branding enables the feature;
					// otherwise creating the row throws.
					if (BrandingUtils.Features.HasFlag(ApplicationFeatures.Classification))
					{
						ComboBoxMailClassification classificationBox = new() { BorderStyle = BorderStyle.FixedSingle };
						classificationBox.SelectionChanged += control_ValueChanged;
						control = classificationBox;
						break;
					}

					throw new NotImplementedException(string.Format(Resources.UI.Controls_base.UnsupportedConditionValueType, condition.ValueType));

				case ConditionValueType.Importance:
					// Three check boxes labeled with the first keyword of the first three
					// ValuesImportance entries. Their order is the index that buildSubQuery casts
					// to MailImportance.
					FlowLayoutPanel checkedControl = new()
					{
						FlowDirection = FlowDirection.LeftToRight,
						AutoSize = true,
						AutoSizeMode = AutoSizeMode.GrowAndShrink,
						Margin = Padding.Empty
					};
					checkedControl.Controls.AddRange(new Control[] {
						new ControlCheckBox() { Text = firstLetterUpper(QueryTextConverter.ValuesImportance[0][0]), AutoSize = true},
						new ControlCheckBox() { Text = firstLetterUpper(QueryTextConverter.ValuesImportance[1][0]), AutoSize = true},
						new ControlCheckBox() { Text = firstLetterUpper(QueryTextConverter.ValuesImportance[2][0]), AutoSize = true}});

					foreach (ControlCheckBox c in checkedControl.Controls)
					{
						c.CheckedChanged += control_ValueChanged;
					}

					control = checkedControl;
					break;

				case ConditionValueType.Status:
					{
						var statusBox = new ComboBoxWithDataGrid();
						fillStatusItems(statusBox);
						statusBox.TextChanged += control_ValueChanged;
						control = statusBox;
						break;
					}

				case ConditionValueType.Size:
					var sizeBox = new ComboBoxWithDataGrid();
					sizeBox.Items.AddRange(new object[]
						{"10k",
						"25k",
						"100k",
						"500k",
						"1M",
						"10M"
						});
					sizeBox.TextChanged += control_ValueChanged;
					control = sizeBox;
					break;

				case ConditionValueType.Date:
					control = CreateDateTimePicker();
					break;

				case ConditionValueType.RelativeDate:
					var relativeBox = new ComboBoxWithDataGrid();
					fillRelativeDateItems(relativeBox);
					relativeBox.TextChanged += control_ValueChanged;
					control = relativeBox;
					break;

				case ConditionValueType.ChatAttribute:
					var chatAttributeControl = new ComboBoxCheckBoxMultiselect();
					chatAttributeControl.SetSource(getChatAttributeOptions(), Array.Empty<string>());
					chatAttributeControl.TextChanged += control_ValueChanged;
					control = chatAttributeControl;
					break;

				case ConditionValueType.Emoji:
					var emojiControl = new ControlTextBox();
					emojiControl.ReadOnly = true;
					// Clicking the read-only box opens the emoji balloon below it, using the
					// custom emoji of the first IM tag account.
					emojiControl.Click += (s, e) =>
					{
						var location = emojiControl.Location;
						IIMAccount account = TagAccounts!.OfType<IIMAccount>().First();
						var customEmojiList = new CustomEmojiList(account.CustomEmoji);

						balloonManager.ShowBalloon<BalloonEmoji>(
							emojiControl, this,
							new Rectangle(location.X, location.Y + emojiControl.Height, 0, 0),
							BalloonDetail.BalloonAlignment.Bottom, this, new object[] { customEmojiList, account.MaxEmojiVersion, balloonManager }
						);
					};

					emojiControl.TextChanged += control_ValueChanged;
					control = emojiControl;
					break;

				default:
					throw new NotImplementedException(string.Format(Resources.UI.Controls_base.UnsupportedConditionValueType, condition.ValueType));
			}

			// Toggles keep their own size, and flow panels keep their empty margin.
			if (control is not ControlToggle)
			{
				control.Dock = DockStyle.Top;
			}

			if (control is not FlowLayoutPanel)
			{
				control.Margin = CommonUIConstants.DefaultControlMargin;
			}

			scalePaddingsAndMargins(control);

			return control;
		}

		private DateTimePicker CreateDateTimePicker()
		{
			// Starts without a value, in short format.
			DateTimePicker newDateControl = new() { NullableValue = null, Format = DateTimePickerFormat.Short };

			newDateControl.ValueChanged += control_ValueChanged;

			return newDateControl;
		}

		private string firstLetterUpper(string text)
		{
			return text.FirstLetterUpper();
		}

		/// <summary>
		/// Runs only after OnLoad; controls created earlier are left unscaled here.
		/// </summary>
		private void scalePaddingsAndMargins(Control control)
		{
			if (controlLoaded)
			{
				var factor = ScaleUtils.GetScaleFactor(this);
				control.Padding = ScaleUtils.Scale(factor, control.Padding);
				control.Margin = ScaleUtils.Scale(factor, control.Margin);
			}
		}

		/// <summary>
		/// Recursively sets Tag property of Control and its children.
		/// </summary>
		/// <param name="control">Control.</param>
		/// <param name="tag">Tag.</param>
		private static void setTagRecursive(Control control, object tag)
		{
			control.Tag = tag;

			foreach (Control childControl in control.Controls)
			{
				setTagRecursive(childControl, tag);
			}
		}

		/// <summary>
		/// ComboBox index to current DateTime as the starting  point.
		/// For example to 1 months ago DateTime or 1 year ago DateTime.
		/// </summary>
		/// <param name="combo">Combo relative date to convert.</param>
		/// <returns>Converted DateTime.</returns>
		public DateTime GetDateTimeFromComboBoxIndex(ComboBoxWithDataGrid combo)
		{
			// Example: index 4 gives midnight today minus one month. Any index outside 0 to 7,
			// such as -1 for no selection, gives DateTime.MinValue.
			DateTime dt = combo.SelectedIndex switch
			{
				0 => DateTime.Now.Date.AddDays(-1),
				1 => DateTime.Now.Date.AddDays(-3),
				2 => DateTime.Now.Date.AddDays(-7),
				3 => DateTime.Now.Date.AddDays(-14),
				4 => DateTime.Now.Date.AddMonths(-1),
				5 => DateTime.Now.Date.AddMonths(-2),
				6 => DateTime.Now.Date.AddMonths(-6),
				7 => DateTime.Now.Date.AddYears(-1),
				_ => DateTime.MinValue
			};

			return dt;
		}

		/// <summary>
		/// DateTime to index of the relative date combobox whose date it matches exactly.
		/// </summary>
		/// <param name="time">DateTime to find the index for.</param>
		/// <returns>Matching ComboBox index, or 8 when none matches.</returns>
		public int GetComboBoxIndexFromDateTime(DateTime time)
		{
			// Each check compares against a midnight-based value, so a time with a nonzero time of
			// day matches none and returns 8.
			var dt = time;

			if (dt == DateTime.Now.Date.AddDays(-1))
				return 0;

			dt = time;

			if (dt == DateTime.Now.Date.AddDays(-3))
				return 1;

			dt = time;

			if (dt == DateTime.Now.Date.AddDays(-7))
				return 2;

			dt = time;

			if (dt == DateTime.Now.Date.AddDays(-14))
				return 3;

			dt = time;

			if (dt == DateTime.Now.Date.AddMonths(-1))
				return 4;

			dt = time;

			if (dt == DateTime.Now.Date.AddMonths(-2))
				return 5;

			dt = time;

			if (dt == DateTime.Now.Date.AddMonths(-6))
				return 6;

			dt = time;

			if (dt == DateTime.Now.Date.AddYears(-1))
				return 7;

			return 8;
		}

		private void tableMainLayout_Paint(object? sender, PaintEventArgs e)
		{
			// A 16-pixel warning icon, scaled, is drawn right of each failing value control's
			// margin and centered vertically on that control.
			int warningSize = ScaleUtils.Scale(this, 16);
			foreach (var conditionItem in activeControlSets)
			{
				if (conditionItem.ErrorMessage != null)
				{
					var rect = new Rectangle(conditionItem.ValueControl.Right + conditionItem.ValueControl.Margin.Right,
						conditionItem.ValueControl.Top + (conditionItem.ValueControl.Height - warningSize) / 2, warningSize, warningSize);
					e.Graphics.DrawImage(MultiResImageResources.Warning.GetSuitableImageForSize(new Size(warningSize, warningSize), false), rect);
				}
			}
		}

		/// <summary>
		/// Marker condition that tells buildQuery to repeat the key for every cached part.
		/// </summary>
		private class MultipleConditionItem : ConditionItem
		{
			public MultipleConditionItem(IList<IComposedConditionItem> conditions, string keyDB, string key,
				string name, string description, ItemType itemType, ConditionValueType valueType, ulong flag, ulong parameterTag, bool addQuotes)
				: base(true, keyDB, key, name, description, itemType, valueType, flag, parameterTag) => AddQuotes = addQuotes;
		}

		/// <summary>
		/// One row: its condition, label, value control, last error and cached query fragment.
		/// Edited marks rows the user changed or that were added as defaults; loadQuery clears such
		/// rows instead of removing them.
		/// </summary>
		private class InputControlSet
		{
			private IComposedConditionItem condition;

			private Control keyControl;

			private Control valueControl;

			private string? errorMessage;

			private bool edited;

			public InputControlSet(IComposedConditionItem condition, Control keyControl, Control valueControl)
				: this(condition, keyControl, valueControl, null)
			{
			}

			public InputControlSet(IComposedConditionItem condition, Control keyControl, Control valueControl, string? errorMessage)
				: this(condition, keyControl, valueControl, errorMessage, false)
			{
			}

			public InputControlSet(IComposedConditionItem condition, Control keyControl, Control valueControl, string? errorMessage, bool edited)
			{
				this.condition = condition;
				this.keyControl = keyControl;
				this.valueControl = valueControl;
				this.errorMessage = errorMessage;
				this.edited = edited;
			}

			public IComposedConditionItem Condition
			{
				get
				{
					return condition;
				}
				set
				{
					condition = value;
				}
			}

			public Control KeyControl
			{
				get
				{
					return keyControl;
				}
				set
				{
					keyControl = value;
				}
			}

			public Control ValueControl
			{
				get
				{
					return valueControl;
				}
				set
				{
					valueControl = value;
				}
			}

			public string? ErrorMessage
			{
				get
				{
					return errorMessage;
				}
				set
				{
					errorMessage = value;
				}
			}

			/// <summary>
			/// Value strings for this row, built by buildSubQuery or loadSubQuery. It is null when
			/// the value is empty or failed to convert, and buildQuery then skips the row.
			/// </summary>
			public IReadOnlyList<string>? QueryCache { get; set; }

			public bool Edited
			{
				get
				{
					return edited;
				}
				set
				{
					edited = value;
				}
			}
		}

		/// <summary>
		/// Designer setup. The table starts with the folder label and combo box on row 0, the
		/// archive check box on row 1, the splitter spanning both columns on row 2, and the Choose
		/// fields link on row 3, above which addRow inserts new rows.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var layout = new ComponentResourceManager(typeof(ControlAdvancedSearch));
			panelSplitter = new Panel();
			tableMainLayout = new TableLayoutPanelEx();
			labelFolder = new SingleLineRightAlignedLabel();
			comboBoxFolder = new ComboBoxWithDataGrid();
			checkIncludeArchive = new ControlCheckBox();
			linkLabel_ChooseFields = new SingleLineLinkLabel();
			panelMain = new ScrollPanel();
			contextMenu_Fields = new ContextMenuStripEx(components);
			tableMainLayout.SuspendLayout();
			panelMain.SuspendLayout();
			SuspendLayout();
			// 
			// panelSplitter
			// 
			layout.ApplyResources(panelSplitter, "panelSplitter");
			panelSplitter.BackColor = SystemColors.ControlDark;
			tableMainLayout.SetColumnSpan(panelSplitter, 2);
			panelSplitter.Name = "panelSplitter";
			// 
			// tableMainLayout
			// 
			layout.ApplyResources(tableMainLayout, "tableMainLayout");
			tableMainLayout.Controls.Add(labelFolder, 0, 0);
			tableMainLayout.Controls.Add(comboBoxFolder, 1, 0);
			tableMainLayout.Controls.Add(checkIncludeArchive, 1, 1);
			tableMainLayout.Controls.Add(panelSplitter, 0, 2);
			tableMainLayout.Controls.Add(linkLabel_ChooseFields, 1, 3);
			tableMainLayout.Name = "tableMainLayout";
			tableMainLayout.Paint += tableMainLayout_Paint;
			// 
			// labelFolder
			// 
			layout.ApplyResources(labelFolder, "labelFolder");
			labelFolder.Name = "labelFolder";
			// 
			// comboBoxFolder
			// 
			layout.ApplyResources(comboBoxFolder, "comboBoxFolder");
			comboBoxFolder.Name = "comboBoxFolder";
			comboBoxFolder.SelectedIndexChanged += comboBoxFolder_SelectedIndexChanged;
			// 
			// checkIncludeArchive
			// 
			layout.ApplyResources(checkIncludeArchive, "checkIncludeArchive");
			checkIncludeArchive.Name = "checkIncludeArchive";
			// 
			// linkLabel_ChooseFields
			// 
			layout.ApplyResources(linkLabel_ChooseFields, "linkLabel_ChooseFields");
			linkLabel_ChooseFields.Name = "linkLabel_ChooseFields";
			linkLabel_ChooseFields.TabStop = true;
			linkLabel_ChooseFields.LinkClicked += linkLabel_ChooseFields_LinkClicked;
			// 
			// panelMain
			// 
			panelMain.Controls.Add(tableMainLayout);
			layout.ApplyResources(panelMain, "panelMain");
			panelMain.Name = "panelMain";
			// 
			// contextMenu_Fields
			// 
			contextMenu_Fields.Name = "contextMenu_AddField";
			layout.ApplyResources(contextMenu_Fields, "contextMenu_Fields");
			contextMenu_Fields.ItemClicked += contextMenu_Fields_ItemClicked;
			// 
			// ControlAdvancedSearch
			// 
			Controls.Add(panelMain);
			Name = "ControlAdvancedSearch";
			layout.ApplyResources(this, "$this");
			tableMainLayout.ResumeLayout(false);
			tableMainLayout.PerformLayout();
			panelMain.ResumeLayout(false);
			panelMain.PerformLayout();
			ResumeLayout(false);
		}

	}
}
