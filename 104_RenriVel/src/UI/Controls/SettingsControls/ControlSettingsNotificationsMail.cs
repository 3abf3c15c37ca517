/*
 * Edits mail notification settings for a default entry and for each account. Edits go into working
 * copies: defaultSettings for the default entry, the lazily filled accountSettings dictionary for
 * accounts, and watchForReplySettings for watch-for-reply. LoadSettings builds the default copy
 * from stored values and then fills the controls for the default entry. Each account switch fills
 * the controls from that account's copy, and control events write back into the copy through
 * UpdateTempSettings. DidSettingsChange and SaveSettingsInternal normalize each copy with
 * GetCleanSettings and then compare it with, or write it to, the stored settings. While fillState
 * is open, the change handlers do not react to controls being filled by code.
 */
using System.Collections.Immutable;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Imap;
using RenriVel.QuickActions;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail.Notifications;
using RenriVel.UI.Notifications;
using Notifier = RenriVel.UI.Notifications.Notifier;
using BaseCommonOperations = RenriVel.UI.Mail.BaseCommonOperations;

namespace RenriVel.UI.Controls.SettingsControls
{
	public partial class ControlSettingsNotificationsMail : ControlSettingsBase
	{
		/// <summary>
		/// The built-in blacklist (the category classifications, so only personal mail notifies) is used when neither the defaults nor the account stores a
		/// non-empty set.
		/// </summary>
		private static readonly ImmutableHashSet<MailClassification> defaultNewMailClassificationBlacklist = [
			MailClassification.Social, MailClassification.Promotions, MailClassification.Updates, MailClassification.Forums
		];

		/// <summary>
		/// Loads and stores lists of notification actions for the defaults and for accounts. Its
		/// CurrentActions is read as the default actions and set on save, and Dispose disposes it.
		/// </summary>
		private readonly MailNotificationActionsManager mailNotificationActionsManager;

		/// <summary>
		/// Holds the five action buttons in display order. The array length caps how many actions
		/// are shown and how many can be added.
		/// </summary>
		private readonly ControlButton[] mailNotificationActionButtons;

		/// <summary>
		/// Holds the actions parsed from Program.Settings.DefaultMailNotificationActions when the
		/// control is built. It is the last fallback whenever neither the selected copy nor the
		/// default copy has actions.
		/// </summary>
		private readonly IReadOnlyList<MailNotificationAction> defaultActions;

		/// <summary>
		/// While a BeginFill scope is open, IsFilling is true and ControlChanged and the other
		/// guarded handlers return early. Without it, filling controls by code would write
		/// half-filled values back into the working copies.
		/// </summary>
		private readonly NotificationSettingsFillState fillState = new NotificationSettingsFillState();

		/// <summary>
		/// Holds the working copy for the default entry. GetTempSettings(null) returns this
		/// instance itself, so edits made while the default entry is selected change it directly.
		/// LoadSettings replaces it with values read from storage.
		/// </summary>
		private AccountNotificationSettings defaultSettings = new AccountNotificationSettings();

		/// <summary>
		/// Holds the single watch-for-reply setting, which is not per account. It is written back
		/// only while its section is visible.
		/// </summary>
		private NotificationSetting? watchForReplySettings = new NotificationSetting();

		/// <summary>
		/// Caches one working copy per account, created the first time GetTempSettings sees that
		/// account. Only accounts in this dictionary are compared and saved, so accounts never
		/// selected are left untouched.
		/// </summary>
		private readonly Dictionary<IAccount, AccountNotificationSettings> accountSettings = new Dictionary<IAccount, AccountNotificationSettings>();

		public ControlSettingsNotificationsMail()
		{
			// Must run first so the designer buttons exist before they are gathered into
			// mailNotificationActionButtons below.
			InitializeComponent();

			// The account manager is cast to the concrete AccountManager. Any other runtime type
			// makes this throw InvalidCastException.
			this.mailNotificationActionsManager = new MailNotificationActionsManager(Program.Settings, (AccountManager)Program.AccountManager);
			this.defaultActions = this.mailNotificationActionsManager.LoadActions(Program.Settings.DefaultMailNotificationActions);

			this.mailNotificationActionButtons = [buttonNewMailAction1, buttonNewMailAction2, buttonNewMailAction3, buttonNewMailAction4, buttonNewMailAction5];
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The manager is disposed together with the designer components, and only on an
				// explicit dispose.
				this.components?.Dispose();
				this.mailNotificationActionsManager?.Dispose();
			}

			base.Dispose(disposing);
		}

		protected override bool HandleValueChanged(Control control)
		{
			// Reports false for every control. Changes are instead picked up by this class's own
			// handlers, which route into ControlChanged.
			return false;
		}

		public override void LoadSettings()
		{
			// The whole load runs inside a fill scope, so none of the CheckedChanged or
			// SelectionChanged events raised while filling reach the working copies.
			using (this.fillState.BeginFill())
			{
				this.SuspendLayout();

				if (!Program.MailClassificationFeature.Enabled)
				{
					this.tableLayout_NewMailsOnlyForClassifications.Visible = false;
				}

				// Enables the blacklist checkbox from the shared "ShowMailClassificationTabs"
				// value before the rest of the controls are filled.
				this.UpdateClassificationBlacklistControlsEnabled();

				this.LoadGroupingSettings();

				// All three handlers are required here. The same lookups are repeated in save, in
				// DidSettingsChange and in the sound handlers.
				INotificationHandler mailNotificationHandler = Notifier.Instance.GetHandler<NewMailNotificationHandler>().EnsureNotNull();
				INotificationHandler unsnoozedMailNotificationHandler = Notifier.Instance.GetHandler<UnsnoozedMailNotificationHandler>().EnsureNotNull();
				INotificationHandler watchForReplyNotificationHandler = Notifier.Instance.GetHandler<WatchForReplyNotificationHandler>().EnsureNotNull();

				// Rebuilds the default working copy from storage, which drops any unsaved edits
				// made earlier to the default entry.
				this.defaultSettings = this.GetCurrentDefaultSettings();
				this.watchForReplySettings = NotificationSettingsControlUtils.GetDefaultNotificationSettings(watchForReplyNotificationHandler);

				NotificationSettingsControlUtils.SetIconAndPopupVisibility(this.notificationBasicsIncomingMail, mailNotificationHandler);
				// Reset after SetIconAndPopupVisibility because new-mail popups are driven by
				// checkShowIncomingMailNotification, which maps to IncomingMail.Popup in
				// UpdateTempSettings.
				this.notificationBasicsIncomingMail.ShowDisplayPopup = false;

				NotificationSettingsControlUtils.SetIconAndPopupVisibility(this.notificationBasicsUnsnoozedMail, unsnoozedMailNotificationHandler);

				NotificationSettingsControlUtils.SetIconAndPopupVisibility(this.notificationBasicsWatchForReply, watchForReplyNotificationHandler);
				// The watch-for-reply control is filled only here, since switching accounts does
				// not change this global setting.
				NotificationSettingsControlUtils.FillNotificationSettingsControl(this.notificationBasicsWatchForReply, this.watchForReplySettings);

				// Calls the handler directly with a null account, so the controls show the default
				// copy whatever the selector currently shows.
				this.accountSelector_SelectedAccountChanged(this.accountSelector, null);

				this.ResumeLayout();
			}
		}

