/*
 * Loads an account's automatic-reply settings into a dialog, lets the user edit them and writes
 * them back. On Load, RefreshData takes the selected account, and
 * UpdateFormLayoutOnSupportedFeatures shows or hides controls to match what that account supports.
 * GetAutomaticRepliesSettingsAsync then fills the controls on the UI thread. On OK, the settings
 * are built from the visible and enabled controls, the cleaned HTML of both editors is fetched
 * asynchronously, and SetAutomaticReplies validates and sends the result. cancellationTokenSource
 * acts as the busy flag, so only one load or save runs at a time. anythingChanged tracks unsaved
 * edits, and the user is asked about them before switching accounts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using RenriVel;
using RenriVel.Accounts;
using RenriVel.HtmlConversion;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Mail;

namespace RenriVel.UI.Forms
{
	public partial class FormAutomaticReplies : BorderlessBaseForm
	{
		/// <summary>
		/// Non-null while a load or save request is running. RefreshData and the OK handler start
		/// nothing while it is set, each completion callback clears it on the UI thread, and
		/// FormClosing cancels it so late callbacks leave the controls alone.
		/// </summary>
		CancellationTokenSource cancellationTokenSource = null;

		/// <summary>
		/// Holds the main message HTML when it arrives before the editor's browser exists;
		/// textMessageBrowserCreated loads it and resets this to null.
		/// </summary>
		private string textMessageText;
		/// <summary>
		/// Same pending-HTML role as textMessageText, but for the external-senders editor, consumed
		/// by textExternalMessageBrowserCreated.
		/// </summary>
		private string externalTextMessageText;
		/// <summary>
		/// Set by nearly every change handler, including programmatic changes, and reset after a
		/// load, a save or a deferred HTML load. stripButtonAccounts_DropDownOpening reads it to
		/// ask before discarding edits.
		/// </summary>
		bool anythingChanged = false;
		/// <summary>
		/// Holds whatever RefreshData last stored for an online account; it drives control
		/// visibility, enabling and validation.
		/// </summary>
		private AutomaticRepliesSupportedFeatures supportedFeatures;

		/// <summary>
		/// Delegates to the main constructor with no preselected account.
		/// </summary>
		public FormAutomaticReplies()
			: this(null)
		{ }

		public FormAutomaticReplies(IAutomaticRepliesAccount account)
		{
			SuspendLayout();
			InitializeComponent();
			// Runs after InitializeComponent so that the current date and time replace the fixed
			// values the designer put into the pickers.
			SetFormDefaults();

			ResumeLayout(false);

			// The editors' browsers are created later, so these handlers apply any HTML that a
			// load delivered before creation.
			textMessage.WebBrowser.BrowserCreated += textMessageBrowserCreated;
			textExternalMessage.WebBrowser.BrowserCreated += textExternalMessageBrowserCreated;

			// Outside the designer, both editors share one spell-checker handler, and their active
			// state follows its UseSpellChecker setting.
			if (!UIUtils.DesignMode)
			{
				textMessage.SpellCheckerHandler = textExternalMessage.SpellCheckerHandler =
					new RenriVel.Dictionaries.SpellCheckerHandler(RenriVel.Dictionaries.SpellCheckerSettings.EmailSettings, this);
				textMessage.SpellCheckerActive = textExternalMessage.SpellCheckerActive = textExternalMessage.SpellCheckerHandler.SpellCheckerSettings.UseSpellChecker;
				// Caps the numeric box at 100 pixels wide; a height of 0 leaves the height
				// unlimited.
				controlNumericTextBox.MaximumSize = new System.Drawing.Size(100, 0);
			}

			stripButtonAccounts.SelectAccount(account);
			
			// After each page load, the mail CSS is appended while modify events are suspended, so
			// styling does not raise Modified and mark the form dirty.
			textMessage.WebBrowser.LoadEnd += (sender, e) =>
			{
				textMessage.WebBrowser.SuspendModifyEvents(textMessage.WebBrowser.Browser.GetMainFrame().EnsureNotNull());
				UI.Mail.MailCss.AppendCss(textMessage.WebBrowser, MailCssType.Email2013);
				textMessage.WebBrowser.ResumeModifyEvents(textMessage.WebBrowser.Browser.GetMainFrame().EnsureNotNull());
			};

			textExternalMessage.WebBrowser.LoadEnd += (sender, e) =>
			{
				textExternalMessage.WebBrowser.SuspendModifyEvents(textExternalMessage.WebBrowser.Browser.GetMainFrame().EnsureNotNull());
				UI.Mail.MailCss.AppendCss(textExternalMessage.WebBrowser, MailCssType.Email2013);
				textExternalMessage.WebBrowser.ResumeModifyEvents(textExternalMessage.WebBrowser.Browser.GetMainFrame().EnsureNotNull());
			};
		}

		/// <summary>
		/// Starts every picker at the current moment, shows times in the culture's short time
		/// pattern and hides the options row until an account's features call for it.
		/// </summary>
		private void SetFormDefaults()
		{
			dateFirstDate.Value = DateTime.Now;
			dateLastDate.Value = DateTime.Now;

			timeFirstDate.Value = DateTime.Now;
			timeLastDate.Value = DateTime.Now;

			timeFirstDate.CustomFormat = Utils.DateTimeUtils.CurrentDateTimeFormat.ShortTimePattern;
			timeLastDate.CustomFormat = Utils.DateTimeUtils.CurrentDateTimeFormat.ShortTimePattern;

			flowLayoutPanelBaseSetting.Visible = false;
		}

		/// <summary>
		/// Does nothing while a request is pending. The numeric box, when visible, must parse as a
		/// short: "70000" or "abc" shows an error and returns focus to the box before any state
		/// changes.
		/// </summary>
		private void stripButton_Ok_Click(object sender, EventArgs e)
		{
			if (cancellationTokenSource == null)
			{
				if (controlNumericTextBox.Visible && !short.TryParse(controlNumericTextBox.Text, out short value))
				{
					controlNumericTextBox.Focus();
					RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI_base.AutomaticRepliesValueIsNotNumeric, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// Marks the form busy from here on; every path through SetAutomaticReplies clears
				// it again.
				cancellationTokenSource = new CancellationTokenSource();

				// Captured on the UI thread so that the completion callbacks can post their
				// control updates back through it.
				SynchronizationContext uiContext = SynchronizationContext.Current;
				controlWaiting.Visible = true;
				stripButtonOk.Enabled = false;

				// A disabled picker yields null, meaning that bound is not set; the end is also
				// null when dateLastDate is hidden.
				DateTime? start = dateFirstDate.Value.Date;
				DateTime? end = dateLastDate.Visible ? dateLastDate.Value.Date : default(DateTime?);

				if (!dateFirstDate.Enabled) start = default(DateTime?);
				if (!dateLastDate.Enabled) end = default(DateTime?);

				// Only hours and minutes are added to the midnight date. For example, a first date
				// plus a time picker showing 14:30:45 gives 14:30 on that day, and the seconds are
				// dropped.
				if (start.HasValue && timeFirstDate.Visible)
				{
					var firstDate = timeFirstDate.Value;
					start = start.Value.AddHours(firstDate.Hour).AddMinutes(firstDate.Minute);
				}

				if (end.HasValue && timeLastDate.Visible)
				{
					var lastDate = timeLastDate.Value;
					end = end.Value.AddHours(lastDate.Hour).AddMinutes(lastDate.Minute);
				}

				// Each optional field is null when its control is hidden, so unsupported features
				// are sent as null. ExternalAudience traces: box unchecked gives None; checked
				// with All or the specific-message radio gives All; checked with the contact-list
				// radio gives ContactListOnly; checked with no radio gives None.
				var automaticRepliesSettings = new AutomaticRepliesSettings
				{
					Enabled = checkAutomaticReplies.Checked,
					From = start,
					To = end,
					SelectedOption = !comboBoxOptions.Visible ? default(int?) : (comboBoxOptions.SelectedItem as UIOption)?.Key,
					NumericValueForOption = !controlNumericTextBox.Visible ? default(int?) : int.Parse(controlNumericTextBox.Text),
					ReplyOnlyIfSentToMe = !checkBoxRespondOnlyToMe.Visible ? default(bool?) : checkBoxRespondOnlyToMe.Checked,
					ReplyOnlyToFriends = !checkBoxRespondOnlyToFriends.Visible ? default(bool?) : checkBoxRespondOnlyToFriends.Checked,
					ReplyOnlyToLocalUsers = !checkBoxRespondOnlyToLocalUsers.Visible ? default(bool?) : checkBoxRespondOnlyToLocalUsers.Checked,
					DeleteOriginalMessage = checkBoxDeleteOriginalMessage.Checked,
					Subject = textSubject.Text,
					ExternalAudience = checkBoxSendToExternalSenders.Checked
						? radioButtonAllExternalSenders.Checked || radioButtonSpecificMessageOutsideMyOrganisation.Checked
						? AutomaticRepliesExternalAudience.All
						: radioButtonExternalSendersInContactList.Checked ? AutomaticRepliesExternalAudience.ContactListOnly : AutomaticRepliesExternalAudience.None
						: AutomaticRepliesExternalAudience.None
				};

				// The main editor's cleaned HTML is fetched first. If the external editor is
				// visible, its HTML is fetched in a nested callback. Otherwise the main HTML is
				// passed twice, and SetAutomaticReplies drops the second copy unless the external
				// checkbox is on.
				textMessage.WebBrowser.GetCleanedInnerHtml((textMessageInnerHtml) =>
				{
					if (textExternalMessage.Visible)
					{
						textExternalMessage.WebBrowser.GetCleanedInnerHtml((textExternalMessageInnerHtml) =>
						{
							SetAutomaticReplies(uiContext, automaticRepliesSettings, textMessageInnerHtml, textExternalMessageInnerHtml);
						}, Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx.HtmlCleanType.Detailed);
					}
					else
					{
						SetAutomaticReplies(uiContext, automaticRepliesSettings, textMessageInnerHtml, textMessageInnerHtml);
					}
				}, Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx.HtmlCleanType.Detailed);
			}
		}

		/// <summary>
		/// Completes the settings with the message HTML. On failed validation it clears the busy
		/// state at once; on success it sends the settings and clears the busy state in the
		/// completion callback.
		/// </summary>
		private void SetAutomaticReplies(SynchronizationContext uiContext, AutomaticRepliesSettings automaticRepliesSettings, string textMessageInnerHtml, string textExternalMessageInnerHtml)
		{
			automaticRepliesSettings.Message = textMessageInnerHtml;
			automaticRepliesSettings.ExternalSendersMessage = checkBoxSendToExternalSenders.Checked ? textExternalMessageInnerHtml : null;

			if (ValidateNewSettings(uiContext, automaticRepliesSettings))
			{
				// The result is posted to the UI thread. After a close has cancelled the token,
				// controls are left untouched, but the token source is still released.
				stripButtonAccounts.SelectedAccount.SetAutomaticRepliesSettingsAsync(automaticRepliesSettings, cancellationTokenSource.Token, (eventArgs) =>
				{
					uiContext.Post((a) =>
					{
						if (!cancellationTokenSource.IsCancellationRequested)
						{
							controlWaiting.Visible = false;
							stripButtonOk.Enabled = true;
							anythingChanged = false;
							// Success shows a confirmation and sets DialogResult to OK, which ends
							// the dialog. A fault calls GoOnline on the account and shows the
							// exception text or a generic error. Any other status only resets the
							// waiting state.
							if (eventArgs.CompletionStatus == RenriVel.Commands.CompletionStatus.RanToCompletion)
							{
								RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI_base.AutomaticReplyHasBeenSuccessfullySetUp, RenriVel.Resources.UI_base.AutomaticReplies, MessageBoxButtons.OK, MessageBoxIcon.Information);
								DialogResult = DialogResult.OK;
							}
							else if (eventArgs.CompletionStatus == RenriVel.Commands.CompletionStatus.Faulted)
							{
								stripButtonAccounts.SelectedAccount.GoOnline();
								RenriVel.Common.UI.MessageBox.Show(this, eventArgs.Exception?.Message ?? RenriVel.Resources.UI.Forms.UnknownError, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						cancellationTokenSource = null;
					}, null);
				});
			}
			else
			{
				controlWaiting.Visible = false;
				stripButtonOk.Enabled = true;
				cancellationTokenSource = null;
			}
		}

		/// <summary>
		/// The first failing rule wins. Its message is posted to the UI context so it appears on
		/// the UI thread, and false is returned. Settings that turn replies off, or that select the
		/// account's disabled option, skip every check.
		/// </summary>
		private bool ValidateNewSettings(SynchronizationContext uiContext, AutomaticRepliesSettings automaticRepliesSettings)
		{
			string errorMessage = null;

			if (automaticRepliesSettings.SelectedOption == supportedFeatures.DisabledOption || !automaticRepliesSettings.Enabled)
			{
				return true;
			}

			// Applies only when both ends are set and compares dates only. To equal to From and to
			// today passes; a To earlier than From or than today fails.
			if (automaticRepliesSettings.To.HasValue && automaticRepliesSettings.From.HasValue
				&& (automaticRepliesSettings.To.Value.Date < automaticRepliesSettings.From.Value.Date || automaticRepliesSettings.To.Value.Date < DateTime.Now.Date))
			{
				errorMessage = RenriVel.Resources.UI_base.AutomaticRepliesDateInPast;
			}
			else if (supportedFeatures.RequiresSubject && (automaticRepliesSettings.Subject.IsNullOrEmptyOrWhitespace()))
			{
				errorMessage = RenriVel.Resources.UI_base.AutomaticRepliesSubjectRequired;
			}
			else if (supportedFeatures.RequiresMessage && HtmlConversion.HtmlConversion.MakePlainText(automaticRepliesSettings.Message ?? "", true).Replace(Environment.NewLine, "").IsNullOrEmptyOrWhitespace())
			{
				errorMessage = RenriVel.Resources.UI_base.AutomaticRepliesMessageRequired;
			}
			else if (!supportedFeatures.HasInternalReply && automaticRepliesSettings.ExternalAudience == AutomaticRepliesExternalAudience.None)
			{
				errorMessage = RenriVel.Resources.UI_base.AutomaticRepliesAccountDoesNotSupportInternal;
			}

			if (errorMessage != null)
			{
				uiContext.Post((a) => RenriVel.Common.UI.MessageBox.Show(this, errorMessage, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error), null);
				return false;
			}
			return true;
		}

		/// <summary>
		/// With a single account the picker and its label are hidden. A null or offline account
		/// disables the master checkbox and OK and returns before features are read; otherwise the
		/// layout is rebuilt and the stored settings are fetched.
		/// </summary>
		private void RefreshData(IAutomaticRepliesAccount account)
		{
			if (stripButtonAccounts.DropDown.EnsureNotNull().Items.Count == 1)
			{
				labelAccount.Visible = false;
				stripButtonAccounts.Visible = false;
			}

			if (account == null)
			{
				anythingChanged = false;
				checkAutomaticReplies.Enabled = false;
				stripButtonOk.Enabled = false;
				return;
			}

			checkAutomaticReplies.Enabled = true;

			if (!account.IsOnline)
			{
				anythingChanged = false;
				stripButtonOk.Enabled = false;
				checkAutomaticReplies.Enabled = false;
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI_base.AutomaticReplyAccountOffline, this.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
				return;
			}

			checkAutomaticReplies.Enabled = true;
			stripButtonOk.Enabled = true;

			// Layout is suspended so that the many visibility changes cause a single layout pass.
			SuspendLayout();
			tableLayoutPanel.SuspendLayout();
			supportedFeatures = account.SupportedFeatures;
			UpdateFormLayoutOnSupportedFeatures();
			tableLayoutPanel.ResumeLayout();
			ResumeLayout();

			// Loading is skipped if a load or save is already running.
			if (cancellationTokenSource == null)
			{
				cancellationTokenSource = new CancellationTokenSource();

				SynchronizationContext uiContext = SynchronizationContext.Current;
				controlWaiting.Visible = true;
				stripButtonOk.Enabled = false;

				account.GetAutomaticRepliesSettingsAsync(cancellationTokenSource.Token, (eventArgs, automaticRepliesSettings) =>
				{
					uiContext.Post((a) =>
					{
						if (!cancellationTokenSource.IsCancellationRequested)
						{
							if (eventArgs.CompletionStatus == RenriVel.Commands.CompletionStatus.RanToCompletion)
							{
								SuspendLayout();
								tableLayoutPanel.SuspendLayout();
								// When the account uses an option list, the master checkbox is
								// hidden and forced on, so the combo's selection decides enabling
								// in SetFieldsEnabled.
								checkAutomaticReplies.Checked = automaticRepliesSettings.Enabled || supportedFeatures.Options != null;

								// The specific-date box is checked only when both ends exist, and
								// the end-date box whenever To exists. Missing ends fall back to
								// now in the pickers.
								checkBoxUseSpecificDate.Checked = automaticRepliesSettings.From != null && automaticRepliesSettings.To != null;
								checkBoxUseSpecificEndDate.Checked = automaticRepliesSettings.To != null;

								dateFirstDate.Value = timeFirstDate.Value = (automaticRepliesSettings.From != null ? automaticRepliesSettings.From.Value.ToLocalTime() : DateTime.Now);
								dateLastDate.Value = timeLastDate.Value = (automaticRepliesSettings.To != null ? automaticRepliesSettings.To.Value.ToLocalTime() : DateTime.Now);

								// Compares against the enum's zero value, so any other audience
								// checks the external box.
								checkBoxSendToExternalSenders.Checked = automaticRepliesSettings.ExternalAudience != 0;
								radioButtonAllExternalSenders.Checked = automaticRepliesSettings.ExternalAudience == AutomaticRepliesExternalAudience.All;
								radioButtonExternalSendersInContactList.Checked = automaticRepliesSettings.ExternalAudience == AutomaticRepliesExternalAudience.ContactListOnly;
								// Set after the other two radios, so stored All with a distinct
								// external message ends with this radio selected, and a later save
								// maps it back to All.
								radioButtonSpecificMessageOutsideMyOrganisation.Checked = !(automaticRepliesSettings.ExternalSendersMessage.IsNullOrEmpty()) && automaticRepliesSettings.ExternalSendersMessage != automaticRepliesSettings.Message;

								// Options are matched by key. With no match, the combo keeps index
								// 0 as set by UpdateFormLayoutOnSupportedFeatures.
								if (automaticRepliesSettings.SelectedOption.HasValue)
								{
									foreach (UIOption option in comboBoxOptions.Items)
									{
										if (option.Key == automaticRepliesSettings.SelectedOption.Value)
										{
											comboBoxOptions.SelectedItem = option;
											break;
										}
									}
								}

								// Flags are applied only for supported features, and a null value
								// shows as unchecked.
								if (supportedFeatures.ReplyOnlyIfSentToMe)
								{
									checkBoxRespondOnlyToMe.Checked = automaticRepliesSettings.ReplyOnlyIfSentToMe ?? false;
								}
								if (supportedFeatures.ReplyOnlyToFriends)
								{
									checkBoxRespondOnlyToFriends.Checked = automaticRepliesSettings.ReplyOnlyToFriends ?? false;
								}
								if (supportedFeatures.ReplyOnlyToLocalUsers)
								{
									checkBoxRespondOnlyToLocalUsers.Checked = automaticRepliesSettings.ReplyOnlyToLocalUsers ?? false;
								}
								if (supportedFeatures.DeleteOriginalMessage)
								{
									checkBoxDeleteOriginalMessage.Checked = automaticRepliesSettings.DeleteOriginalMessage ?? false;
								}

								if (automaticRepliesSettings.NumericValueForOption.HasValue)
								{
									controlNumericTextBox.Text = automaticRepliesSettings.NumericValueForOption.Value.ToString();
								}

								textSubject.Text = automaticRepliesSettings.Subject ?? "";
								// Loads the HTML now if the browser exists; otherwise it is parked
								// for textMessageBrowserCreated.
								if (textMessage.WebBrowser.Browser != null)
								{
									setHtml(textMessage, automaticRepliesSettings.Message ?? "");
								}
								else
								{
									textMessageText = automaticRepliesSettings.Message ?? "";
								}

								string textExternal = automaticRepliesSettings.ExternalSendersMessage ?? "";

								// The external editor is filled only when the specific-message
								// radio was selected above; otherwise it is loaded empty.
								if (!radioButtonSpecificMessageOutsideMyOrganisation.Checked)
								{
									textExternal = "";
								}

								if (textExternalMessage.WebBrowser.Browser != null)
								{
									setHtml(textExternalMessage, textExternal);
								}
								else
								{
									externalTextMessageText = textExternal;
								}

								// Reapplies the enabling cascade from the values just loaded.
								SetFieldsEnabled();
								tableLayoutPanel.ResumeLayout();
								ResumeLayout();
							}
							else if (eventArgs.CompletionStatus == RenriVel.Commands.CompletionStatus.Faulted)
							{
								RenriVel.Common.UI.MessageBox.Show(this, eventArgs.Exception?.Message ?? RenriVel.Resources.UI.Forms.UnknownError, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						// Runs on every completion, including cancelled and faulted ones.
						// anythingChanged is cleared because the programmatic Checked and Value
						// changes above set it.
						cancellationTokenSource = null;
						controlWaiting.Visible = false;
						stripButtonOk.Enabled = true;
						anythingChanged = false;
					}, null);
				});
			}
		}

		/// <summary>
		/// Maps each feature flag onto control visibility. A non-null Options list replaces the
		/// master checkbox with the combo row, and OnlyExternalReply hides the external-audience
		/// controls.
		/// </summary>
		private void UpdateFormLayoutOnSupportedFeatures()
		{
			labelSubject.Visible = textSubject.Visible = supportedFeatures.HasSubject;

			timeFirstDate.Visible = timeLastDate.Visible = supportedFeatures.HasTime;
			radioButtonSpecificMessageOutsideMyOrganisation.Visible = labelExternalMessage.Visible = supportedFeatures.SpecificMessageForExternalSenders;

			checkBoxUseSpecificDate.Visible = supportedFeatures.SpecificDates;
			checkBoxUseSpecificEndDate.Visible = supportedFeatures.SpecificEndDate;

			checkBoxRespondOnlyToMe.Visible = supportedFeatures.ReplyOnlyIfSentToMe;
			checkBoxRespondOnlyToFriends.Visible = supportedFeatures.ReplyOnlyToFriends;
			checkBoxRespondOnlyToLocalUsers.Visible = supportedFeatures.ReplyOnlyToLocalUsers;
			checkBoxDeleteOriginalMessage.Visible = supportedFeatures.DeleteOriginalMessage;

			textMessage.ToolbarVisible = textMessage.WebBrowser.ShortcutsFormattingEnabled = supportedFeatures.SupportsHTML;
			textExternalMessage.ToolbarVisible = textExternalMessage.WebBrowser.ShortcutsFormattingEnabled = supportedFeatures.SupportsHTML;
			textMessage.WebBrowser.AutomaticLists = textExternalMessage.WebBrowser.AutomaticLists = supportedFeatures.SupportsHTML && Program.Settings.AutomaticLists;
			checkAutomaticReplies.Visible = supportedFeatures.Options == null;
			flowLayoutPanelBaseSetting.Visible = supportedFeatures.Options != null;

			checkBoxSendToExternalSenders.Visible = tableLayoutPanelExternalOptions.Visible = !supportedFeatures.OnlyExternalReply;

			if (supportedFeatures.Options != null)
			{
				var options = new List<UIOption>();

				foreach (var option in supportedFeatures.Options)
				{
					options.Add(new UIOption(option.Key, option.Value));
				}

				// The combo is refilled from Options and index 0 is selected, which raises
				// SelectedIndexChanged and so reruns SetFieldsEnabled and the numeric-box check.
				comboBoxOptions.Items.Clear();
				comboBoxOptions.Items.AddRange(options);
				comboBoxOptions.SelectedIndex = 0;
			}

			if (supportedFeatures.NumericTextBoxLabel != null)
			{
				labelNumericTextBox.Text = supportedFeatures.NumericTextBoxLabel;
			}

			// A selected radio that is now hidden cannot stay selected, so the selection falls
			// back to All.
			if (radioButtonSpecificMessageOutsideMyOrganisation.Checked && !radioButtonSpecificMessageOutsideMyOrganisation.Visible)
			{
				radioButtonAllExternalSenders.Checked = true;
			}
		}

		/// <summary>
		/// Cancelling lets pending callbacks skip their control updates once the form is closing.
		/// </summary>
		private void FormAutomaticReplies_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (cancellationTokenSource != null)
				cancellationTokenSource.Cancel();
		}

		private void FormAutomaticReplies_Load(object sender, EventArgs e)
		{
			// Subscribed here rather than in the constructor, so the constructor's SelectAccount
			// call runs with no handler attached; the first refresh is the explicit call below.
			stripButtonAccounts.AccountChanged += stripButtonAccounts_AccountChanged;
			RefreshData(stripButtonAccounts.SelectedAccount);
		}

		private void stripButtonAccounts_AccountChanged(object sender, EventArgs e)
		{
			RefreshData(stripButtonAccounts.SelectedAccount);
		}

		private void checkAutomaticReplies_CheckedChanged(object sender, EventArgs e)
		{
			SetFieldsEnabled();

			anythingChanged = true;
		}

		/// <summary>
		/// The master flag comes from the checkbox, or, with an option list, from whether the
		/// selected key differs from DisabledOption. Sub-handlers are called directly, so a group
		/// is enabled only when both the master flag and its own checkbox allow it.
		/// </summary>
		private void SetFieldsEnabled()
		{
			bool enabled = checkAutomaticReplies.Checked;

			if (supportedFeatures.Options != null)
			{
				if (comboBoxOptions.SelectedItem != null)
				{
					enabled = ((UIOption)comboBoxOptions.SelectedItem).Key != supportedFeatures.DisabledOption;
				}
			}

			checkBoxRespondOnlyToMe.Enabled = enabled;

			checkBoxRespondOnlyToFriends.Enabled = enabled;
			checkBoxRespondOnlyToLocalUsers.Enabled = enabled;
			checkBoxDeleteOriginalMessage.Enabled = enabled;

			// If the specific-date checkbox exists, its handler governs both date rows; otherwise
			// the first-day row follows the master flag directly.
			if (checkBoxUseSpecificDate.Visible)
			{
				checkBoxUseSpecificDate.Enabled = enabled;
				checkBoxUseSpecificDate_CheckedChanged(this, EventArgs.Empty);
			}
			else
			{
				labelFirstDay.Enabled = enabled;

				dateFirstDate.Enabled = enabled;
				timeFirstDate.Enabled = enabled;
			}

			// Runs after the start-date handler, so when both checkboxes exist the end-date box
			// has the final say over the last-day row.
			if (checkBoxUseSpecificEndDate.Visible)
			{
				checkBoxUseSpecificEndDate.Enabled = enabled;
				checkBoxUseSpecificEndDate_CheckedChanged(this, EventArgs.Empty);
			}

			// With neither checkbox present, the last-day row follows the master flag directly.
			if (!checkBoxUseSpecificDate.Visible && !checkBoxUseSpecificEndDate.Visible)
			{
				labelLastDay.Enabled = enabled;

				dateLastDate.Enabled = enabled;
				timeLastDate.Enabled = enabled;
			}

			labelSubject.Enabled = enabled;
			textSubject.Enabled = enabled;

			labelMessage.Enabled = enabled;
			textMessage.Enabled = enabled;

			checkBoxSendToExternalSenders.Enabled = enabled;
			checkBoxSendToExternalSenders_CheckedChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// The radios require the box to be both checked and enabled. When they become usable with
		/// none selected, All is chosen, and the change then cascades to the external message row.
		/// </summary>
		private void checkBoxSendToExternalSenders_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = checkBoxSendToExternalSenders.Checked && checkBoxSendToExternalSenders.Enabled;

			radioButtonAllExternalSenders.Enabled = enabled;
			radioButtonExternalSendersInContactList.Enabled = enabled;
			radioButtonSpecificMessageOutsideMyOrganisation.Enabled = enabled;

			if (enabled && !radioButtonAllExternalSenders.Checked && !radioButtonExternalSendersInContactList.Checked && !radioButtonSpecificMessageOutsideMyOrganisation.Checked)
			{
				radioButtonAllExternalSenders.Checked = true;
			}

			radioButtonSpecificMessageOutsideMyOrganisation_CheckedChanged(sender, e);

			anythingChanged = true;
		}

		/// <summary>
		/// The external message row is shown only when this radio is both checked and enabled; its
		/// visibility change resizes the form once the form has been shown.
		/// </summary>
		private void radioButtonSpecificMessageOutsideMyOrganisation_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = radioButtonSpecificMessageOutsideMyOrganisation.Checked && radioButtonSpecificMessageOutsideMyOrganisation.Enabled;

			labelExternalMessage.Enabled = enabled;
			textExternalMessage.Enabled = enabled;
			tableLayoutExternalMessage.Visible = enabled;

			anythingChanged = true;
		}

		private void checkBoxUseSpecificDate_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = checkBoxUseSpecificDate.Checked && checkBoxUseSpecificDate.Enabled;

			labelFirstDay.Enabled = enabled;

			dateFirstDate.Enabled = enabled;
			timeFirstDate.Enabled = enabled;

			labelLastDay.Enabled = enabled;

			dateLastDate.Enabled = enabled;
			timeLastDate.Enabled = enabled;

			anythingChanged = true;
		}

		/// <summary>
		/// Governs only the last-day row, leaving the first-day row to checkBoxUseSpecificDate.
		/// </summary>
		private void checkBoxUseSpecificEndDate_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = checkBoxUseSpecificEndDate.Checked && checkBoxUseSpecificEndDate.Enabled;

			labelLastDay.Enabled = enabled;

			dateLastDate.Enabled = enabled;
			timeLastDate.Enabled = enabled;

			anythingChanged = true;
		}

		/// <summary>
		/// Grows or shrinks the window by the editor's height so the other rows keep their size
		/// when the external message row appears or disappears.
		/// </summary>
		private void tableLayoutExternalMessage_VisibleChanged(object sender, EventArgs e)
		{
			if (tableLayoutExternalMessage.Visible)
			{
				Height += textExternalMessage.Height;
			}
			else
			{
				Height -= textExternalMessage.Height;
			}
		}

		private void FormAutomaticReplies_Shown(object sender, EventArgs e)
		{
			// Subscribed only after Shown, so visibility changes made while loading and laying out
			// do not resize the window.
			tableLayoutExternalMessage.VisibleChanged += tableLayoutExternalMessage_VisibleChanged;
		}
		
		/// <summary>
		/// Loads any HTML parked before the browser existed and clears the flag, because that load
		/// is not a user edit. Modified is subscribed afterwards.
		/// </summary>
		private void textMessageBrowserCreated(object sender, EventArgs e)
		{
			if (textMessageText != null)
			{
				setHtml(textMessage, textMessageText);
				textMessageText = null;
				anythingChanged = false;
			}
			textMessage.WebBrowser.Modified += textMessage_Browser_Modified;
		}

		private void textExternalMessageBrowserCreated(object sender, EventArgs e)
		{
			if (externalTextMessageText != null)
			{
				setHtml(textExternalMessage, externalTextMessageText);
				externalTextMessageText = null;
				anythingChanged = false;
			}
			textExternalMessage.WebBrowser.Modified += textExternalMessage_Browser_Modified;
		}

		/// <summary>
		/// A combo item pairing an option key with its display text; ToString supplies the text the
		/// combo shows.
		/// </summary>
		private class UIOption
		{
			public int Key { get; private set; }
			public string DisplayName { get; set; }

			public override string ToString()
			{
				return DisplayName;
			}

			public UIOption(int key, string displayName)
			{
				Key = key;
				DisplayName = displayName;
			}
		}
	
		/// <summary>
		/// Re-runs the enabling cascade, then shows the numeric box and its label only while the
		/// selected key equals NumericTextBoxForOption.
		/// </summary>
		private void ComboBoxOptions_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetFieldsEnabled();

			if (supportedFeatures.NumericTextBoxForOption != null)
			{
				bool numericTextBoxVisible = (comboBoxOptions.SelectedItem as UIOption)?.Key == supportedFeatures.NumericTextBoxForOption.Value;
				controlNumericTextBox.Visible = labelNumericTextBox.Visible = numericTextBoxVisible;
			}
			else
			{
				controlNumericTextBox.Visible = labelNumericTextBox.Visible = false;
			}

			anythingChanged = true;
		}


		private void controlNumericTextBox_TextChanged(object sender, Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
		{
			anythingChanged = true;
		}

		private void checkBoxRespondOnlyToMe_CheckedChanged(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		private void checkBoxRespondOnlyToFriends_CheckedChanged(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		private void checkBoxRespondOnlyToLocalUsers_CheckedChanged(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		private void checkBoxDeleteOriginalMessage_CheckedChanged(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		private void dateFirstDate_ValueChanged(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		private void dateLastDate_ValueChanged(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		private void timeFirstDate_ValueChanged(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		private void timeLastDate_ValueChanged(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		private void textSubject_TextChanged(object sender, Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
		{
			anythingChanged = true;
		}

		private void radioButtonAllExternalSenders_CheckedChanged(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		private void radioButtonExternalSendersInContactList_CheckedChanged(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		private void textMessage_Browser_Modified(object sender, EventArgs e)
		{
			anythingChanged = true;
		}
		
		private void textExternalMessage_Browser_Modified(object sender, EventArgs e)
		{
			anythingChanged = true;
		}

		/// <summary>
		/// Requires a created browser, since it reads the main frame. Modify events are suspended
		/// around the load and the CSS append, so Modified is not raised.
		/// </summary>
		private void setHtml(controlMessageEditor editor, string html)
		{
			editor.WebBrowser.SuspendModifyEvents(editor.WebBrowser.Browser.GetMainFrame().EnsureNotNull());
			editor.LoadDocument(html ?? "", true);
			UI.Mail.MailCss.AppendCss(editor.WebBrowser, MailCssType.Email2013);
			editor.WebBrowser.ResumeModifyEvents(editor.WebBrowser.Browser.GetMainFrame().EnsureNotNull());
		}

		/// <summary>
		/// With unsaved edits, answering No cancels the drop-down opening, so the current account
		/// and its edits stay in place.
		/// </summary>
		private void stripButtonAccounts_DropDownOpening(object sender, CancelEventArgs e)
		{
			if (anythingChanged)
			{
				if (RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI_base.DoYouWantToDiscardChanges, RenriVel.Resources.UI_base.DiscardChanges, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					e.Cancel = true;
				}
			}
		}
	}
}
