/*
 * Sidebar box that shows the chat contact roster, a search box that filters it, and a header with
 * the chosen account's avatar, online status and status menu. The account picker drives
 * everything: each change rebuilds the roster's view through createFolder, moves the avatar-change
 * subscription to the new account, and refreshes the status text, color and avatar. With no
 * account selected, the box works on all accounts at once. It shows one aggregated folder, the
 * best status across local accounts, and per-account submenus. Cached images (avatar, warning
 * icon, recolored arrow) are dropped whenever size, theme or status changes and rebuilt lazily on
 * the next paint or request.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.IM;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.Contact;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Forms;
using RenriVel.UI.IM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls;
using CaptionButtonInfo = RenriVel.Common.UI.Forms.BorderlessForm.CaptionButtonInfo;
using RenriVel.Common;
using RenriVel.Storage.Application;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.Utils;
using ToolStripItem = System.Windows.Forms.ToolStripItem;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Controls.RightSpine
{
	public class ControlSidebarBoxContacts : ControlSidebarBox, ISidebarDatagridContainer
	{
		/// <summary>
		/// True when the selected account, or in the all-accounts view any local account, is
		/// offline because of an authentication error; set by refreshStatus and read when painting
		/// the header.
		/// </summary>
		private bool showWarning;
		/// <summary>
		/// Shows detail balloons for contact items in the roster grid; created once in the
		/// constructor and disposed with the box.
		/// </summary>
		private readonly SidebarDetailsFormManager contactDetailsManager;
		/// <summary>
		/// Color of the current status, kept so the drop-down arrow can be recolored to match the
		/// status text.
		/// </summary>
		private Color statusColor;

		/// <summary>
		///     Cached re-colored drop-down image that matches the wanted size
		///     and the current status color
		/// </summary>
		private Bitmap cachedRecoloredImage;

		/// <summary>
		/// Warning icon tinted with the active theme's color; built lazily by getWarningImage and
		/// cleared on theme change so the next request picks up the new tint.
		/// </summary>
		private Image warningImg;

		/// <summary>
		/// Scaled copy of the header avatar owned by this control; null means it must be rebuilt on
		/// the next header paint.
		/// </summary>
		private Image cachedAvatar;
		/// <summary>
		/// Status drawn in the header; stays Offline when no account or no local account reports
		/// anything ranked higher.
		/// </summary>
		private OnlineStatus status = OnlineStatus.Offline;

		/// <summary>
		/// Account whose configuration PropertyChanged is currently subscribed, so the handler can
		/// be detached when the selection changes or the box is disposed.
		/// </summary>
		private IAccount lastSelectedAccount;
		/// <summary>
		/// Set at the end of OnLoad; until then, account changes are not written back to the saved
		/// contact-list account.
		/// </summary>
		private bool loaded;

		/// <summary>
		///     Occurs when the selected contact changes
		/// </summary>
		public event EventHandler SelectedContactChanged;

		/// <summary>
		///     Initializes a new instance of the <see cref="ControlSidebarBoxContacts"/> class.
		/// </summary>
		public ControlSidebarBoxContacts()
		{
			// The designer-built controls must exist before any of the menu items below are
			// touched.
			InitializeComponent();

			// In the designer only the layout is needed; settings, singletons and accounts are not
			// touched.
			if (UIUtils.DesignMode)
			{
				return;
			}

			controlSidebarSearch.SearchString = Resources.UI.Controls_base.Search;
			controlToolStripButtonAccounts.AllAccountsText = Resources.UI.Controls_base.AllChatContacts;
			CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
			// Starts from the saved preference, and the server can lock the item against edits.
			menuItem_Options_ShowOnlineUsersOnly.Checked = Program.Settings.GetContactListShowOnlyOnline(true);
			menuItem_Options_ShowOnlineUsersOnly.Enabled =
				ServerSettings.Instance.IsSettingAllowedToEdit("ContactListShowOnlyOnline");
			menuItem_Options_ShowAvatar.Checked = Program.Settings.ContactListMultiline;
			controlContactRoster.DataGrid.MultiLine = menuItem_Options_ShowAvatar.Checked;
			controlContactRoster.ContextMenuOpening += ContextMenuStrip_Opening;
			menuItem_Options_SortContacts_Alphabetically.Enabled = menuItem_Options_SortContacts_ByOnlineStatus.Enabled =
				ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Settings.Settings.ContactListSortStyle));

			// Each status item gets the image of the status its click handler sets, e.g. the
			// Available item sets Away and the Away item sets Idle; StatusToText maps back the
			// same way.
			menuItem_OnlineStatus_Available.AssignImages(OnlineStatus.Away);
			menuItem_OnlineStatus_Away.AssignImages(OnlineStatus.Idle);
			menuItem_OnlineStatus_DND.AssignImages(OnlineStatus.DoNotDisturb);
			menuItem_OnlineStatus_FreeForChat.AssignImages(OnlineStatus.FreeForChat);
			menuItem_OnlineStatus_Offline.AssignImages(OnlineStatus.Offline);
			menuItem_OnlineStatus_Online.AssignImages(OnlineStatus.Online);

			// Sets the initial status text and color before any account has been selected.
			refreshStatus();

			// The manager registers the contact details control for ContactItem rows; SettingValue
			// lets this box add extra data before a balloon is shown.
			contactDetailsManager = new SidebarDetailsFormManager(controlContactRoster.DataGrid, this);
			contactDetailsManager.AddFormHandler(typeof(ControlSidebarContactDetails), typeof(ContactItem));
			contactDetailsManager.SettingValue += contactDetailsManager_SettingValue;

			// Scrolling moves rows under a visible balloon, so the manager is told to update its
			// position.
			controlContactRoster.MouseWheel += controlContactRoster_MouseWheel;

			ServerSettings.Instance.ServerSettingsImported += ServerSettings_Imported;
		}

		/// <summary>
		/// When detached, the Undock item and the separator above it are hidden; Checked mirrors
		/// the detached state.
		/// </summary>
		public override bool Detached
		{
			get => base.Detached;
			set
			{
				base.Detached = value;
				menuItem_Options_Undock.Visible = menuItem_Options_Separator2.Visible = !Detached;
				menuItem_Options_Undock.Checked = Detached;
			}
		}

		/// <summary>
		/// Counts accounts known to the account picker; the per-account status submenus appear only
		/// when this is above one.
		/// </summary>
		private int ImEnabledAccountCount => controlToolStripButtonAccounts.Accounts.Count();

		/// <summary>
		///     Raises the <see cref="E:SelectedContactChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnSelectedContactChanged(EventArgs e)
		{
			// Copies nothing first, so handlers see the event as raised from this box with the
			// roster's event args.
			if (SelectedContactChanged != null)
			{
				SelectedContactChanged(this, e);
			}
		}

		/// <summary>
		/// Imported server settings may change locked values, so the online-only flag and sort
		/// style are re-read. The current check state is passed as the fallback, and the click
		/// handler is reused to apply it.
		/// </summary>
		private void ServerSettings_Imported()
		{
			this.SafeInvoke(() =>
						{
							menuItem_Options_ShowOnlineUsersOnly.Checked = Program.Settings.GetContactListShowOnlyOnline(menuItem_Options_ShowOnlineUsersOnly.Checked);
							showOnlineUsersOnlyToolStripMenuItem_Click(null, EventArgs.Empty);
							controlContactRoster.SortByOnlineStatus = Program.Settings.ContactListSortStyle == "ByOnlineStatus";
						});
		}

		private void ContextMenuStrip_Opening(object sender, EventArgs e)
		{
			// Closes any open detail balloon so it does not overlap the roster's context menu.
			contactDetailsManager.HideBalloon();
			var account = controlContactRoster.GetActiveIMAccount();
			menuItem_Options_AddContact.Enabled = true;
		}

		/// <summary>
		/// Texts taken from resources are set again in the new culture, and the status text is
		/// refreshed from the relocalized menu items.
		/// </summary>
		private void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			controlSidebarSearch.SearchString = Resources.UI.Controls_base.Search;
			controlToolStripButtonAccounts.AllAccountsText = Resources.UI.Controls_base.AllChatContacts;
			controlSidebarSearch.Invalidate();
			refreshStatus();
		}

		/// <summary>
		///     Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		///     <see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// Unsubscribes from every singleton and account event first so none of them can reach
			// this box after disposal.
			if (disposing)
			{
				if (lastSelectedAccount != null)
				{
					lastSelectedAccount.GetBindingAccount().Configuration.PropertyChanged -= Configuration_PropertyChanged;
				}

				if (!UIUtils.DesignMode)
				{
					CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
					ServerSettings.Instance.ServerSettingsImported -= ServerSettings_Imported;
				}

				foreach (var account in controlToolStripButtonAccounts.Accounts)
				{
					account.PresenceChanged -= IIMAccount_PresenceChanged;
					account.OnlineChanged -= Account_OnlineChanged;
					account.OwnAvatarChanged -= Account_OwnAvatarChanged;
				}

				cachedAvatar?.Dispose();
				cachedAvatar = null;

				warningImg?.Dispose();
				warningImg = null;

				// Clearing the roster's folder before disposing the manager detaches the grid from
				// its data source.
				controlContactRoster.ActiveFolder = null;
				contactDetailsManager?.Dispose();

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		///     Raises the <see cref="E:System.Windows.Forms.Control.Load" /> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			// Restores the account saved as a configuration UID; an empty value, or a UID matching
			// no known account (FirstOrDefault gives null), selects the all-accounts view.
			base.OnLoad(e);

			var selectedAccountUid = Program.Settings.ContactListChatAccount;
			if (string.IsNullOrEmpty(selectedAccountUid))
			{
				controlToolStripButtonAccounts.SelectAccount(null);
			}
			else
			{
				var account = controlToolStripButtonAccounts.Accounts.FirstOrDefault(account => account?.Configuration?.ConfigurationUID == selectedAccountUid);

				controlToolStripButtonAccounts.SelectAccount(account);
			}

			// The roster gets its folder only after the selection is restored, so the first view
			// already matches it.
			refreshInfoColor();
			controlContactRoster.ActiveFolder = createFolder(controlToolStripButtonAccounts.Accounts.ToList());

			// Setting the flag last keeps AccountChanged from writing the setting back while it is
			// only being restored.
			loaded = true;
		}

		/// <summary>
		///     <para>This method is called by the framework when scaling of the object takes place.</para>
		///     <para>
		///         Use it to override specific control scaling logic. When overriding it,
		///         call the base class's implementation first. If you don't then properties that are
		///         tied to scaling (such as Height and Width) will be set to incorrect values.
		///     </para>
		/// </summary>
		/// <param name="factor">The factor by which the height and width of the control will be scaled.</param>
		/// <param name="specified">A <see cref="T:System.Windows.Forms.BoundsSpecified" /> value that specifies the bounds of the control to use when scaling.</param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// The avatar was built for the old scale; dropping it makes the next header paint
			// rebuild it at the new size.
			cachedAvatar?.Dispose();
			cachedAvatar = null;
			base.ScaleControl(factor, specified);
		}

		/// <summary>
		///     Defines the <see cref="FormSidebarDetachedBox" /> for the detached version of the current <see cref="ControlSidebar"/>.
		/// </summary>
		/// <param name="form">Parent form to be set as 'detached' and to have it's mode changed.</param>
		public override void DefineDetachedForm(FormSidebarDetachedBox form)
		{
			base.DefineDetachedForm(form);

			// The form starts with the saved always-on-top choice.
			form.TopMost = Program.Settings.SidebarDetachedBoxOnTop;

			// Buttons already on the form, found by tag, get their tooltips set again from
			// resources.
			foreach (var additionalButton in form.AdditionalButtons)
			{
				if (additionalButton.Tag == "alwaysOnTop")
				{
					additionalButton.ToolTipCaption = Resources.UI.Controls.ControlSidebar_base.AlwaysOnTop;
				}

				if (additionalButton.Tag == "settings")
				{
					additionalButton.ToolTipCaption = Resources.UI.Controls.ControlSidebar_base.Settings;
				}
			}

			// The pin button toggles TopMost, swaps between the pin and unpin images, and saves
			// the choice for the next detach.
			var onTopButton = new CaptionButtonInfo();
			onTopButton.Tag = "alwaysOnTop";
			onTopButton.ToolTipCaption = Resources.UI.Controls.ControlSidebar_base.AlwaysOnTop;
			onTopButton.Checked = form.TopMost;
			onTopButton.ImageList = form.TopMost ? MultiResImageResources.Pin : MultiResImageResources.Unpin;

			onTopButton.Click += (sender, e) =>
								{
									form.TopMost = !form.TopMost;
									onTopButton.Checked = form.TopMost;
									onTopButton.ImageList = form.TopMost ? MultiResImageResources.Pin : MultiResImageResources.Unpin;
									Program.Settings.SidebarDetachedBoxOnTop = form.TopMost;
								};
			form.AdditionalButtons.Add(onTopButton);

			var settingsButton = new CaptionButtonInfo();
			settingsButton.Tag = "settings";
			settingsButton.ToolTipCaption = Resources.UI.Controls.ControlSidebar_base.Settings;
			settingsButton.ImageList = MultiResImageResources.CustomizeDarkGray;
			// Opens the options menu under the caption bar, aligned with the settings button's
			// left edge.
			settingsButton.Click += (sender, e) => { ContextMenuSettings?.Show(this, new Point(settingsButton.ButtonRect.Left, 0)); };
			form.AdditionalButtons.Add(settingsButton);
		}

		/// <summary>
		///     Raises the <see cref="ControlSidebarBox.ThemeChanged"/> event.
		/// </summary>
		protected override void OnThemeChanged()
		{
			// The warning tint and info-bar colors come from the theme, so both are refreshed, and
			// refreshStatus re-derives the status color.
			base.OnThemeChanged();
			refreshInfoColor();
			warningImg?.Dispose();
			warningImg = null;
			refreshStatus();
		}

		/// <summary>
		///     Sets the appropriate settings.
		/// </summary>
		public override void ReloadSettings()
		{
			base.ReloadSettings();

			// The grid look is taken from the global settings through SetDataGridStyle.
			RightSpine.ApplySettingsToSidebarDatagrid(this);
			refreshStatus();
		}

		/// <summary>
		/// Returns the view for the roster: one AggregatedViewProvider over all given accounts when
		/// none is selected, otherwise the selected account's contact folder. Search text is parsed
		/// into a query condition first. A parse error is shown in the error panel and leaves the
		/// condition null, so the view is returned unfiltered.
		/// </summary>
		private IViewProvider createFolder(IEnumerable<IAccount> accounts)
		{
			QueryCondition condition = null;
			// The text counts only while the search box is in filtered state; otherwise the view
			// is unfiltered and any old error is hidden.
			var searchString = controlSidebarSearch.IsFiltered ? controlSidebarSearch.Text : "";
			if (string.IsNullOrEmpty(searchString))
			{
				setSearchErrorMessage(null);
			}
			else
			{
				try
				{
					condition = QueryTextConverter.StringToQuery(searchString, ItemType.Contact)?.Condition;
					setSearchErrorMessage(null);
				}
				catch (QueryTextConverter.QueryConversionException e)
				{
					setSearchErrorMessage(e.Message);
				}
			}

			if (controlToolStripButtonAccounts.SelectedAccount == null)
			{
				var aggregatedViewProvider = new AggregatedViewProvider(Program.AccountManager);
				foreach (var account in accounts)
				{
					// Only the first contact home folder of each account is used; accounts without
					// one are skipped.
					var home = ((IAccountWithFolder)account).GetHomeSet(FolderType.Contact).FirstOrDefault();
					if (home != null)
						aggregatedViewProvider.Add(home);
				}

				if (condition != null)
				{
					// In the aggregated case the condition is set on the provider instead of on
					// each folder.
					aggregatedViewProvider.Query = condition;
				}
				return aggregatedViewProvider;
			}
			else
			{
				var home = ((IAccountWithFolder)controlToolStripButtonAccounts.SelectedAccount).GetHomeSet(FolderType.Contact).FirstOrDefault();
				// A single account with no contact folder returns null, which leaves the roster
				// without a folder.
				if (condition != null && home != null)
				{
					home = home.CreateFilteredFolder(condition);
				}
				return home;
			}
		}

		/// <summary>
		/// A null message hides the error panel; any other value shows it with that text.
		/// </summary>
		private void setSearchErrorMessage(string error)
		{
			if (error != null)
			{
				panelSearchError.Visible = true;
				labelSearchError.Text = error;
			}
			else
			{
				panelSearchError.Visible = false;
			}
		}

		private void refreshInfoColor()
		{
			// The error bar uses the theme's information bar color, and its label follows this
			// box's ForeColor.
			panelSearchError.BackColor = ThemeManager.Instance.GetActiveTheme(this).InformationBarBackground;
			labelSearchError.ForeColor = ForeColor;
		}

		/// <summary>
		/// Runs whenever the picker's selection changes: clears the search filter, rebuilds the
		/// view, moves the configuration subscription from the previous account to the new one,
		/// saves the choice once loaded, then refreshes avatar and status.
		/// </summary>
		private void controlToolStripButtonAccounts_AccountChanged(object sender,
																					EventArgs e)
		{
			controlSidebarSearch.IsFiltered = false;

			controlToolStripButtonAccounts.Enabled = true;
			controlContactRoster.ActiveFolder = createFolder(controlToolStripButtonAccounts.Accounts.ToList());

			if (lastSelectedAccount != null)
			{
				lastSelectedAccount.GetBindingAccount().Configuration.PropertyChanged -= Configuration_PropertyChanged;
			}

			var selectedAccount = controlToolStripButtonAccounts.SelectedAccount;
			lastSelectedAccount = selectedAccount;

			if (selectedAccount != null)
			{
				selectedAccount.GetBindingAccount().Configuration.PropertyChanged += Configuration_PropertyChanged;
			}

			// The all-accounts view is saved as an empty string, which OnLoad reads back as no
			// selection.
			if (loaded)
			{
				Program.Settings.ContactListChatAccount = (selectedAccount == null) ? "" : selectedAccount.Configuration.ConfigurationUID;
			}

			refreshAvatar();
			refreshStatus();
		}

		/// <summary>
		/// The view is rebuilt only when the removed account was shown, either selected or part of
		/// the all-accounts view. The removed account is filtered out of the list passed to
		/// createFolder.
		/// </summary>
		private void controlToolStripButtonAccounts_AccountRemoved(object sender,
																	AccountEventArgs e)
		{
			var imAccount = (IIMAccount)e.Account;
			imAccount.PresenceChanged -= IIMAccount_PresenceChanged;
			imAccount.OwnAvatarChanged -= Account_OwnAvatarChanged;
			e.Account.OnlineChanged -= Account_OnlineChanged;

			if ((controlToolStripButtonAccounts.SelectedAccount == e.Account) || (controlToolStripButtonAccounts.SelectedAccount == null))
			{
				controlContactRoster.ActiveFolder = createFolder(controlToolStripButtonAccounts.Accounts.Where(acc => acc != e.Account).ToList());
			}
		}

		/// <summary>
		/// Subscribes to the new account's presence, avatar and online events; a single-account
		/// view is unaffected, so only the aggregated view is rebuilt.
		/// </summary>
		private void controlToolStripButtonAccounts_AccountAdded(object sender, AccountEventArgs e)
		{
			refreshStatus();
			var imAccount = (IIMAccount)e.Account;
			imAccount.PresenceChanged += IIMAccount_PresenceChanged;
			imAccount.OwnAvatarChanged += Account_OwnAvatarChanged;
			e.Account.OnlineChanged += Account_OnlineChanged;

			if (controlToolStripButtonAccounts.SelectedAccount == null)
			{
				controlContactRoster.ActiveFolder = createFolder(controlToolStripButtonAccounts.Accounts.ToList());
			}
		}

		private void Configuration_PropertyChanged(object sender,
			PropertyChangedEventArgs e)
		{
			// Only avatar-related properties matter here; the refresh is deferred through
			// SafeBeginInvoke instead of running inside the configuration's event.
			if (e.PropertyName == nameof(AccountConfiguration.Avatar) || e.PropertyName == nameof(AccountConfiguration.AvatarType))
			{
				this.SafeBeginInvoke(
					() =>
						{
							refreshAvatar();
						});
			}
		}

		private void controlContactRoster_FocusedContactChanged(object sender, EventArgs e)
		{
			// Reacts only while focus is inside this box, so programmatic focus changes elsewhere
			// do not retarget the sidebar's bound object.
			if (ContainsFocus)
			{
				OnSelectedContactChanged(e);
				if (Sidebar != null)
				{
					Sidebar.BoundObject = controlContactRoster.FocusedContact;
				}
			}
		}

		private void addContactToolStripMenuItem_Click(object sender, EventArgs e)
		{
			controlContactRoster.AddNewContact();
		}

		private void showAvatarToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// CheckOnClick has already flipped the item, so its state is the new value to apply
			// and save.
			controlContactRoster.DataGrid.MultiLine = menuItem_Options_ShowAvatar.Checked;

			Program.Settings.ContactListMultiline = menuItem_Options_ShowAvatar.Checked;
		}


		private void showOnlineUsersOnlyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Applies the already toggled check state; also called from ServerSettings_Imported
			// with a null sender.
			controlContactRoster.ShowOnlyOnline = menuItem_Options_ShowOnlineUsersOnly.Checked;
		}

		private void undockToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Detached)
			{
				// Attach and detach both go through the owning sidebar; without one nothing
				// changes, but the box is still laid out and repainted.
				Sidebar?.AttachBox(this);
			}
			else
			{
				Sidebar?.DetachBox(this);
			}

			PerformLayout();
			Invalidate();
		}

		private void contactDetailsManager_SettingValue(object sender, BalloonFormValueEventArgs e)
		{
			// Extra info is requested whenever the roster's folder is not a plain Folder, such as
			// the aggregated all-accounts view.
			e.AdditionalInfo = !(controlContactRoster.ActiveFolder is Folder);
		}

		private void controlContactRoster_MouseWheel(object sender, MouseEventArgs e)
		{
			contactDetailsManager?.Update();
		}

		private void panelLine_Paint(object sender, PaintEventArgs e)
		{
			using (var p = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
			{
				// Draws a one-pixel theme line along the top edge of the panel.
				e.Graphics.DrawLine(p, 0, 0, Width, 0);
			}
		}

		private void showGroupsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			controlContactRoster.UseGroups = !controlContactRoster.UseGroups;
		}

		private void contextMenuOptions_Opening(object sender, CancelEventArgs e)
		{
			// Add Contact is enabled only when the roster can name an account to add the contact
			// to.
			var addContactEnabled = controlContactRoster.GetIMAccountForAddition() != null;
			menuItem_Options_AddContact.Enabled = addContactEnabled;

			// Show the "Use groups" option and keep its state in sync
			menuItem_Options_ShowGroups.Checked = controlContactRoster.UseGroups;
			// Grouping is disabled only if sorting by online status is enabled
			if (controlContactRoster.SortByOnlineStatus)
			{
				menuItem_Options_ShowGroups.Enabled = false;
			}
			else
			{
				menuItem_Options_ShowGroups.Enabled = true;
			}

			// The two sort items act as a pair of radio options; exactly one is checked.
			menuItem_Options_SortContacts_Alphabetically.Checked = controlContactRoster.SortByOnlineStatus == false;
			menuItem_Options_SortContacts_ByOnlineStatus.Checked = menuItem_Options_SortContacts_Alphabetically.Checked == false;
		}

		private void alphabeticallyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			controlContactRoster.SortByOnlineStatus = false;
		}

		private void byOnlineStatusToolStripMenuItem_Click(object sender, EventArgs e)
		{
			controlContactRoster.SortByOnlineStatus = true;
		}

		private void menuItem_Options_Search_Click(object sender, EventArgs e)
		{
			// Search lives in the toolbar, so the box is expanded too if it was collapsed.
			showSearch();
			if (!Expanded)
			{
				Expand();
			}
		}

		private void controlSidebarSearch_FilterChanged(object sender, EventArgs e)
		{
			// While a filter is active the online-only restriction is lifted so matching offline
			// contacts also appear.
			SuspendLayout();
			controlSidebarSearch.ShowSearchIcon = true;
			controlContactRoster.ShowOnlyOnline = false;
			controlContactRoster.ActiveFolder = createFolder(controlToolStripButtonAccounts.Accounts.ToList());
			ResumeLayout();
		}

		private void controlSidebarSearch_FilterClear(object sender,
			ControlSearchTextBox.FilterClearEventArgs e)
		{
			SuspendLayout();
			// The toolbar closes only when the filter was cleared with the mouse; other clear
			// reasons keep it open.
			if (e.FilterClearReason == ControlSearchTextBox.FilterReason.ByMouse)
			{
				hideSearch();
			}
			controlSidebarSearch.ShowSearchIcon = false;

			// Clearing the search restores the online-only choice from the menu item.
			controlContactRoster.ShowOnlyOnline = menuItem_Options_ShowOnlineUsersOnly.Checked;
			controlContactRoster.ActiveFolder = createFolder(controlToolStripButtonAccounts.Accounts.ToList());
			ResumeLayout();
		}

		private void controlContactRoster_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Typing a letter or digit in the roster opens search seeded with that character, e.g.
			// pressing "a" filters on "a" with the caret at the end.
			if (char.IsLetterOrDigit(e.KeyChar))
			{
				showSearch();
				controlSidebarSearch.Text = e.KeyChar.ToString();
				controlSidebarSearch.IsFiltered = true;
				controlSidebarSearch.ScrollToEnd(true);
			}
		}

		private void controlSidebarSearch_Leave(object sender, EventArgs e)
		{
			// Leaving an empty search box closes the toolbar; leaving with text keeps the filter
			// visible.
			if (controlSidebarSearch.Text == "")
			{
				hideSearch();
			}
		}

		private void controlSidebarSearch_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape clears and closes search once; Handled stops other handlers from acting on
			// the same key.
			if (!e.Handled && e.KeyCode == Keys.Escape)
			{
				controlSidebarSearch.Text = "";
				controlSidebarSearch.IsFiltered = false;
				hideSearch();
				e.Handled = true;
			}
		}

		private void showSearch()
		{
			controlToolbar.Visible = true;
			controlSidebarSearch.Focus();
		}

		private void hideSearch()
		{
			controlToolbar.Visible = false;
			controlContactRoster.Focus();
		}

		[Browsable(false)]
		public virtual ControlDataGrid DataGrid => controlContactRoster.DataGrid;

		/// <summary>
		/// Applies the global grid style but keeps the roster's own multiline line height, and
		/// turns off alternating row colors. It always returns true.
		/// </summary>
		public bool SetDataGridStyle()
		{
			DataGrid.BeginUpdate();
			var lineHeight = DataGrid.MultilineLineHeight;
			UIUtils.SetDataGridStyleFromSettings(DataGrid);
			DataGrid.MultilineLineHeight = lineHeight;
			DataGrid.UseOddItemBackColor = false;
			DataGrid.EndUpdate();
			return true;
		}

		/// <summary>
		/// Presence changes only refresh the header status; the work is routed through
		/// SafeBeginInvoke.
		/// </summary>
		private void IIMAccount_PresenceChanged(object sender, PresenceStatusEventArgs e)
		{
			this.SafeBeginInvoke(() =>
								{
									refreshStatus();
								});
		}

		private void Account_OnlineChanged(object sender, OnlineStatusEventArgs e)
		{
			this.SafeBeginInvoke(() =>
								{
									refreshStatus();
								});
		}

		private void Account_OwnAvatarChanged(object sender, EventArgs e)
		{
			this.SafeBeginInvoke(() =>
								{
									refreshAvatar();
								});
		}

		private Image getWarningImage()
		{
			// Built once at 16x16 scaled to this control and tinted with the theme's warning
			// color; the cached image is reused until a theme change clears it.
			warningImg ??= MultiResImageResources.Warning2.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16))).MakeTintedImage(ThemeManager.Instance.GetActiveTheme(this).AccountWarning);

			return warningImg;
		}

		private void refreshAvatar()
		{
			// Only the cache is dropped here; the avatar itself is rebuilt in
			// tableLayout_Top_Paint.
			cachedAvatar?.Dispose();
			cachedAvatar = null;

			tableLayout_Top.Invalidate();
		}

		private void refreshStatus()
		{
			// The arrow image is tinted with the status color, so a new status needs a new image.
			if (cachedRecoloredImage != null)
			{
				cachedRecoloredImage.Dispose();
				cachedRecoloredImage = null;
			}

			status = OnlineStatus.Offline;
			showWarning = false;

			var account = controlToolStripButtonAccounts.SelectedAccount;
			if (account != null)
			{
				// With a selected account, its own status is used as it is and only that account
				// can raise the warning.
				status = account.Status.Status;

				if (!account.GetOnlineState(out var reason) && (reason == OfflineReason.AuthenticationError))
				{
					showWarning = true;
				}
			}
			else
			{
				// Without a selection, the status with the highest priority among local accounts
				// wins. With no accounts it stays Offline. Because the comparison is strict, the
				// first account seen keeps the slot on equal priority.
				foreach (var acc in Program.AccountManager.LocalIMAccounts)
				{
					var sts = acc.Status.Status;
					if (RenriVel.IM.Common.GetOnlineStatusPriority(sts) > RenriVel.IM.Common.GetOnlineStatusPriority(status))
					{
						status = sts;
					}

					if (!acc.GetOnlineState(out var reason) && (reason == OfflineReason.AuthenticationError))
					{
						showWarning = true;
					}
				}
			}

			stripButton_OnlineStatus.Text = StatusToText(status);
			// The same color is stored for hover and for the drop-down arrow recolor.
			stripButton_OnlineStatus.ForeColor = stripButton_OnlineStatus.HoverForeColor = this.statusColor = StatusToColor(status);

			Invalidate();
		}

		private void toolStripIMAway_Click(object sender, EventArgs e)
		{
			// Tag holds the account only on items from the per-account submenus; for the fixed
			// items it is null and changeIMStatus falls back to the selection.
			changeIMStatus((sender as ToolStripMenuItem)?.Tag as IIMAccount, OnlineStatus.Idle);
		}

		private void toolStripIMOnline_Click(object sender, EventArgs e)
		{
			changeIMStatus((sender as ToolStripMenuItem)?.Tag as IIMAccount, OnlineStatus.Online);
		}

		private void toolStripIMOffline_Click(object sender, EventArgs e)
		{
			changeIMStatus((sender as ToolStripMenuItem)?.Tag as IIMAccount, OnlineStatus.Offline);
		}

		private void toolStripIMNotAvailable_Click(object sender, EventArgs e)
		{
			changeIMStatus((sender as ToolStripMenuItem)?.Tag as IIMAccount, OnlineStatus.Away);
		}

		private void toolStripIMDND_Click(object sender, EventArgs e)
		{
			changeIMStatus((sender as ToolStripMenuItem)?.Tag as IIMAccount, OnlineStatus.DoNotDisturb);
		}

		private void toolStripIMFreeForChat_Click(object sender, EventArgs e)
		{
			changeIMStatus((sender as ToolStripMenuItem)?.Tag as IIMAccount, OnlineStatus.FreeForChat);
		}

		private void changeIMStatus(IIMAccount account, OnlineStatus status)
		{
			// An account from the clicked item wins over the picker selection; if both are null
			// the status goes to every local account.
			var selectedAccount = account ?? controlToolStripButtonAccounts.SelectedAccount;

			if (selectedAccount == null)
			{
				// All

				foreach (var acc in Program.AccountManager.LocalIMAccounts)
				{
					GUIStatus.Instance.HideErrors(acc);
					// Both the stored user status and the live status are set, the latter with the
					// default text for that status; shown errors are hidden first.
					acc.IMConfiguration.UserStatus = status;
					acc.Status = new ExtendedOnlineStatus(status, RenriVel.IM.Common.GetDefaultOnlineStatusText(status));
				}
			}
			else
			{
				// Specific

				GUIStatus.Instance.HideErrors(selectedAccount);
				selectedAccount.IMConfiguration.UserStatus = status;
				selectedAccount.Status = new ExtendedOnlineStatus(status, RenriVel.IM.Common.GetDefaultOnlineStatusText(status));
			}
		}

		private Image StatusToImage(OnlineStatus status)
		{
			// Status icons are requested at 16x16 scaled to this control's DPI.
			return OnlineStatusManager.GetOnlineStatusBitmap(status, ScaleUtils.Scale(this, new Size(16, 16)));
		}

		private Color StatusToColor(OnlineStatus status)
		{
			return OnlineStatusManager.GetOnlineStatusColor(status);
		}

		private string StatusToText(OnlineStatus status)
		{
			// Unknown values fall back to the Offline text; each case uses the item whose click
			// sets that status.
			switch (status)
			{
				default:
				case OnlineStatus.Offline:
					return menuItem_OnlineStatus_Offline.Text;
				case OnlineStatus.Online:
					return menuItem_OnlineStatus_Online.Text;
				case OnlineStatus.Idle:
					return menuItem_OnlineStatus_Away.Text;
				case OnlineStatus.Away:
					return menuItem_OnlineStatus_Available.Text;
				case OnlineStatus.FreeForChat:
					return menuItem_OnlineStatus_FreeForChat.Text;
				case OnlineStatus.DoNotDisturb:
					return menuItem_OnlineStatus_DND.Text;
			}
		}

		/// <summary>
		/// Rebuilds the dynamic parts of the status menu on each opening: the profile and
		/// status-text entries, and, in the all-accounts view with several accounts, one submenu
		/// per account. With a selected account the entries act on it directly. Otherwise they get
		/// one child item per online local account.
		/// </summary>
		private void stripButton_OnlineStatus_DropDownOpening(object sender, CancelEventArgs e)
		{
			var iconSize = ScaleUtils.Scale(this, new Size(16, 16));
			var account = controlToolStripButtonAccounts.SelectedAccount;

			stripButton_OnlineStatus.DropDown?.SuspendLayout();

			var enabled = false;
			// Old children and tag are cleared, and the handler is removed before it may be added
			// again, so repeated openings never attach it twice.
			menuItem_OnlineStatus_ChangeMyProfile.DropDownItems.Clear();
			menuItem_OnlineStatus_ChangeMyProfile.Tag = null;
			menuItem_OnlineStatus_ChangeMyProfile.Click -= menuProfile_Click;
			if (account != null)
			{
				if (account.IsOnline)
				{
					menuItem_OnlineStatus_ChangeMyProfile.Tag = account;
					// An online account stays in the tag even when disabled; the entry works only
					// when connected and able to edit profile info.
					if (account.IsConnected() && account.Capabilities.HasFlag(IMAccountCapabilities.ProfileInfo))
					{
						enabled = true;
						menuItem_OnlineStatus_ChangeMyProfile.Click += menuProfile_Click;
					}
				}
			}
			else
			{
				foreach (var acc in Program.AccountManager.LocalIMAccounts)
				{
					if (acc.IsOnline)
					{
						// Ampersands are escaped so account names are not read as menu mnemonics.
						var item = new ToolStripMenuItemEx(acc.IMConfiguration.AccountName.EscapeAmpersand());
						item.Tag = acc;

						assignOnlineStatusImage(item, acc);

						item.Enabled = acc.IsConnected() && acc.Capabilities.HasFlag(IMAccountCapabilities.ProfileInfo);
						item.Click += menuProfile_Click;
						item.AllowImageInvert = false;
						menuItem_OnlineStatus_ChangeMyProfile.DropDownItems.Add(item);

						enabled = true;
					}
				}
			}
			menuItem_OnlineStatus_ChangeMyProfile.Enabled = enabled;

			enabled = false;
			menuItem_OnlineStatus_ChangeMyStatusText.DropDownItems.Clear();
			menuItem_OnlineStatus_ChangeMyStatusText.Tag = null;
			menuItem_OnlineStatus_ChangeMyStatusText.Click -= menuChangeStatusText_Click;
			if (account != null)
			{
				if (account.IsOnline)
				{
					menuItem_OnlineStatus_ChangeMyStatusText.Tag = account;
					if (account.IsConnected() && account.Capabilities.HasFlag(IMAccountCapabilities.StatusChange))
					{
						enabled = true;
						menuItem_OnlineStatus_ChangeMyStatusText.Click += menuChangeStatusText_Click;
					}
				}
			}
			else
			{
				foreach (var acc in Program.AccountManager.LocalIMAccounts)
				{
					if (acc.IsOnline)
					{
						var item = new ToolStripMenuItemEx(acc.IMConfiguration.AccountName.EscapeAmpersand());
						item.Tag = acc;

						assignOnlineStatusImage(item, acc);

						item.Enabled = acc.IsConnected() && acc.Capabilities.HasFlag(IMAccountCapabilities.StatusChange);
						item.Click += menuChangeStatusText_Click;
						item.AllowImageInvert = false;
						menuItem_OnlineStatus_ChangeMyStatusText.DropDownItems.Add(item);

						enabled = true;
					}
				}
			}
			menuItem_OnlineStatus_ChangeMyStatusText.Enabled = enabled;

			// Everything from the account separator to the end is removed, counting down from the
			// last item. For example, with the nine fixed items, the separator at index 9 and two
			// account items, indices 11, 10 and 9 are removed.
			var findTag = stripButton_OnlineStatus.DropDownItems.Find("accountSeparator", false);
			if (findTag.Length != 0)
			{
				for (int index = stripButton_OnlineStatus.DropDownItems.IndexOf(findTag[0]),
					count = stripButton_OnlineStatus.DropDownItems.Count - 1;
					count >= index;
					count--)
				{
					stripButton_OnlineStatus.DropDownItems.RemoveAt(count);
				}
			}

			// The per-account submenus are built from the local IM accounts, each with the six
			// status choices tagged with that account.
			if (ImEnabledAccountCount > 1 && account == null)
			{
				var toolStripMenuItem =
					new ToolStripSeparator { Name = "accountSeparator" };

				stripButton_OnlineStatus.DropDownItems.Add(toolStripMenuItem);

				foreach (var acc in Program.AccountManager.LocalIMAccounts)
				{
					var mainMenuItem =
						new ToolStripMenuItemEx(acc.IMConfiguration.AccountName.EscapeAmpersand())
						{
							ImageAlign = ContentAlignment.MiddleRight,
							AllowImageInvert = false
						};

					assignOnlineStatusImage(mainMenuItem, acc);

					mainMenuItem.DropDownItems.Add(
						menuItem_OnlineStatus_Online.Text, menuItem_OnlineStatus_Online.ImageList
							.GetSuitableImageForSize(iconSize), toolStripIMOnline_Click).Tag = acc;
					mainMenuItem.DropDownItems.Add(
						menuItem_OnlineStatus_FreeForChat.Text,
						menuItem_OnlineStatus_FreeForChat.ImageList.GetSuitableImageForSize(
							iconSize),
						toolStripIMFreeForChat_Click).Tag = acc;
					mainMenuItem.DropDownItems.Add(
						menuItem_OnlineStatus_Away.Text,
						menuItem_OnlineStatus_Away.ImageList.GetSuitableImageForSize(
							iconSize),
						toolStripIMAway_Click).Tag = acc;
					mainMenuItem.DropDownItems.Add(
						menuItem_OnlineStatus_Available.Text,
						menuItem_OnlineStatus_Available.ImageList.GetSuitableImageForSize
							(iconSize), toolStripIMNotAvailable_Click).Tag = acc;
					mainMenuItem.DropDownItems.Add(
						menuItem_OnlineStatus_DND.Text,
						menuItem_OnlineStatus_DND.ImageList.GetSuitableImageForSize
							(iconSize), toolStripIMDND_Click).Tag = acc;
					mainMenuItem.DropDownItems.Add(
						menuItem_OnlineStatus_Offline.Text,
						menuItem_OnlineStatus_Offline.ImageList.GetSuitableImageForSize(
							iconSize),
						toolStripIMOffline_Click).Tag = acc;
					stripButton_OnlineStatus.DropDownItems.Add(mainMenuItem);
				}
			}

			stripButton_OnlineStatus.DropDown?.ResumeLayout();
		}

		/// <summary>
		/// An account offline because of an authentication error shows the warning icon; any other
		/// account shows the icon of its current status.
		/// </summary>
		private void assignOnlineStatusImage(ToolStripMenuItemEx accountStatusItem,
			IIMAccount account)
		{
			if (!account.GetOnlineState(out var reason) && reason == OfflineReason.AuthenticationError)
			{
				accountStatusItem.Image = getWarningImage();
			}
			else
			{
				accountStatusItem.Image = StatusToImage(account.Status.Status);
			}
		}

		private void menuProfile_Click(object sender, EventArgs e)
		{
			// Items without an account tag do nothing.
			var item = (sender as ToolStripMenuItem)?.Tag as IIMAccount;
			if (item != null)
			{
				IMManager.ShowProfile(item, null);
			}
		}

		private void menuChangeStatusText_Click(object sender, EventArgs e)
		{
			// The tag is taken as a Jabber account, and the dialog opens only when the account is
			// not offline.
			var acc = (RenriVel.Protocols.Jabber.JabberAccount)((ToolStripMenuItem)sender)?.Tag;

			if (acc.Status.Status != OnlineStatus.Offline)
			{
				FormIMChangeStatusMessage frmStatus = new FormIMChangeStatusMessage(acc, acc.Status.Status);
				frmStatus.ShowDialog(this);
			}
		}

		private void stripButton_OnlineStatus_TextChanged(object sender, EventArgs e)
		{
			// The header layout is drawn by this box, so new status text needs a repaint.
			Invalidate();
		}

		private void authorizationRequestsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FormIMContactSubscription.Instance.Show();
		}

		private void fileTransfersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FormIMFileTransfers.ShowFileTransfersForm(FindForm());
		}

		private void contactPairingAssistantToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Without a selected account, the import dialog opens with no preset; otherwise it
			// opens on that account in pair mode.
			if (controlToolStripButtonAccounts.SelectedAccount == null)
			{
				using (var dlg = new FormIMContactImport())
				{
					dlg.ShowDialog(ParentForm);
				}
			}
			else
			{
				using (var dlg = new FormIMContactImport(controlToolStripButtonAccounts.SelectedAccount,
					FormIMContactImport.DefaultPairMode.Pair))
				{
					dlg.ShowDialog(ParentForm);
				}
			}
		}

		/// <summary>
		/// Recolors the gray arrow (150, 150, 150) to the current status color and caches it until
		/// refreshStatus drops it; the size requested first after a reset is the one kept.
		/// </summary>
		private void stripButton_OnlineStatus_GetDropDownImage(object sender, GetImageEventArgs e)
		{
			if (cachedRecoloredImage == null)
			{
				var straightImage = ImageResources.ArrowDownGray.GetSuitableImageForSize(e.Size);

				e.Image = cachedRecoloredImage = straightImage.RecolorImage(Color.FromArgb(150, 150, 150), statusColor);
			}
			else
			{
				e.Image = cachedRecoloredImage;
			}
		}

		private void tableLayout_Top_Paint(object sender, PaintEventArgs e)
		{
			var account = controlToolStripButtonAccounts.SelectedAccount;

			var scaleFactor = this.GetScaleFactor();
			// The avatar square is 32 logical pixels scaled by this control's factor.
			var height = ScaleUtils.Scale(scaleFactor, 32);

			Image accountImage = null;

			if ((cachedAvatar == null) && (account != null))
			{
				// Without an own avatar the shared account image is cloned, so this control owns
				// the copy it later disposes.
				if (account.OwnAvatar == null)
				{
					cachedAvatar = (Image)AccountAvatarCache.GetAccountImage(account, new Size(height, height)).Clone();
				}
				else
				{
					using (var avatar = AvatarHelper.FromData(account.OwnAvatar))
					{
						if (avatar != null)
						{
							// An own avatar is fitted into the square with its aspect ratio kept;
							// if the data cannot be decoded the cache stays null.
							var newSize = avatar.Size.GetScaledImageSize(new Size(height, height), true);

							cachedAvatar = CommonPaintUtils.ResizeImage(avatar, newSize);
						}
					}
				}
			}
			// The square is centered vertically, e.g. a 60-pixel-high header and a 32-pixel square
			// give a top of 14.
			var imageRect = new Rectangle(tableLayout_Top.Padding.Left, (tableLayout_Top.Height - height) / 2, height, height);
			// Without an avatar, a generic users image is drawn and the overlay below is painted
			// with a null image over the same square.
			if (cachedAvatar == null)
			{
				var image = MultiResImageResources.Users.GetSuitableImageForSize(new Size(height, height), this.BackColor.IsDarkColor());
				e.Graphics.DrawImage(image, imageRect);
			}
			else
			{
				accountImage = cachedAvatar;
			}

			// An authentication warning replaces the status dot with the warning icon in a circle.
			if (showWarning)
			{
				AvatarPaintUtils.DrawRoundedImageWithCircle(e.Graphics, accountImage, getWarningImage(), imageRect, backgroundColor: this.BackColor, overlayBackgroundColor: this.BackColor);
			}
			else
			{
				AvatarPaintUtils.DrawOnlineStatusWithAvatar(e.Graphics, accountImage, status, imageRect, this.BackColor, scaleFactor);
			}

			using (var p = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
			{
				// The separator is drawn at Height - 1 so it stays inside the header's client
				// area.
				e.Graphics.DrawLine(p, 0, tableLayout_Top.Height - 1, tableLayout_Top.Width, tableLayout_Top.Height - 1);
			}
		}

		private IContainer components;
		private ControlContactRoster controlContactRoster;
		private System.Windows.Forms.Timer timerContactDetails;
		private ControlToolbar controlToolbar;
		private ControlSearchTextBox controlSidebarSearch;
		private ContextMenuStripEx contextMenuOptions;
		private ToolStripMenuItemEx menuItem_Options_ShowAvatar;
		private ToolStripMenuItemEx menuItem_Options_ShowOnlineUsersOnly;
		private ToolStripSeparator menuItem_Options_Separator2;
		private ToolStripMenuItemEx menuItem_Options_Undock;
		private ToolStripMenuItemEx menuItem_Options_SortContacts;
		private ToolStripMenuItemEx menuItem_Options_ShowGroups;
		private ToolStripMenuItemEx menuItem_Options_SortContacts_Alphabetically;
		private ToolStripMenuItemEx menuItem_Options_SortContacts_ByOnlineStatus;
		private Panel panel1;
		private LabelEx labelSearchError;
		private Panel panelSearchError;
		private ToolStripMenuItemEx menuItem_Options_Search;
		private ToolStripSeparator menuItem_Options_Separator1;
		private ToolStripMenuItemEx menuItem_OnlineStatus_Online;
		private ToolStripMenuItemEx menuItem_OnlineStatus_Away;
		private ToolStripMenuItemEx menuItem_OnlineStatus_Available;
		private ToolStripMenuItemEx menuItem_OnlineStatus_Offline;
		private ToolStripMenuItemEx menuItem_OnlineStatus_FreeForChat;
		private ToolStripMenuItemEx menuItem_OnlineStatus_DND;
		private ToolStripMenuItemEx menuItem_OnlineStatus_ChangeMyProfile;
		private ToolStripSeparator menuItem_OnlineStatus_Separator1;
		private ToolStripMenuItemEx menuItem_OnlineStatus_ChangeMyStatusText;
		private ControlToolStripButton stripButton_OnlineStatus;
		private ToolStripSeparator menuItem_Options_Separator3;
		private ToolStripMenuItemEx menuItem_Options_AddContact;
		private ToolStripSeparator menuItem_Options_Separator4;
		private ToolStripMenuItemEx menuItem_Options_AuthorizationRequests;
		private ToolStripMenuItemEx menuItem_Options_FileTransfers;
		private ToolStripSeparator toolStripMoreSplitter2;
		private ToolStripMenuItemEx menuItem_Options_ContactPairingWizard;
		private BorderPanel borderPanel1;
		private TableLayoutPanelEx tableLayout_Top;
		private ControlToolStripButtonChatAccounts controlToolStripButtonAccounts;

		/// <summary>
		/// Designer-style setup: creates all child controls and menus, applies localized resources,
		/// and wires every event handler used above. The status button gets nine fixed items; the
		/// per-account items are added later by stripButton_OnlineStatus_DropDownOpening after
		/// them. The options menu becomes ContextMenuSettings, which the detached form's settings
		/// button opens.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(ControlSidebarBoxContacts));
			controlContactRoster = new ControlContactRoster();
			timerContactDetails = new System.Windows.Forms.Timer(components);
			controlToolbar = new ControlToolbar();
			panelSearchError = new Panel();
			labelSearchError = new LabelEx();
			panel1 = new Panel();
			controlSidebarSearch = new ControlSearchTextBox();
			contextMenuOptions = new ContextMenuStripEx(components);
			menuItem_Options_Search = new ToolStripMenuItemEx();
			menuItem_Options_Separator1 = new ToolStripSeparator();
			menuItem_Options_ShowAvatar = new ToolStripMenuItemEx();
			menuItem_Options_ShowOnlineUsersOnly = new ToolStripMenuItemEx();
			menuItem_Options_SortContacts = new ToolStripMenuItemEx();
			menuItem_Options_SortContacts_Alphabetically = new ToolStripMenuItemEx();
			menuItem_Options_SortContacts_ByOnlineStatus = new ToolStripMenuItemEx();
			menuItem_Options_ShowGroups = new ToolStripMenuItemEx();
			menuItem_Options_Separator2 = new ToolStripSeparator();
			menuItem_Options_Undock = new ToolStripMenuItemEx();
			menuItem_Options_Separator3 = new ToolStripSeparator();
			menuItem_Options_AddContact = new ToolStripMenuItemEx();
			menuItem_Options_Separator4 = new ToolStripSeparator();
			menuItem_Options_AuthorizationRequests = new ToolStripMenuItemEx();
			menuItem_Options_FileTransfers = new ToolStripMenuItemEx();
			toolStripMoreSplitter2 = new ToolStripSeparator();
			menuItem_Options_ContactPairingWizard = new ToolStripMenuItemEx();
			menuItem_OnlineStatus_Online = new ToolStripMenuItemEx();
			menuItem_OnlineStatus_FreeForChat = new ToolStripMenuItemEx();
			menuItem_OnlineStatus_Away = new ToolStripMenuItemEx();
			menuItem_OnlineStatus_Available = new ToolStripMenuItemEx();
			menuItem_OnlineStatus_DND = new ToolStripMenuItemEx();
			menuItem_OnlineStatus_Offline = new ToolStripMenuItemEx();
			menuItem_OnlineStatus_Separator1 = new ToolStripSeparator();
			menuItem_OnlineStatus_ChangeMyProfile = new ToolStripMenuItemEx();
			menuItem_OnlineStatus_ChangeMyStatusText = new ToolStripMenuItemEx();
			stripButton_OnlineStatus = new ControlToolStripButton();
			borderPanel1 = new BorderPanel();
			tableLayout_Top = new TableLayoutPanelEx();
			controlToolStripButtonAccounts = new ControlToolStripButtonChatAccounts();
			controlToolbar.SuspendLayout();
			panelSearchError.SuspendLayout();
			contextMenuOptions.SuspendLayout();
			borderPanel1.SuspendLayout();
			tableLayout_Top.SuspendLayout();
			SuspendLayout();
			// 
			// controlContactRoster
			// 
			controlContactRoster.AllowDrop = true;
			controlContactRoster.BackColor = SystemColors.Window;
			controlContactRoster.Cursor = Cursors.Default;
			resources.ApplyResources(controlContactRoster, "controlContactRoster");
			controlContactRoster.MultilineAvatarHorizontalPosition = 10;
			controlContactRoster.Name = "controlContactRoster";
			controlContactRoster.UseGroups = true;
			controlContactRoster.FocusedContactChanged += controlContactRoster_FocusedContactChanged;
			controlContactRoster.KeyPress += controlContactRoster_KeyPress;
			// 
			// timerContactDetails
			// 
			timerContactDetails.Interval = 500;
			// 
			// controlToolbar
			// 
			resources.ApplyResources(controlToolbar, "controlToolbar");
			controlToolbar.Controls.Add(panelSearchError);
			controlToolbar.Controls.Add(panel1);
			controlToolbar.Controls.Add(controlSidebarSearch);
			controlToolbar.DrawTopLine = false;
			controlToolbar.Name = "controlToolbar";
			controlToolbar.SearchTextBox = controlSidebarSearch;
			// 
			// panelSearchError
			// 
			resources.ApplyResources(panelSearchError, "panelSearchError");
			panelSearchError.Controls.Add(labelSearchError);
			panelSearchError.Name = "panelSearchError";
			// 
			// labelSearchError
			// 
			resources.ApplyResources(labelSearchError, "labelSearchError");
			labelSearchError.Name = "labelSearchError";
			// 
			// panel1
			// 
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			panel1.Paint += panelLine_Paint;
			// 
			// controlSidebarSearch
			// 
			controlSidebarSearch.AllowRoundedCorners = false;
			controlSidebarSearch.AllowSuggestions = false;
			controlSidebarSearch.AutoSearch = true;
			controlSidebarSearch.AutoselectSuggestion = false;
			controlSidebarSearch.BorderStyle = BorderStyle.None;
			resources.ApplyResources(controlSidebarSearch, "controlSidebarSearch");
			controlSidebarSearch.DontShowContextMenuIfMouseOutOfPadding = true;
			controlSidebarSearch.MinSuggestionWidth = 200;
			controlSidebarSearch.Name = "controlSidebarSearch";
			controlSidebarSearch.SearchedItemType = ItemType.Contact;
			controlSidebarSearch.ShowSearchIcon = false;
			controlSidebarSearch.FilterChanged += controlSidebarSearch_FilterChanged;
			controlSidebarSearch.FilterClear += controlSidebarSearch_FilterClear;
			controlSidebarSearch.KeyDown += controlSidebarSearch_KeyDown;
			controlSidebarSearch.Leave += controlSidebarSearch_Leave;
			// 
			// contextMenuOptions
			// 
			contextMenuOptions.Items.AddRange(new ToolStripItem[]
			{
				menuItem_Options_Search,
				menuItem_Options_Separator1,
				menuItem_Options_ShowAvatar,
				menuItem_Options_ShowOnlineUsersOnly,
				menuItem_Options_SortContacts,
				menuItem_Options_ShowGroups,
				menuItem_Options_Separator2,
				menuItem_Options_Undock,
				menuItem_Options_Separator3,
				menuItem_Options_AddContact,
				menuItem_Options_Separator4,
				menuItem_Options_AuthorizationRequests,
				menuItem_Options_FileTransfers,
				toolStripMoreSplitter2,
				menuItem_Options_ContactPairingWizard
			});
			contextMenuOptions.Name = "contextMenuFilter";
			resources.ApplyResources(contextMenuOptions, "contextMenuOptions");
			contextMenuOptions.Opening += contextMenuOptions_Opening;
			// 
			// menuItem_Options_Search
			// 
			menuItem_Options_Search.Name = "menuItem_Options_Search";
			resources.ApplyResources(menuItem_Options_Search, "menuItem_Options_Search");
			menuItem_Options_Search.Click += menuItem_Options_Search_Click;
			// 
			// menuItem_Options_Separator1
			// 
			menuItem_Options_Separator1.Name = "menuItem_Options_Separator1";
			resources.ApplyResources(menuItem_Options_Separator1, "menuItem_Options_Separator1");
			// 
			// menuItem_Options_ShowAvatar
			// 
			menuItem_Options_ShowAvatar.CheckOnClick = true;
			menuItem_Options_ShowAvatar.Name = "menuItem_Options_ShowAvatar";
			resources.ApplyResources(menuItem_Options_ShowAvatar, "menuItem_Options_ShowAvatar");
			menuItem_Options_ShowAvatar.Click += showAvatarToolStripMenuItem_Click;
			// 
			// menuItem_Options_ShowOnlineUsersOnly
			// 
			menuItem_Options_ShowOnlineUsersOnly.CheckOnClick = true;
			menuItem_Options_ShowOnlineUsersOnly.Name = "menuItem_Options_ShowOnlineUsersOnly";
			resources.ApplyResources(menuItem_Options_ShowOnlineUsersOnly, "menuItem_Options_ShowOnlineUsersOnly");
			menuItem_Options_ShowOnlineUsersOnly.Click += showOnlineUsersOnlyToolStripMenuItem_Click;
			// 
			// menuItem_Options_SortContacts
			// 
			menuItem_Options_SortContacts.DropDownItems.AddRange(new ToolStripItem[]
			{
				menuItem_Options_SortContacts_Alphabetically,
				menuItem_Options_SortContacts_ByOnlineStatus
			});
			menuItem_Options_SortContacts.Name = "menuItem_Options_SortContacts";
			resources.ApplyResources(menuItem_Options_SortContacts, "menuItem_Options_SortContacts");
			// 
			// menuItem_Options_SortContacts_Alphabetically
			// 
			menuItem_Options_SortContacts_Alphabetically.Name = "menuItem_Options_SortContacts_Alphabetically";
			resources.ApplyResources(menuItem_Options_SortContacts_Alphabetically, "menuItem_Options_SortContacts_Alphabetically");
			menuItem_Options_SortContacts_Alphabetically.Click += alphabeticallyToolStripMenuItem_Click;
			// 
			// menuItem_Options_SortContacts_ByOnlineStatus
			// 
			menuItem_Options_SortContacts_ByOnlineStatus.Name = "menuItem_Options_SortContacts_ByOnlineStatus";
			resources.ApplyResources(menuItem_Options_SortContacts_ByOnlineStatus, "menuItem_Options_SortContacts_ByOnlineStatus");
			menuItem_Options_SortContacts_ByOnlineStatus.Click += byOnlineStatusToolStripMenuItem_Click;
			// 
			// menuItem_Options_ShowGroups
			// 
			menuItem_Options_ShowGroups.Name = "menuItem_Options_ShowGroups";
			resources.ApplyResources(menuItem_Options_ShowGroups, "menuItem_Options_ShowGroups");
			menuItem_Options_ShowGroups.Click += showGroupsToolStripMenuItem_Click;
			// 
			// menuItem_Options_Separator2
			// 
			menuItem_Options_Separator2.Name = "menuItem_Options_Separator2";
			resources.ApplyResources(menuItem_Options_Separator2, "menuItem_Options_Separator2");
			// 
			// menuItem_Options_Undock
			// 
			menuItem_Options_Undock.Name = "menuItem_Options_Undock";
			resources.ApplyResources(menuItem_Options_Undock, "menuItem_Options_Undock");
			menuItem_Options_Undock.Click += undockToolStripMenuItem_Click;
			// 
			// menuItem_Options_Separator3
			// 
			menuItem_Options_Separator3.Name = "menuItem_Options_Separator3";
			resources.ApplyResources(menuItem_Options_Separator3, "menuItem_Options_Separator3");
			// 
			// menuItem_Options_AddContact
			// 
			menuItem_Options_AddContact.Name = "menuItem_Options_AddContact";
			resources.ApplyResources(menuItem_Options_AddContact, "menuItem_Options_AddContact");
			menuItem_Options_AddContact.Click += addContactToolStripMenuItem_Click;
			// 
			// menuItem_Options_Separator4
			// 
			menuItem_Options_Separator4.Name = "menuItem_Options_Separator4";
			resources.ApplyResources(menuItem_Options_Separator4, "menuItem_Options_Separator4");
			// 
			// menuItem_Options_AuthorizationRequests
			// 
			menuItem_Options_AuthorizationRequests.Name = "menuItem_Options_AuthorizationRequests";
			resources.ApplyResources(menuItem_Options_AuthorizationRequests, "menuItem_Options_AuthorizationRequests");
			menuItem_Options_AuthorizationRequests.Click += authorizationRequestsToolStripMenuItem_Click;
			// 
			// menuItem_Options_FileTransfers
			// 
			menuItem_Options_FileTransfers.Name = "menuItem_Options_FileTransfers";
			resources.ApplyResources(menuItem_Options_FileTransfers, "menuItem_Options_FileTransfers");
			menuItem_Options_FileTransfers.Click += fileTransfersToolStripMenuItem_Click;
			// 
			// toolStripMoreSplitter2
			// 
			toolStripMoreSplitter2.Name = "toolStripMoreSplitter2";
			resources.ApplyResources(toolStripMoreSplitter2, "toolStripMoreSplitter2");
			// 
			// menuItem_Options_ContactPairingWizard
			// 
			menuItem_Options_ContactPairingWizard.Name = "menuItem_Options_ContactPairingWizard";
			resources.ApplyResources(menuItem_Options_ContactPairingWizard, "menuItem_Options_ContactPairingWizard");
			menuItem_Options_ContactPairingWizard.Click += contactPairingAssistantToolStripMenuItem_Click;
			// 
			// menuItem_OnlineStatus_Online
			// 
			menuItem_OnlineStatus_Online.AllowImageInvert = false;
			menuItem_OnlineStatus_Online.Name = "menuItem_OnlineStatus_Online";
			resources.ApplyResources(menuItem_OnlineStatus_Online, "menuItem_OnlineStatus_Online");
			menuItem_OnlineStatus_Online.Click += toolStripIMOnline_Click;
			// 
			// menuItem_OnlineStatus_FreeForChat
			// 
			menuItem_OnlineStatus_FreeForChat.AllowImageInvert = false;
			menuItem_OnlineStatus_FreeForChat.Name = "menuItem_OnlineStatus_FreeForChat";
			resources.ApplyResources(menuItem_OnlineStatus_FreeForChat, "menuItem_OnlineStatus_FreeForChat");
			menuItem_OnlineStatus_FreeForChat.Click += toolStripIMFreeForChat_Click;
			// 
			// menuItem_OnlineStatus_Away
			// 
			menuItem_OnlineStatus_Away.AllowImageInvert = false;
			menuItem_OnlineStatus_Away.Name = "menuItem_OnlineStatus_Away";
			resources.ApplyResources(menuItem_OnlineStatus_Away, "menuItem_OnlineStatus_Away");
			menuItem_OnlineStatus_Away.Click += toolStripIMAway_Click;
			// 
			// menuItem_OnlineStatus_Available
			// 
			menuItem_OnlineStatus_Available.AllowImageInvert = false;
			menuItem_OnlineStatus_Available.Name = "menuItem_OnlineStatus_Available";
			resources.ApplyResources(menuItem_OnlineStatus_Available, "menuItem_OnlineStatus_Available");
			menuItem_OnlineStatus_Available.Click += toolStripIMNotAvailable_Click;
			// 
			// menuItem_OnlineStatus_DND
			// 
			menuItem_OnlineStatus_DND.AllowImageInvert = false;
			menuItem_OnlineStatus_DND.Name = "menuItem_OnlineStatus_DND";
			resources.ApplyResources(menuItem_OnlineStatus_DND, "menuItem_OnlineStatus_DND");
			menuItem_OnlineStatus_DND.Click += toolStripIMDND_Click;
			// 
			// menuItem_OnlineStatus_Offline
			// 
			menuItem_OnlineStatus_Offline.AllowImageInvert = false;
			menuItem_OnlineStatus_Offline.Name = "menuItem_OnlineStatus_Offline";
			resources.ApplyResources(menuItem_OnlineStatus_Offline, "menuItem_OnlineStatus_Offline");
			menuItem_OnlineStatus_Offline.Click += toolStripIMOffline_Click;
			// 
			// menuItem_OnlineStatus_Separator1
			// 
			menuItem_OnlineStatus_Separator1.Name = "menuItem_OnlineStatus_Separator1";
			resources.ApplyResources(menuItem_OnlineStatus_Separator1, "menuItem_OnlineStatus_Separator1");
			// 
			// menuItem_OnlineStatus_ChangeMyProfile
			// 
			menuItem_OnlineStatus_ChangeMyProfile.Name = "menuItem_OnlineStatus_ChangeMyProfile";
			resources.ApplyResources(menuItem_OnlineStatus_ChangeMyProfile, "menuItem_OnlineStatus_ChangeMyProfile");
			// 
			// menuItem_OnlineStatus_ChangeMyStatusText
			// 
			menuItem_OnlineStatus_ChangeMyStatusText.Name = "menuItem_OnlineStatus_ChangeMyStatusText";
			resources.ApplyResources(menuItem_OnlineStatus_ChangeMyStatusText, "menuItem_OnlineStatus_ChangeMyStatusText");
			// 
			// stripButton_OnlineStatus
			// 
			stripButton_OnlineStatus.AllowImageInvert = false;
			stripButton_OnlineStatus.DropDownItems.AddRange(new ToolStripItem[]
			{
				menuItem_OnlineStatus_Online,
				menuItem_OnlineStatus_FreeForChat,
				menuItem_OnlineStatus_Away,
				menuItem_OnlineStatus_Available,
				menuItem_OnlineStatus_DND,
				menuItem_OnlineStatus_Offline,
				menuItem_OnlineStatus_Separator1,
				menuItem_OnlineStatus_ChangeMyProfile,
				menuItem_OnlineStatus_ChangeMyStatusText
			});
			stripButton_OnlineStatus.DropDownSplit = false;
			stripButton_OnlineStatus.HoverBackColor = Color.Empty;
			resources.ApplyResources(stripButton_OnlineStatus, "stripButton_OnlineStatus");
			stripButton_OnlineStatus.Name = "stripButton_OnlineStatus";
			stripButton_OnlineStatus.Style = ButtonDisplayStyle.Text;
			stripButton_OnlineStatus.DropDownOpening += stripButton_OnlineStatus_DropDownOpening;
			stripButton_OnlineStatus.GetDropDownImage += stripButton_OnlineStatus_GetDropDownImage;
			stripButton_OnlineStatus.TextChanged += stripButton_OnlineStatus_TextChanged;
			// 
			// borderPanel1
			// 
			resources.ApplyResources(borderPanel1, "borderPanel1");
			borderPanel1.BackColor = Color.Transparent;
			borderPanel1.Controls.Add(tableLayout_Top);
			borderPanel1.Name = "borderPanel1";
			// 
			// tableLayout_Top
			// 
			resources.ApplyResources(tableLayout_Top, "tableLayout_Top");
			tableLayout_Top.Controls.Add(controlToolStripButtonAccounts, 1, 0);
			tableLayout_Top.Controls.Add(stripButton_OnlineStatus, 1, 1);
			tableLayout_Top.Name = "tableLayout_Top";
			tableLayout_Top.Paint += tableLayout_Top_Paint;
			// 
			// controlToolStripButtonAccounts
			// 
			controlToolStripButtonAccounts.AllowImageInvert = false;
			controlToolStripButtonAccounts.DropDownSplit = false;
			resources.ApplyResources(controlToolStripButtonAccounts, "controlToolStripButtonAccounts");
			controlToolStripButtonAccounts.Name = "controlToolStripButtonAccounts";
			controlToolStripButtonAccounts.NoAccountImage = null;
			controlToolStripButtonAccounts.ShowAllAccounts = true;
			controlToolStripButtonAccounts.Style = ButtonDisplayStyle.Text;
			controlToolStripButtonAccounts.AccountChanged += controlToolStripButtonAccounts_AccountChanged;
			controlToolStripButtonAccounts.AccountAdded += controlToolStripButtonAccounts_AccountAdded;
			controlToolStripButtonAccounts.AccountRemoved += controlToolStripButtonAccounts_AccountRemoved;
			// 
			// ControlSidebarBoxContacts
			// 
			ContextMenuSettings = contextMenuOptions;
			Controls.Add(controlContactRoster);
			Controls.Add(controlToolbar);
			Controls.Add(borderPanel1);
			Name = "ControlSidebarBoxContacts";
			resources.ApplyResources(this, "$this");
			controlToolbar.ResumeLayout(false);
			controlToolbar.PerformLayout();
			panelSearchError.ResumeLayout(false);
			panelSearchError.PerformLayout();
			contextMenuOptions.ResumeLayout(false);
			borderPanel1.ResumeLayout(false);
			borderPanel1.PerformLayout();
			tableLayout_Top.ResumeLayout(false);
			tableLayout_Top.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