		public override bool DidSettingsChange()
		{
			// Grouping is stored as one int, where 0 means off and any other value is the
			// threshold. For example, checked with 5 in the up/down compares against 5, and
			// unchecked compares against 0.
			if (Program.Settings.GroupNewMailNotificationsOver != (this.check_NewMailsGroupNotifications.Checked ? (int)this.upDown_NewMailsMinGroupCount.Value : 0))
			{
				return true;
			}

			if (Program.Settings.GroupNewMailNotificationsByAccount != this.check_NewMailGroupAccountsSeparately.Checked)
			{
				return true;
			}

			// Both sides are cleaned, so fields that have no effect do not count as changes. An
			// example is an action list left over while CustomNewMailActions is not Force.
			var defaultSettings = this.GetCleanSettings(this.defaultSettings);
			var newDefaultSettings = this.GetCleanSettings(this.GetCurrentDefaultSettings());
			if (!defaultSettings.CleanValuesEquals(newDefaultSettings))
			{
				return true;
			}

			// Compared with object.Equals after normalizing, so the result depends on how
			// NotificationSetting defines equality.
			NotificationSetting? watchForReplySettings = GetCleanSettings(NotificationSettingsControlUtils.GetDefaultNotificationSettings(Notifier.Instance.GetHandler<WatchForReplyNotificationHandler>().EnsureNotNull()));
			if (!object.Equals(GetCleanSettings(this.watchForReplySettings), watchForReplySettings))
			{
				return true;
			}

			// Only accounts that were shown at least once can report a change.
			foreach (var (account, settings) in this.accountSettings)
			{
				var accountDefaultSettings = this.GetCleanSettings(settings);
				var newAccountDefaultSettings = this.GetCleanSettings(this.GetCurrentSettings(account));
				if (!accountDefaultSettings.CleanValuesEquals(newAccountDefaultSettings))
				{
					return true;
				}
			}

			return false;
		}

		public override void SaveSettingsInternal()
		{
			INotificationHandler mailNotificationHandler = Notifier.Instance.GetHandler<NewMailNotificationHandler>().EnsureNotNull();
			INotificationHandler unsnoozedMailNotificationHandler = Notifier.Instance.GetHandler<UnsnoozedMailNotificationHandler>().EnsureNotNull();
			INotificationHandler watchForReplyNotificationHandler = Notifier.Instance.GetHandler<WatchForReplyNotificationHandler>().EnsureNotNull();

			// After cleaning, NewMailActions is null unless the defaults force custom actions. The
			// Never value falls into the reset branch because Account is null.
			var defaultSettings = this.GetCleanSettings(this.defaultSettings);

			// Passes the cleaned default actions, which may be null, straight to the manager.
			this.mailNotificationActionsManager.CurrentActions = defaultSettings.NewMailActions;

			if (defaultSettings.IncomingMail is not null)
			{
				NotificationSettingsControlUtils.SaveDefaultNotificationSettings(mailNotificationHandler, defaultSettings.IncomingMail);
			}

			if (defaultSettings.UnsnoozedMail is not null)
			{
				NotificationSettingsControlUtils.SaveDefaultNotificationSettings(unsnoozedMailNotificationHandler, defaultSettings.UnsnoozedMail);
			}

			// After cleaning, the blacklist is the chosen set when forced, an empty set for Never,
			// and null otherwise.
			BaseCommonOperations.SetDefaultMailNotificationClassificationBlacklist(Program.Settings, defaultSettings.NewMailClassificationBlacklist);

			// watch for reply
			NotificationSetting? watchForReplySettings = GetCleanSettings(this.watchForReplySettings);
			if (watchForReplySettings is not null)
			{
				NotificationSettingsControlUtils.SaveDefaultNotificationSettings(watchForReplyNotificationHandler, watchForReplySettings);
			}

			// group
			Program.Settings.GroupNewMailNotificationsOver = this.check_NewMailsGroupNotifications.Checked ? (int)this.upDown_NewMailsMinGroupCount.Value : 0;
			Program.Settings.GroupNewMailNotificationsByAccount = this.check_NewMailGroupAccountsSeparately.Checked;

			foreach (var (account, settings) in this.accountSettings)
			{
				var accountDefaultSettings = this.GetCleanSettings(settings);

				// apply account notification settings to relevant notifications
				if (accountDefaultSettings.IncomingMail is not null && mailNotificationHandler?.IsCompatibleAccount(account) == true)
				{
					// Copies the cleaned values into the account's setting object returned by the
					// helper.
					NotificationSettingsControlUtils.GetAccountNotificationSettings(mailNotificationHandler, account).UpdateFrom(accountDefaultSettings.IncomingMail);
				}

				if (accountDefaultSettings.UnsnoozedMail is not null && unsnoozedMailNotificationHandler?.IsCompatibleAccount(account) == true)
				{
					NotificationSettingsControlUtils.GetAccountNotificationSettings(unsnoozedMailNotificationHandler, account).UpdateFrom(accountDefaultSettings.UnsnoozedMail);
				}

				// other account specific settings
				if (account.Configuration is IAccountConfigurationWithMailNotificationSettings { } accountConfig)
				{
					// Cleaned actions are null for inherit, empty for Never, or a list for Force.
					// GetCurrentSettings decodes them the same way, so a Never choice saved as an
					// empty list reloads as Never.
					this.mailNotificationActionsManager.StoreActions(accountConfig, accountDefaultSettings.NewMailActions);

					// Uses the same three-way encoding as actions: null means inherit the default,
					// an empty set means Never, and a non-empty set means Force.
					accountConfig.NotificationsClassificationBlacklist = accountDefaultSettings.NewMailClassificationBlacklist;

					if (AccountUtils.IsGoogle(account) && account is ImapAccount { } gmailAccount)
					{
						// An empty array is stored as null, and GetCurrentSettings reads null back
						// as no custom filter.
						gmailAccount.IMAPConfiguration.ShowNotificationsForLabels = accountDefaultSettings.NewMailTagFilter is { Length: > 0 } ? accountDefaultSettings.NewMailTagFilter : null;
					}
				}
			}
		}

		protected override void OnSharedSettingsValueStored(object sender, RenriVel.Storage.Data.KeyValueStore.ValueStoredEventArgs e)
		{
			// Another settings page can change this shared value before anything is saved, so the
			// blacklist checkbox is enabled or disabled again right away.
			if (e.Key == "ShowMailClassificationTabs")
			{
				this.UpdateClassificationBlacklistControlsEnabled();
			}
		}

