/*
 * Runs a settings window in which each page is built from a fixed table of names and factories the
 * first time it is selected or asked for, and is then kept by name for the rest of the window's
 * life. The list on the left has one entry per table row in the same order, so a list index is
 * also an index into the table. Every created page gets the same shared temporary settings object.
 * OK and Apply first check every created page and save them only if all agree. OK then closes the
 * window, and Apply raises an event and leaves it open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.SettingsControls;
using RenriVel.Widget;

namespace RenriVel.UI.Forms;

/// <summary>
/// The settings window: the list of settings pages on the left, the selected page on the right,
/// OK, Cancel and Apply below. Pages are created when first shown and share one
/// <see cref="SharedTempSettings"/>; OK and Apply check and save every page that was shown.
/// Pages are named without the "tab" prefix (e.g. "Calendar"); SwitchToTabPanel takes it with.
/// </summary>
public class formSettings : BorderlessBaseForm
{
	/// <summary>
	/// Order matters: the list shows the pages in this order and maps a selected index straight to
	/// a row, so "Calendar" at index 19 is list entry 19.
	/// </summary>
	private static readonly (string Name, Func<ControlSettingsBase> Create)[] pageTypes =
	[
		("General", () => new ControlSettingsGeneral()),
		("Profiles", () => new ControlSettingsProfiles()),
		("Layout", () => new ControlSettingsLayout()),
		("ListsAppearance", () => new ControlSettingsListsAppearance()),
		("Themes", () => new ControlSettingsThemes()),
		("ToolbarCustomize", () => new ControlSettingsToolbarCustomize()),
		("Read", () => new ControlSettingsRead()),
		("Conversations", () => new ControlSettingsConversations()),
		("Compose", () => new ControlSettingsCompose()),
		("Send", () => new ControlSettingsSend()),
		("RepliesForwards", () => new ControlSettingsRepliesForwards()),
		("TemplatesSignatures", () => new ControlSettingsTemplatesSignatures()),
		("QuickText", () => new ControlSettingsQuickText()),
		("Receipts", () => new ControlSettingsReceipts()),
		("WatchForReply", () => new ControlSettingsWatchForReply()),
		("Folders", () => new ControlSettingsFolders()),
		("Classification", () => new ControlSettingsClassification()),
		("BlackAndWhiteList", () => new ControlSettingsBlackAndWhiteList()),
		("Swipe", () => new ControlSettingsSwipe()),
		("Calendar", () => new ControlSettingsCalendar()),
		("Tasks", () => new ControlSettingsTasks()),
		("Contacts", () => new ControlSettingsContacts()),
		("Notes", () => new ControlSettingsNotes()),
		("IM", () => new ControlSettingsIM()),
		("Reminders", () => new ControlSettingsReminders()),
		("NotificationsGeneral", () => new ControlSettingsNotifications(null)),
		("NotificationsMail", () => new ControlSettingsNotificationsMail()),
		("NotificationsChat", () => new ControlSettingsNotifications(ControlNotificationAccountSelector.AccountSelectorType.Chat)),
		("OnlineMeetings", () => new ControlSettingsOnlineMeetings()),
		("Weather", () => new ControlSettingsWeather()),
		("Widgets", () => new ControlSettingsWidgets()),
		("AI", () => new ControlSettingsAI()),
		("AIGeneral", () => new ControlSettingsAIGeneral()),
		("AIFeatures", () => new ControlSettingsAIFeatures()),
		("AIPersonalization", () => new ControlSettingsAIPersonalization()),
		("SigningEncryption", () => new ControlSettingsSigningEncryption()),
		("SigningKeybook", () => new ControlSettingsSigningKeybook()),
		("KeyLookupServices", () => new ControlSettingsKeyLookupServices()),
		("PasswordProtection", () => new ControlSettingsPasswordProtection()),
		("Privacy", () => new ControlSettingsPrivacy()),
		("Network", () => new ControlSettingsNetwork()),
		("Backup", () => new ControlSettingsBackup()),
		("Print", () => new ControlSettingsPrint()),
		("Shortcuts", () => new ControlSettingsShortcuts()),
	];

	/// <summary>
	/// Holds only the pages created so far, so pages never opened are neither checked nor saved.
	/// </summary>
	private readonly Dictionary<string, ControlSettingsBase> pages = new Dictionary<string, ControlSettingsBase>();
	/// <summary>
	/// One instance is handed to every page GetPage creates.
	/// </summary>
	private readonly SharedTempSettings sharedSettings = new SharedTempSettings();
	private readonly ListBox listPages;
	private readonly Panel panelPage;
	private readonly Button buttonOk;
	private readonly Button buttonCancel;
	private readonly Button buttonApply;

	/// <summary>
	/// Raised after Apply has saved the pages.
	/// </summary>
	public event EventHandler AppliedChanges;

	/// <summary>
	/// Empty lists when the Widgets page was never created, so callers never get null.
	/// </summary>
	public List<WidgetPattern> AddedWidgets => WidgetsPage?.AddedWidgets ?? new List<WidgetPattern>();

	public List<WidgetPattern> RemovedWidgets => WidgetsPage?.RemovedWidgets ?? new List<WidgetPattern>();

	public List<WidgetPattern> ChangedWidgets => WidgetsPage?.ChangedWidgets ?? new List<WidgetPattern>();

	private ControlSettingsWidgets WidgetsPage => pages.TryGetValue("Widgets", out var page) ? (ControlSettingsWidgets)page : null;

	public formSettings() : this(string.Empty)
	{
	}

	/// <summary>
	/// An empty or unknown tabName becomes "tab" plus that name, matches no row, and so opens the
	/// first page.
	/// </summary>
	public formSettings(string tabName)
	{
		StartPosition = FormStartPosition.CenterScreen;
		Size = new Size(900, 640);
		MinimumSize = new Size(640, 480);

		listPages = new ListBox { Dock = DockStyle.Left, Width = 200, IntegralHeight = false };
		// The list shows each page's text from this form's resources; a page without one shows its name.
		var texts = new System.ComponentModel.ComponentResourceManager(typeof(formSettings));
		listPages.Items.AddRange(pageTypes.Select(p => (object)(texts.GetString(p.Name + ".Text") ?? p.Name)).ToArray());
		listPages.SelectedIndexChanged += listPages_SelectedIndexChanged;

		panelPage = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(8) };

		// DialogResult stays None so a click does not close the window by itself; buttonOk_Click
		// sets OK only after the pages are saved.
		buttonOk = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.None, AutoSize = true };
		buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
		buttonApply = new Button { Text = "Apply", AutoSize = true };
		buttonOk.Click += buttonOk_Click;
		buttonCancel.Click += (s, e) => Close();
		buttonApply.Click += buttonApply_Click;

		var buttons = new OkSaveCancelFlowLayoutPanel { Dock = DockStyle.Bottom, Padding = new Padding(8) };
		buttons.Controls.Add(buttonApply);
		buttons.Controls.Add(buttonCancel);
		buttons.Controls.Add(buttonOk);

		// The filling panel is added before the docked list and buttons, so the list and buttons
		// are docked first and the panel takes the space they leave.
		Controls.Add(panelPage);
		Controls.Add(listPages);
		Controls.Add(buttons);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;

		// Setting the selection raises SelectedIndexChanged, which creates and shows the first
		// page before the window appears.
		SwitchToTabPanel("tab" + tabName);
	}

	/// <summary>
	/// Shows the page named <paramref name="panelName"/> ("tab" followed by the page name); an
	/// unknown name shows the first page.
	/// </summary>
	public void SwitchToTabPanel(string panelName)
	{
		// "tabCalendar" becomes "Calendar", which matches index 19 without regard to case. A name
		// without the prefix is used as it is, and null matches nothing.
		string name = panelName != null && panelName.StartsWith("tab", StringComparison.Ordinal) ? panelName.Substring(3) : panelName;
		int index = Array.FindIndex(pageTypes, p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
		// A failed lookup returns -1, which becomes 0, the first page.
		listPages.SelectedIndex = Math.Max(0, index);
	}

	/// <summary>
	/// Shows the mail notifications page with the settings of <paramref name="account"/>.
	/// </summary>
	public void SetNotificationsMailAccount(IAccount account)
	{
		SwitchToTabPanel("tabNotificationsMail");
		// GetPage returns the instance the selection just created, so the account is selected on
		// the page that is on screen.
		SelectNotificationsAccount(GetPage("NotificationsMail"), account);
	}

	/// <summary>
	/// Shows the chat notifications page with the settings of <paramref name="account"/>.
	/// </summary>
	public void SetNotificationsChatAccount(IAccount account)
	{
		SwitchToTabPanel("tabNotificationsChat");
		SelectNotificationsAccount(GetPage("NotificationsChat"), account);
	}

	private static void SelectNotificationsAccount(Control page, IAccount account)
	{
		// Searches the page's child controls at every depth by the control name. A page without
		// such a selector is left as it is.
		foreach (var selector in page.Controls.Find("accountSelector", true).OfType<ControlNotificationAccountSelector>())
			selector.TrySelectAccount(account);
	}

	private ControlSettingsBase GetPage(string name)
	{
		if (!pages.TryGetValue(name, out var page))
		{
			// The name must be one of the table's names, because First throws when none matches.
			page = pageTypes.First(p => p.Name == name).Create();
			page.SharedSettings = sharedSettings;
			// Docked to the top, the page spans the panel's width and keeps its own height.
			page.Dock = DockStyle.Top;
			pages.Add(name, page);
		}

		return page;
	}

	private void listPages_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (listPages.SelectedIndex < 0)
			return;

		var page = GetPage(pageTypes[listPages.SelectedIndex].Name);
		panelPage.SuspendLayout();
		// Clearing only detaches the previous page. It stays in the dictionary with its unsaved
		// edits, ready to be checked and saved later.
		panelPage.Controls.Clear();
		panelPage.Controls.Add(page);
		panelPage.ResumeLayout();
	}

	/// <summary>
	/// Checks every page that was shown, showing the first that refuses; saves them all when
	/// every page agrees.
	/// </summary>
	private bool SavePages()
	{
		foreach (var pair in pages)
		{
			if (!pair.Value.CheckSettings())
			{
				// Dictionary keys carry no prefix, so "tab" is added before the page is shown.
				SwitchToTabPanel("tab" + pair.Key);
				return false;
			}
		}

		// Saving starts only after every created page has passed its check, so a single refusal
		// leaves all pages unsaved.
		foreach (var page in pages.Values)
			page.SaveSettings();

		return true;
	}

	private void buttonOk_Click(object sender, EventArgs e)
	{
		if (SavePages())
		{
			// The result is set before Close so that the caller of ShowDialog receives OK.
			DialogResult = DialogResult.OK;
			Close();
		}
	}

	private void buttonApply_Click(object sender, EventArgs e)
	{
		// The event fires only when every page passed its check and was saved, and the window
		// stays open.
		if (SavePages())
			AppliedChanges?.Invoke(this, EventArgs.Empty);
	}
}