		/// <summary>
		/// Adjusts the chosen path with FixSoundPath against the handler's default sound and
		/// cancels the change when the check rejects the path. The two handlers below differ only
		/// in which handler supplies the default sound.
		/// </summary>
		private void notificationBasicsIncomingMail_BeforeSoundFileChanged(object sender, ControlNotificationSettingsBasics.SoundPathEventArgs e)
		{
			INotificationHandler mailHandler = Notifier.Instance.GetHandler<NewMailNotificationHandler>().EnsureNotNull();

			e.SoundPath = UINotificationSetting.FixSoundPath(e.SoundPath, mailHandler.DefaultSoundPath);
			e.Cancel = !UINotificationSetting.CheckSelectedSoundPathIsValid(this, this.SharedSettings, e.SoundPath);
		}

		private void notificationBasicsUnsnoozedMail_BeforeSoundFileChanged(object sender, ControlNotificationSettingsBasics.SoundPathEventArgs e)
		{
			INotificationHandler mailHandler = Notifier.Instance.GetHandler<UnsnoozedMailNotificationHandler>().EnsureNotNull();

			e.SoundPath = UINotificationSetting.FixSoundPath(e.SoundPath, mailHandler.DefaultSoundPath);
			e.Cancel = !UINotificationSetting.CheckSelectedSoundPathIsValid(this, this.SharedSettings, e.SoundPath);
		}

		private void notificationBasicsWatchForReply_BeforeSoundFileChanged(object sender, ControlNotificationSettingsBasics.SoundPathEventArgs e)
		{
			INotificationHandler mailHandler = Notifier.Instance.GetHandler<WatchForReplyNotificationHandler>().EnsureNotNull();

			e.SoundPath = UINotificationSetting.FixSoundPath(e.SoundPath, mailHandler.DefaultSoundPath);
			e.Cancel = !UINotificationSetting.CheckSelectedSoundPathIsValid(this, this.SharedSettings, e.SoundPath);
		}

		private void accountSelector_SelectedAccountChanged(object sender, IAccount? account)
		{
			// For an account this may create and cache that account's working copy.
			var settings = this.GetTempSettings(account);
			// For the default entry no inherited defaults are passed. For an account, the default
			// working copy supplies the values shown when a setting is inherited.
			var defaultSettings = account is null ? null : this.defaultSettings;

			this.SuspendLayout();
			using (this.fillState.BeginFill())
			{
				// IncomingMail is null when the new-mail handler does not accept the account, and
				// then the whole incoming-mail section is hidden.
				if (settings.IncomingMail is not null)
				{
					NotificationSettingsControlUtils.FillNotificationSettingsControl(this.notificationBasicsIncomingMail, settings.IncomingMail, defaultSettings?.IncomingMail);

					this.separatorIncomingMail.Visible = true;

					this.tableLayoutIncomingMail.SuspendLayout();

					// show group notifications only on default account
					this.flowLayout_GroupNewMailNotifications.Visible = account is null;
					this.check_NewMailGroupAccountsSeparately.Visible = account is null;

					// allow checkbox override for account specific notifications, display checkboxes
					this.checkShowIncomingMailNotification.AllowOverride = this.check_NewMailsClassificationBlacklist.AllowOverride = this.checkUseCustomActionsForNewMailNotification.AllowOverride = account is not null;
					// These checkboxes are enabled for the default entry and for account
					// configurations that can store these settings.
					this.check_NewMailsClassificationBlacklist.Enabled = this.checkUseCustomActionsForNewMailNotification.Enabled = account is null || account.Configuration is IAccountConfigurationWithMailNotificationSettings;

					// The default entry gets the built-in set here, but its own set always
					// replaces it, because GetCurrentDefaultSettings never leaves that set null.
					// An account starts from the default copy's set and then uses its own set when
					// it has one.
					ImmutableHashSet<MailClassification>? categories = defaultSettings?.NewMailClassificationBlacklist ?? defaultNewMailClassificationBlacklist;
					if (settings.NewMailClassificationBlacklist is not null)
					{
						categories = settings.NewMailClassificationBlacklist;
					}

					this.comboBox_NewMailsClassificationBlacklist.SelectedItems = categories;

					// The default entry uses two-state checkboxes, where only Force counts as
					// checked and every other value counts as unchecked.
					if (account is null)
					{
						this.checkShowIncomingMailNotification.AllowOverride = false;
						this.checkShowIncomingMailNotification.Checked = this.defaultSettings.IncomingMail?.Popup == NotificationSettingValue.Force;

						this.checkUseCustomActionsForNewMailNotification.AllowOverride = false;
						this.checkUseCustomActionsForNewMailNotification.Checked = this.defaultSettings.CustomNewMailActions == NotificationSettingValue.Force;
						// Custom actions only make sense when popups are shown, so this checkbox
						// follows the popup checkbox.
						this.checkUseCustomActionsForNewMailNotification.Enabled = this.checkShowIncomingMailNotification.Checked;

						this.flowLayout_GroupNewMailNotifications.Visible = true;
						// Grouping has no working copy, so it is filled again from
						// Program.Settings each time the default entry is shown.
						this.LoadGroupingSettings();
						this.check_NewMailGroupAccountsSeparately.Visible = true;

						this.check_NewMailsClassificationBlacklist.AllowOverride = false;
						this.check_NewMailsClassificationBlacklist.Checked = this.defaultSettings.CustomNewMailClassificationBlacklist == NotificationSettingValue.Force;

						this.tableLayout_NewMailsOnlyForClassifications.Visible = true;
						// The tag filter exists only per account, so it is hidden for the default
						// entry.
						this.tableLayout_NewMailsOnlyForTag.Visible = false;
					}
					else if (account.Configuration is IAccountConfigurationWithMailNotificationSettings && defaultSettings is not null)
					{
						// For an account, Force maps to Checked and Never to Unchecked. Any other
						// value maps to Indeterminate, which means the account inherits the value
						// and DefaultChecked shows what it inherits.
						this.checkShowIncomingMailNotification.AllowOverride = true;
						this.checkShowIncomingMailNotification.DefaultChecked = defaultSettings.IncomingMail?.Popup == NotificationSettingValue.Force;
						this.checkShowIncomingMailNotification.CheckState = settings.IncomingMail.Popup switch {
							NotificationSettingValue.Force => System.Windows.Forms.CheckState.Checked,
							NotificationSettingValue.Never => System.Windows.Forms.CheckState.Unchecked,
							_ => System.Windows.Forms.CheckState.Indeterminate
						};

						this.checkUseCustomActionsForNewMailNotification.AllowOverride = true;
						this.checkUseCustomActionsForNewMailNotification.DefaultChecked = defaultSettings.CustomNewMailActions == NotificationSettingValue.Force;
						this.checkUseCustomActionsForNewMailNotification.CheckState = settings.CustomNewMailActions switch {
							NotificationSettingValue.Force => System.Windows.Forms.CheckState.Checked,
							NotificationSettingValue.Never => System.Windows.Forms.CheckState.Unchecked,
							_ => System.Windows.Forms.CheckState.Indeterminate
						};
						this.checkUseCustomActionsForNewMailNotification.Enabled = this.checkShowIncomingMailNotification.Checked;

						this.flowLayout_GroupNewMailNotifications.Visible = false;
						this.check_NewMailGroupAccountsSeparately.Visible = false;

						this.check_NewMailsClassificationBlacklist.AllowOverride = true;
						this.check_NewMailsClassificationBlacklist.DefaultChecked = defaultSettings.CustomNewMailClassificationBlacklist == NotificationSettingValue.Force;
						// Uses the same tri-state mapping as above, through the ToCheckState
						// extension.
						this.check_NewMailsClassificationBlacklist.CheckState = settings.CustomNewMailClassificationBlacklist.ToCheckState();

						this.tableLayout_NewMailsOnlyForClassifications.Visible = true;

						// Only Google IMAP accounts get the label filter. No stored filter shows
						// as Indeterminate, and the combobox then preselects "\\Inbox".
						if (account?.IsGoogle() is true && account is ImapAccount gmailAccount)
						{
							this.check_NewMailsOnlyForTag.AllowOverride = true;
							this.check_NewMailsOnlyForTag.DefaultChecked = false;
							this.check_NewMailsOnlyForTag.CheckState = settings.NewMailTagFilter is null ? System.Windows.Forms.CheckState.Indeterminate : System.Windows.Forms.CheckState.Checked;

							this.comboBox_NewMailsAllowedTags.SetAccountAsSource(gmailAccount, settings.NewMailTagFilter ?? ["\\Inbox"]);
							this.comboBox_NewMailsAllowedTags.Enabled = this.check_NewMailsOnlyForTag.Checked;
							this.tableLayout_NewMailsOnlyForTag.Visible = true;
						}
						else
						{
							this.tableLayout_NewMailsOnlyForTag.Visible = false;
						}
					}
					else
					{
						// Reached for accounts whose configuration cannot store mail notification
						// settings, so the blacklist row is hidden.
						this.tableLayout_NewMailsOnlyForClassifications.Visible = false;
					}

					// Runs again after the checkbox states above are set, because combobox
					// enabling depends on the checkbox being checked.
					this.UpdateClassificationBlacklistControlsEnabled();

					// Must follow the checkbox updates, because FillActionButtons chooses its
					// source from the custom-actions checkbox state.
					this.FillActionButtons();
				}
				else
				{
					this.separatorIncomingMail.Visible = false;
				}
				
				// Runs in both branches, so the action buttons follow the current checkbox states
				// even when the section is hidden.
				this.UpdateNewMailActionButtonsEnabled();

				// The section is hidden first and shown only when the account copy has an
				// unsnoozed setting, which GetCurrentSettings sets only for accounts the handler
				// accepts.
				this.separatorUnsnoozedMail.Visible = false;
				if (settings.UnsnoozedMail is not null)
				{
					NotificationSettingsControlUtils.FillNotificationSettingsControl(this.notificationBasicsUnsnoozedMail, settings.UnsnoozedMail, defaultSettings?.UnsnoozedMail);
					this.separatorUnsnoozedMail.Visible = true;
				}

				// A null from a missing handler makes the "is true" test fail, which hides the
				// section.
				this.separatorWatchForReply.Visible = NotificationUtils.GetMailNotificationHandlersForSettings()
															.OfType<WatchForReplyNotificationHandler>()
															.FirstOrDefault()
															?.IsCompatibleAccount(account) is true;

				this.tableLayoutIncomingMail.ResumeLayout();
				this.ResumeLayout();
			}
		}

		private void FillActionButtons()
		{
			// Indeterminate means the account inherits. If the inherited value is "custom", the
			// buttons show the default copy's actions or else the parsed defaults, and otherwise
			// they show the parsed defaults.
			if (this.checkUseCustomActionsForNewMailNotification.CheckState == System.Windows.Forms.CheckState.Indeterminate)
			{
				if (this.checkUseCustomActionsForNewMailNotification.DefaultChecked)
				{
					this.FillActionButtons(this.defaultSettings.NewMailActions ?? this.defaultActions);
				}
				else
				{
					this.FillActionButtons(this.defaultActions);
				}
			}
			else
			{
				var settings = this.GetTempSettings(this.accountSelector.SelectedAccount);
				// An explicit choice shows the selected copy's actions, falling back to the
				// default copy and then to the parsed defaults.
				var actions = settings.NewMailActions ?? this.defaultSettings.NewMailActions ?? this.defaultActions;

				if (settings.Account is null && actions is null)
				{
					actions = this.defaultActions;
				}

				this.FillActionButtons(actions);
			}
		}

		private void FillActionButtons(IReadOnlyList<MailNotificationAction> actions)
		{
			// OfType drops null entries and Take caps the list at the five buttons. For example,
			// three actions fill buttons 1 to 3, and buttons 4 and 5 are cleared and hidden.
			var actionArray = actions.OfType<MailNotificationAction>().Take(this.mailNotificationActionButtons.Length).ToArray();

			foreach ((ControlButton button, int index) in this.mailNotificationActionButtons.WithIndex())
			{
				this.UpdateNewMailActionButton(button, index < actionArray.Length ? actionArray[index] : null);
			}

			// Runs after the buttons are filled, since the add button's visibility depends on
			// whether any slot is hidden.
			this.UpdateAddNewMailActionButtonVisible();
		}

		private AccountNotificationSettings GetTempSettings(IAccount? account)
		{
			if (account is null)
			{
				// Returns the shared default instance, so callers that change the result change
				// the default working copy.
				return this.defaultSettings;
			}

			if (!this.accountSettings.TryGetValue(account, out var settings))
			{
				// The first lookup caches a copy built from storage, and later calls return that
				// same instance with any edits made to it.
				this.accountSettings[account] = settings = this.GetCurrentSettings(account);
			}

			return settings;
		}

		/// <summary>
		/// Builds an account's copy from stored values. It starts from the built-in blacklist and
		/// the parsed default actions, then applies the account's own stored values.
		/// </summary>
		private AccountNotificationSettings GetCurrentSettings(IAccount account)
		{
			// if this is the first time we are doing something, get defaults

			// incoming mail settings
			INotificationHandler? mailHandler = Notifier.Instance.GetHandler<NewMailNotificationHandler>();
			// Null when the handler is missing or rejects the account, which hides the matching
			// section and skips it on save.
			var notificationSetting = mailHandler?.IsCompatibleAccount(account) == true ? NotificationSettingsControlUtils.GetAccountNotificationSettings(mailHandler, account) : null;

			INotificationHandler? newMailHandler = Notifier.Instance.GetHandler<UnsnoozedMailNotificationHandler>();
			var unsnoozedMailSetting = newMailHandler?.IsCompatibleAccount(account) == true ? NotificationSettingsControlUtils.GetAccountNotificationSettings(newMailHandler, account) : null;

			AccountNotificationSettings accountSetting = new AccountNotificationSettings(account, notificationSetting, unsnoozedMailSetting);

			accountSetting.NewMailClassificationBlacklist = defaultNewMailClassificationBlacklist;
			accountSetting.NewMailActions = this.defaultActions;

			if (account.Configuration is IAccountConfigurationWithMailNotificationSettings accountConfigWithSettings)
			{
				// quick actions
				var quickActions = this.mailNotificationActionsManager.LoadActions(account);
				if (quickActions is not null && quickActions.Count > 0)
				{
					accountSetting.NewMailActions = quickActions;
				}

				// Decodes the three-way state: null means Unknown, an empty list means Never, and
				// a non-empty list means Force. For example, an empty stored list keeps the parsed
				// defaults for display but marks the actions as Never.
				accountSetting.CustomNewMailActions = quickActions is null ? NotificationSettingValue.Unknown : quickActions.Count == 0 ? NotificationSettingValue.Never : NotificationSettingValue.Force;

				// blacklist
				var blacklist = accountConfigWithSettings.NotificationsClassificationBlacklist;
				if (blacklist is not null && blacklist.Count > 0)
				{
					accountSetting.NewMailClassificationBlacklist = blacklist;
				}

				// Uses the same decoding for the blacklist. An empty stored set is shown as the
				// built-in set but marked Never.
				accountSetting.CustomNewMailClassificationBlacklist = blacklist is null ? NotificationSettingValue.Unknown : blacklist.Count == 0 ? NotificationSettingValue.Never : NotificationSettingValue.Force;
			}

			if (account.Configuration is ImapAccountConfiguration imapAccountConfiguration)
			{
				// gmail tags
				var labels = imapAccountConfiguration.ShowNotificationsForLabels;
				// A filter is marked custom only when at least one label is stored. Otherwise
				// CustomNewMailTagFilter stays false.
				if (labels is { Length: > 0 })
				{
					accountSetting.NewMailTagFilter = labels;
					accountSetting.CustomNewMailTagFilter = true;
				}
			}

			return accountSetting;
		}

		private AccountNotificationSettings GetCurrentDefaultSettings()
		{
			var mailSetting = NotificationSettingsControlUtils.GetDefaultNotificationSettings(Notifier.Instance.GetHandler<NewMailNotificationHandler>().EnsureNotNull());
			var unsnoozedMailSetting = NotificationSettingsControlUtils.GetDefaultNotificationSettings(Notifier.Instance.GetHandler<UnsnoozedMailNotificationHandler>().EnsureNotNull());
            var classificationBlacklist = BaseCommonOperations.GetDefaultMailNotificationClassificationBlacklist(Program.Settings);

			// A null account marks this as the default copy, which GetCleanSettings and the action
			// handlers treat differently from an account copy.
			AccountNotificationSettings accountSetting = new AccountNotificationSettings(null, mailSetting, unsnoozedMailSetting);
			accountSetting.NewMailActions = this.mailNotificationActionsManager.CurrentActions;
			// The defaults can only be Force, when the stored action string is not empty, or
			// Unknown. They are never Never.
			accountSetting.CustomNewMailActions = string.IsNullOrEmpty(Program.Settings.DefaultMailNotificationActions) ? NotificationSettingValue.Unknown : NotificationSettingValue.Force;

			// An empty or missing stored set still shows the built-in set, and the next line
			// records which case applied.
			accountSetting.NewMailClassificationBlacklist = classificationBlacklist is not null && classificationBlacklist.Count > 0 ? classificationBlacklist : defaultNewMailClassificationBlacklist;
			accountSetting.CustomNewMailClassificationBlacklist = classificationBlacklist is null ? NotificationSettingValue.Unknown : classificationBlacklist.Count == 0 ? NotificationSettingValue.Never : NotificationSettingValue.Force;

			return accountSetting;
		}

		private AccountNotificationSettings GetCleanSettings(AccountNotificationSettings settings)
		{
			// Works on a clone, so normalizing for comparison or saving never changes the working
			// copy the controls edit.
			settings = settings.Clone();
			NotificationSettingsControlUtils.NormalizeNotificationSetting(settings.IncomingMail);
			NotificationSettingsControlUtils.NormalizeNotificationSetting(settings.UnsnoozedMail);

			// Forced actions with no list become Unknown. A forced list is kept without its null
			// entries.
			if (settings.CustomNewMailActions == NotificationSettingValue.Force)
			{
				if (settings.NewMailActions is null)
				{
					settings.CustomNewMailActions = NotificationSettingValue.Unknown;
				}
				else
				{
					settings.NewMailActions = [.. settings.NewMailActions.Where(a => a is not null)];
				}
			}
			else if (settings.CustomNewMailActions == NotificationSettingValue.Never && settings.Account is not null)
			{
				settings.NewMailActions = [];
			}
			else
			{
				settings.CustomNewMailActions = NotificationSettingValue.Unknown;
				settings.NewMailActions = null;
			}

			// A forced blacklist with no set becomes Unknown. Never becomes an empty set, and any
			// other value drops the set.
			if (settings.CustomNewMailClassificationBlacklist == NotificationSettingValue.Force)
			{
				if (settings.NewMailClassificationBlacklist is null)
				{
					settings.CustomNewMailClassificationBlacklist = NotificationSettingValue.Unknown;
				}
			}
			else if (settings.CustomNewMailClassificationBlacklist == NotificationSettingValue.Never)
			{
				settings.NewMailClassificationBlacklist = ImmutableHashSet.Create<MailClassification>();
			}
			else
			{
				settings.NewMailClassificationBlacklist = null;
			}

			// A custom tag filter with no labels turns the flag off. When the flag is off, the
			// labels are dropped.
			if (settings.CustomNewMailTagFilter)
			{
				if (settings.NewMailTagFilter is null or { Length: 0 })
				{
					settings.CustomNewMailTagFilter = false;
				}
			}
			else
			{
				settings.NewMailTagFilter = null;
			}

			return settings;
		}

		private static NotificationSetting? GetCleanSettings(NotificationSetting? settings)
		{
			if (settings is null)
			{
				return null;
			}

			// Builds a new NotificationSetting from the given one before normalizing it, and a
			// null input returns null.
			settings = new NotificationSetting(settings);
			NotificationSettingsControlUtils.NormalizeNotificationSetting(settings);
			return settings;
		}

		private void UpdateTempSettings()
		{
			// Writes control state into the copy of the selected entry. Only visible sections are
			// read, so hidden controls cannot overwrite stored values.
			var settings = this.GetTempSettings(this.accountSelector.SelectedAccount);

			if (this.separatorIncomingMail.Visible && settings.IncomingMail is not null)
			{
				// Maps the popup checkbox's tri-state back into the NotificationSettingValue form.
				settings.IncomingMail.Popup = this.checkShowIncomingMailNotification.CheckState.ToNotificationSettingValue();

				if (this.checkShowIncomingMailNotification.Visible)
				{
					settings.CustomNewMailActions = this.checkUseCustomActionsForNewMailNotification.CheckState.ToNotificationSettingValue();
				}

				NotificationSettingsControlUtils.UpdateNotificationSettingFromControl(this.notificationBasicsIncomingMail, settings.IncomingMail);

				// The blacklist set itself is stored by the combobox and checkbox handlers. Here
				// only its Force, Never or inherit state is read.
				if (this.tableLayout_NewMailsOnlyForClassifications.Visible)
				{
					settings.CustomNewMailClassificationBlacklist = this.check_NewMailsClassificationBlacklist.CheckState.ToNotificationSettingValue();
				}

				if (this.tableLayout_NewMailsOnlyForTag.Visible)
				{
					settings.CustomNewMailTagFilter = this.check_NewMailsOnlyForTag.CheckState == System.Windows.Forms.CheckState.Checked;
					// Labels are read only while the box is checked. Leaving the filter keeps the
					// old labels, and GetCleanSettings then drops them because the flag is off.
					if (this.check_NewMailsOnlyForTag.Checked)
					{
						settings.NewMailTagFilter = this.comboBox_NewMailsAllowedTags.SelectedItems.Where(s => s is not null).Select(s => s!).ToArray();
					}
				}
			}

			if (this.separatorUnsnoozedMail.Visible && settings.UnsnoozedMail is not null)
			{
				NotificationSettingsControlUtils.UpdateNotificationSettingFromControl(this.notificationBasicsUnsnoozedMail, settings.UnsnoozedMail);
			}

			if (this.separatorWatchForReply.Visible && this.watchForReplySettings is not null)
			{
				NotificationSettingsControlUtils.UpdateNotificationSettingFromControl(this.notificationBasicsWatchForReply, this.watchForReplySettings);
			}
		}

		private void ControlChanged(object sender, EventArgs e)
		{
			// Ignores events raised while code fills the controls.
			if (this.fillState.IsFilling)
			{
				return;
			}

			this.UpdateTempSettings();

			// After a change in a basics control, the sound file is synced with the default inside
			// a fill scope, so the changes the sync makes do not run this method again.
			if (sender is ControlNotificationSettingsBasics)
			{
				var settings = this.GetTempSettings(this.accountSelector.SelectedAccount);

				using (this.fillState.BeginFill())
				{
					if (this.separatorIncomingMail.Visible && this.notificationBasicsIncomingMail.AllowOverride)
					{
						NotificationSettingsControlUtils.SyncNotificationSoundFile(this.notificationBasicsIncomingMail, settings.IncomingMail, this.defaultSettings.IncomingMail);
					}

					if (this.separatorUnsnoozedMail.Visible && this.notificationBasicsUnsnoozedMail.AllowOverride)
					{
						NotificationSettingsControlUtils.SyncNotificationSoundFile(this.notificationBasicsUnsnoozedMail, settings.UnsnoozedMail, this.defaultSettings.UnsnoozedMail);
					}
				}
			}
		}

		private void checkShowIncomingMailNotification_CheckedChanged(object sender, EventArgs e)
		{
			// Not guarded by fillState, so it also runs during fills. The action buttons follow
			// the popup checkbox at once.
			this.checkUseCustomActionsForNewMailNotification.Enabled = this.checkShowIncomingMailNotification.Checked;
			this.UpdateNewMailActionButtonsEnabled();
			this.FillActionButtons();
		}

		private void checkUseCustomActionsForNewMailNotification_CheckedChanged(object sender, EventArgs e)
		{
			// Guarded by fillState, since account switches set this checkbox's state by code.
			if (!this.fillState.IsFilling)
			{
				if (this.checkUseCustomActionsForNewMailNotification.CheckState != System.Windows.Forms.CheckState.Indeterminate)
				{
					AccountNotificationSettings settings = this.GetTempSettings(this.accountSelector.SelectedAccount);

					IReadOnlyList<MailNotificationAction>? actions = settings.NewMailActions ?? this.defaultSettings.NewMailActions ?? this.defaultActions;

					// When the default entry leaves the inherit state with no actions, the parsed
					// defaults are placed in the default copy, so the buttons show a starting
					// list.
					if (settings.Account is null && (actions is null || actions.Count == 0))
					{
						this.defaultSettings.NewMailActions = this.defaultActions;
					}
				}

				// Order matters here: ControlChanged stores the new state in the working copy
				// before FillActionButtons reads it back.
				this.UpdateNewMailActionButtonsEnabled();
				this.ControlChanged(sender, e);
				this.FillActionButtons();
			}
		}

		private void check_NewMailsGroupNotifications_CheckedChanged(object sender, EventArgs e)
		{
			this.upDown_NewMailsMinGroupCount.Enabled = this.check_NewMailsGroupNotifications.Checked;
			// Separate grouping by account only makes sense while grouping is on, so it is enabled
			// only together with it.
			this.check_NewMailGroupAccountsSeparately.Enabled = this.check_NewMailsGroupNotifications.Enabled && this.check_NewMailsGroupNotifications.Checked;
		}

		private void check_NewMailsOnlyForTag_CheckedChanged(object sender, EventArgs e)
		{
			// For an account, clearing the box returns it to Indeterminate, so the account
			// inherits no filter instead of storing an explicit "off".
			if (this.check_NewMailsOnlyForTag.AllowOverride && !this.check_NewMailsOnlyForTag.Checked)
			{
				this.check_NewMailsOnlyForTag.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			}

			this.comboBox_NewMailsAllowedTags.Enabled = this.check_NewMailsOnlyForTag.Checked;
			this.ControlChanged(sender, e);
		}

		private void comboBox_NewMailsClassificationBlacklist_SelectionChanged(object sender, EventArgs e)
		{
			if (this.fillState.IsFilling)
			{
				return;
			}

			// Choosing categories turns the checkbox on, so any selection change becomes a forced
			// custom blacklist.
			this.check_NewMailsClassificationBlacklist.Checked = true;

			var settings = this.GetTempSettings(this.accountSelector.SelectedAccount);
			// Stores the selected set directly in the working copy, and ControlChanged then
			// records the checkbox state.
			settings.NewMailClassificationBlacklist = this.comboBox_NewMailsClassificationBlacklist.SelectedItems.Cast<MailClassification>().ToImmutableHashSet();

			this.ControlChanged(sender, e);
		}

		private void check_NewMailsClassificationBlacklist_CheckStateChanged(object sender, EventArgs e)
		{
			this.comboBox_NewMailsClassificationBlacklist.Enabled = this.check_NewMailsClassificationBlacklist.Checked;

			// Runs for an account with an explicit state. With no set yet, checking the box
			// captures the combobox selection. With an existing set, that set is shown again
			// inside a fill scope, so SelectionChanged does not fire back.
			if (this.check_NewMailsClassificationBlacklist.AllowOverride && this.check_NewMailsClassificationBlacklist.CheckState != System.Windows.Forms.CheckState.Indeterminate)
			{
				var settings = this.GetTempSettings(this.accountSelector.SelectedAccount);

				if (settings.NewMailClassificationBlacklist is null)
				{
					if (this.check_NewMailsClassificationBlacklist.CheckState == System.Windows.Forms.CheckState.Checked)
					{
						settings.NewMailClassificationBlacklist = this.comboBox_NewMailsClassificationBlacklist.SelectedItems.Cast<MailClassification>().ToImmutableHashSet();
					}
				}
				else
				{
					using (this.fillState.BeginFill())
					{
						this.comboBox_NewMailsClassificationBlacklist.SelectedItems = settings.NewMailClassificationBlacklist;
					}
				}
			}
			else if (this.check_NewMailsClassificationBlacklist.CheckState == System.Windows.Forms.CheckState.Indeterminate)
			{
				using (this.fillState.BeginFill())
				{
					this.comboBox_NewMailsClassificationBlacklist.SelectedItems = this.defaultSettings.NewMailClassificationBlacklist ?? defaultNewMailClassificationBlacklist;
				}
			}

			this.ControlChanged(sender, e);
		}

		private void LoadGroupingSettings()
		{
			// group notifications only on default accounts
			this.check_NewMailsGroupNotifications.Checked = Program.Settings.GroupNewMailNotificationsOver > 0;
			this.upDown_NewMailsMinGroupCount.Enabled = this.check_NewMailsGroupNotifications.Enabled && this.check_NewMailsGroupNotifications.Checked;

			// A stored 0 means off and shows the default threshold 5. For example, a stored 12
			// gives a checked box with 12.
			this.upDown_NewMailsMinGroupCount.Value = Program.Settings.GroupNewMailNotificationsOver > 0 ? Program.Settings.GroupNewMailNotificationsOver : 5;
			this.check_NewMailGroupAccountsSeparately.Enabled = this.check_NewMailsGroupNotifications.Enabled && this.check_NewMailsGroupNotifications.Checked;
			this.check_NewMailGroupAccountsSeparately.Checked = Program.Settings.GroupNewMailNotificationsByAccount;
		}

		private void UpdateClassificationBlacklistControlsEnabled()
		{
			// Reads the shared, unsaved value first and falls back to Program.Settings when the
			// shared store has none.
			this.check_NewMailsClassificationBlacklist.Enabled = this.SharedSettings.GetValue<bool>("ShowMailClassificationTabs", Program.Settings.ShowMailClassificationTabs);
			this.comboBox_NewMailsClassificationBlacklist.Enabled = this.check_NewMailsClassificationBlacklist.Enabled && this.check_NewMailsClassificationBlacklist.Checked;
		}

		private void UpdateNewMailActionButtonsEnabled()
		{
			foreach (ControlButton button in this.mailNotificationActionButtons)
			{
				// Buttons can be edited only when both popups and custom actions are checked.
				button.Enabled = this.checkUseCustomActionsForNewMailNotification.Checked && this.checkShowIncomingMailNotification.Checked;
			}

			this.buttonAddNewMailAction.Enabled = this.checkUseCustomActionsForNewMailNotification.Checked && this.checkShowIncomingMailNotification.Checked;
		}

		private void UpdateAddNewMailActionButtonVisible()
		{
			// The add button is visible while at least one of the five slots is hidden, so it
			// disappears once five actions are set.
			this.buttonAddNewMailAction.Visible = this.mailNotificationActionButtons.Any(button => !button.Visible);
		}

		private List<MailNotificationAction> GetConfiguredNewMailActions()
		{
			// Button Tags are the source of truth for the configured list. Empty slots are
			// skipped, and order follows the buttons.
			return this.mailNotificationActionButtons.Select(button => button.Tag).OfType<MailNotificationAction>().ToList();
		}

		private void StoreConfiguredNewMailActions(IReadOnlyList<MailNotificationAction> actions)
		{
			// Stores an array copy in the selected entry's working copy, then refreshes the
			// buttons from the same list.
			this.GetTempSettings(this.accountSelector.SelectedAccount).NewMailActions = actions.ToArray();
			this.FillActionButtons(actions);
		}

		private void buttonNewMailAction_Click(object sender, EventArgs e)
		{
			if (sender is not ControlButton button)
			{
				return;
			}

			this.SelectNewMailAction(button);
		}

		private void SelectNewMailAction(ControlButton button)
		{
			var settings = this.GetTempSettings(this.accountSelector.SelectedAccount);

			// A button without an action Tag is hidden by UpdateNewMailActionButton, so it has
			// nothing to edit.
			if (button.Tag is not MailNotificationAction selectedAction)
			{
				return;
			}

			// Action types already used by the other buttons are passed to the dialog, which
			// leaves the edited button's own type out of that set.
			var selectMailNotificationActionTypes = this.mailNotificationActionButtons.Except(new[] {button}).Select(b => b.Tag).OfType<SimpleMailNotificationAction>()
				.Where(a => a.ActionType is not null).Select(a => a.ActionType!.Value);

			// A spam action on another button also adds MoveToJunk to that set.
			if (this.mailNotificationActionButtons.Except(new[] {button}).Select(b => b.Tag).OfType<MoveToSpamMailNotificationAction>().Any())
			{
				// move to spam
				selectMailNotificationActionTypes = selectMailNotificationActionTypes.Append(ActionType.MoveToJunk);
			}

			// Editing passes true here, while adding a new action passes false.
			bool withSnooze = true;
			using var f = new FormSelectMailNotificationAction(withSnooze, selectMailNotificationActionTypes, settings.Account?.GetRootAccount() as MailAccount);

			// Prefills the dialog with the current action's type and its data, picked by the
			// concrete action type.
			if (selectedAction.ActionType is { } selectedActionType)
			{
				f.SelectedActionWithData = new RenriVel.QuickActions.Action()
				{
					ActionType = selectedActionType,
					ActionData = selectedAction switch
					{
						SnoozeMailNotificationAction snoozeMailNotificationAction => snoozeMailNotificationAction.Snooze,
						MoveToSpamMailNotificationAction moveToSpamMailNotificationAction => moveToSpamMailNotificationAction.Type,
						TagMailNotificationAction tagMailNotificationAction => tagMailNotificationAction.CategoryItems,
						AddNoteMailNotificationAction noteMailNotificationAction => new AddNoteQuickActionData()
						{
							Text = noteMailNotificationAction.Text,
							Existing = noteMailNotificationAction.Existing,
							OpenForm = noteMailNotificationAction.OpenForm
						},
						MoveToFolderMailNotificationAction moveToMailNotificationAction => moveToMailNotificationAction.Folder,
						CopyToFolderMailNotificationAction copyToMailNotificationAction => copyToMailNotificationAction.Folder,
						CustomMailNotificationAction customMailNotificationAction => new FormSelectMailNotificationAction.CustomActionData(customMailNotificationAction.Title, customMailNotificationAction.Actions),
						_ => null
					}
				};
			}

			if (f.ShowDialog(this.ParentForm) == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}

			// Any result except Cancel switches on custom actions before the change is stored.
			this.checkUseCustomActionsForNewMailNotification.Checked = true;

			if (f.DialogResult == System.Windows.Forms.DialogResult.Abort)
			{
				// Abort removes the action by clearing the Tag, and OK replaces it only when the
				// dialog returned an action.
				button.Tag = null;
			}
			else if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				MailNotificationAction? action = f.SelectedMailNotificationAction;
				if (action is not null)
				{
					button.Tag = action;
				}
			}

			List<MailNotificationAction> actions = new List<MailNotificationAction>();
			// The list is rebuilt from the Tags in button order, which closes gaps. For example,
			// removing button 2 of four moves the remaining three into buttons 1 to 3.
			actions.AddRange(this.mailNotificationActionButtons.Select(b => b.Tag).OfType<MailNotificationAction>());

			this.StoreConfiguredNewMailActions(actions);
		}

		private void buttonAddNewMailAction_Click(object sender, EventArgs e)
		{
			var actions = this.GetConfiguredNewMailActions();
			// No free slot is left, so adding is skipped.
			if (actions.Count >= this.mailNotificationActionButtons.Length)
			{
				return;
			}

			var selectMailNotificationActionTypes = actions.OfType<SimpleMailNotificationAction>().Where(a => a.ActionType is not null).Select(a => a.ActionType!.Value);

			if (this.mailNotificationActionButtons.Select(b => b.Tag).OfType<MoveToSpamMailNotificationAction>().Any())
			{
				// move to spam
				selectMailNotificationActionTypes = selectMailNotificationActionTypes.Append(ActionType.MoveToJunk);
			}

			bool withSnooze = false;
			using var f = new FormSelectMailNotificationAction(withSnooze, selectMailNotificationActionTypes, this.accountSelector.SelectedAccount?.GetRootAccount() as MailAccount);
			// Anything but OK with a chosen action leaves the list unchanged.
			if (f.ShowDialog(this.ParentForm) != System.Windows.Forms.DialogResult.OK || f.SelectedMailNotificationAction is not {} actionType)
			{
				return;
			}

			this.checkUseCustomActionsForNewMailNotification.Checked = true;

			// The new action goes at the end, and StoreConfiguredNewMailActions refills the
			// buttons from the list.
			actions.Add(actionType);
			this.StoreConfiguredNewMailActions(actions);
		}

		private void UpdateNewMailActionButton(ControlButton button, MailNotificationAction? action)
		{
			// A null action clears the slot and hides it. Both the add-button visibility and
			// GetConfiguredNewMailActions read this hidden, empty state.
			if (action is null)
			{
				button.Tag = null;
				button.Text = string.Empty;
				button.ImageList = null;
				button.Style = ButtonDisplayStyle.Image;
				button.Visible = false;

				return;
			}

			button.Tag = action;
			button.Text = action.FullTitle;
			button.Style = ButtonDisplayStyle.ImageAndText;
			button.ImageList = MailNotificationHandler.GetNotificationButtonImageListForAction(action);
			button.Visible = true;
		}

		public void SetAccount(IAccount? account)
		{
			// Selects the account in the selector. Any account change then reaches the handler
			// through SelectedAccountChanged.
			this.accountSelector.TrySelectAccount(account);
		}

		/// <summary>
		/// Holds the working copy for one account, or for the defaults when Account is null. Each
		/// Custom* flag says whether the paired value is forced, turned off or inherited.
		/// </summary>
		private class AccountNotificationSettings
		{
			public AccountNotificationSettings()
				: this(null, null, null)
			{
			}

			public AccountNotificationSettings(IAccount? account, NotificationSetting? incomingMail, NotificationSetting? unsnoozedMail)
			{
				this.Account = account;
				// Builds a new NotificationSetting from each non-null input, so edits go to the
				// copy and not to the object passed in.
				this.IncomingMail = incomingMail is not null ? new NotificationSetting(incomingMail) : null;
				this.UnsnoozedMail = unsnoozedMail is not null ? new NotificationSetting(unsnoozedMail) : null;
			}

			public IAccount? Account { get; }

			public NotificationSetting? IncomingMail { get; }

			public NotificationSetting? UnsnoozedMail { get; }

			public NotificationSettingValue CustomNewMailClassificationBlacklist { get; set; }

			public ImmutableHashSet<MailClassification>? NewMailClassificationBlacklist { get; set; }

			public bool CustomNewMailTagFilter { get; set; }

			public string[]? NewMailTagFilter { get; set; }

			public NotificationSettingValue CustomNewMailActions { get; set; }

			public IReadOnlyList<MailNotificationAction>? NewMailActions { get; set; }

			public AccountNotificationSettings Clone()
			{
				// The blacklist, the labels and the action list get new collections, while the
				// action objects inside them are shared.
				return new AccountNotificationSettings(this.Account, this.IncomingMail, this.UnsnoozedMail)
				{
					CustomNewMailClassificationBlacklist = this.CustomNewMailClassificationBlacklist,
					NewMailClassificationBlacklist = this.NewMailClassificationBlacklist is not null ? [.. this.NewMailClassificationBlacklist] : null,
					CustomNewMailTagFilter = this.CustomNewMailTagFilter,
					NewMailTagFilter = this.NewMailTagFilter is not null ? [.. this.NewMailTagFilter] : null,
					CustomNewMailActions = this.CustomNewMailActions,
					NewMailActions = this.NewMailActions is not null ? [.. this.NewMailActions] : null
				};
			}

			public bool CleanValuesEquals(AccountNotificationSettings? other)
			{
				// Meant for cleaned copies. Accounts are compared by reference, and the
				// notification settings are compared with object.Equals.
				if (other is null || this.Account != other.Account || !object.Equals(this.IncomingMail, other.IncomingMail) || !object.Equals(this.UnsnoozedMail, other.UnsnoozedMail))
				{
					return false;
				}

				// Blacklists and labels are compared as sets, ignoring order and duplicates, so
				// labels "A","B" equal "B","A".
				bool blacklistEquals = (this.NewMailClassificationBlacklist is null && other.NewMailClassificationBlacklist is null)
					|| (this.NewMailClassificationBlacklist is not null && other.NewMailClassificationBlacklist is not null && this.NewMailClassificationBlacklist.SetEquals(other.NewMailClassificationBlacklist));
				if (!blacklistEquals)
				{
					return false;
				}

				bool tagFilterEquals = (this.NewMailTagFilter is null && other.NewMailTagFilter is null)
					|| (this.NewMailTagFilter is not null && other.NewMailTagFilter is not null && this.NewMailTagFilter.ToHashSet().SetEquals(other.NewMailTagFilter));
				if (!tagFilterEquals)
				{
					return false;
				}

				// Actions are compared in order, so the list X, Y differs from Y, X.
				return (this.NewMailActions is null && other.NewMailActions is null)
					|| (this.NewMailActions is not null && other.NewMailActions is not null && this.NewMailActions.SequenceEqual(other.NewMailActions));
			}
		}
	}
}
