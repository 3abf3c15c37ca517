/*
 * Lets the user edit two AI personalization texts (an "about me" summary and a writing style) for
 * each mail account, and fill either one by asking an AI chat service. LoadSettings copies every
 * mail account's stored values into an in-memory dictionary keyed by its configuration. The two
 * text boxes show only the selected account's entry, and switching accounts writes the boxes back
 * into the dictionary before the next account's values are loaded. SaveSettingsInternal stores the
 * boxes once more and then copies every dictionary entry onto its configuration.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using MailSort = RenriVel.Storage.Mail.Query.MailSort;
using RenriVel.Storage.Query;
using RenriVel.UI.AI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
    public partial class ControlSettingsAIPersonalization : ControlSettingsBase
    {
        /// <summary>
        /// Upper limit on how many sent messages are read, newest first; it also sets the starting
        /// capacity of the list of message texts.
        /// </summary>
        private const int SentEmailsToAnalyze = 150;
        /// <summary>
        /// Length cap for each message, passed to ExtractMailContent.
        /// </summary>
        private const int MaxAnalyzedEmailLength = 6000;

        /// <summary>
        /// The account whose values are in the text boxes now. When SelectedIndexChanged fires, the
        /// combo already shows the new item, so this field still names the old account that the
        /// edits belong to.
        /// </summary>
        private MailAccountConfiguration? selectedAccount;

        /// <summary>
        /// Immutable pair, so an edit replaces the whole dictionary entry instead of changing it in
        /// place.
        /// </summary>
        private sealed record PersonalizationSettings(
            string UserSummary,
            string WritingStyle)
        { }

        /// <summary>
        /// Combo item whose ToString gives the account name shown in the list.
        /// </summary>
        private sealed class PersonalizationAccountItem
        {
            public PersonalizationAccountItem(MailAccountConfiguration configuration)
            {
                Configuration = configuration;
            }

            public MailAccountConfiguration Configuration { get; }

            public override string ToString()
            {
                return Configuration.AccountName;
            }
        }

        /// <summary>
        /// Pending edits for each account. The configurations themselves stay unchanged until
        /// SaveSettingsInternal.
        /// </summary>
        private readonly Dictionary<MailAccountConfiguration, PersonalizationSettings> personalizationSettings = new();

        public ControlSettingsAIPersonalization()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Enables or disables the whole page again whenever a shared setting is stored, following
        /// the AI switch.
        /// </summary>
        protected override void OnSharedSettingsValueStored(object? sender, RenriVel.Storage.Data.KeyValueStore.ValueStoredEventArgs e)
        {
            Enabled = SharedSettings.EnableArtificialIntelligence;
        }

        public override void LoadSettings()
        {
            Enabled = SharedSettings.EnableArtificialIntelligence;
            // Detached while the list is rebuilt, because the handler would otherwise store the
            // old text boxes under the previous selectedAccount, over values that were just
            // reloaded.
            combo_Account.SelectedIndexChanged -= combo_Account_SelectedIndexChanged;
            combo_Account.Items.Clear();
            personalizationSettings.Clear();

            foreach (var account in Program.AccountManager.Accounts.OfType<MailAccount>())
            {
                var configuration = account.MailConfiguration;
                personalizationSettings[configuration] = new PersonalizationSettings(configuration.AIUserSummary, configuration.AIWritingStyle);
                combo_Account.Items.Add(new PersonalizationAccountItem(configuration));
            }

            // Selects the first account, or -1 when there are no mail accounts; then
            // selectedAccount is null and LoadSelectedAccount disables the editors.
            combo_Account.SelectedIndex = combo_Account.Items.Count > 0 ? 0 : -1;
            selectedAccount = GetSelectedAccount();

            LoadSelectedAccount();
            combo_Account.SelectedIndexChanged += combo_Account_SelectedIndexChanged;
        }

        public override void SaveSettingsInternal()
        {
            // Edits to the shown account reach the dictionary only through this call or an account
            // switch, so it must run before the copy loop.
            StoreSelectedAccount();

            // Writes to every account, including ones never shown, which get back the values they
            // were loaded with.
            foreach (var setting in personalizationSettings)
            {
                setting.Key.AIUserSummary = setting.Value.UserSummary;
                setting.Key.AIWritingStyle = setting.Value.WritingStyle;
            }
        }

        protected override Dictionary<string, System.Windows.Forms.Control[]> GetAllowedControls()
        {
            return new Dictionary<string, System.Windows.Forms.Control[]>
            {
                { nameof(SharedTempSettings.AIUserSummary), [label_AboutMe, text_AboutMe, button_GenerateSummary] },
                { nameof(SharedTempSettings.AIWritingStyle), [label_WritingStyle, text_WritingStyle, button_AnalyzeSentEmails] }
            };
        }

        /// <summary>
        /// The order is needed: store the boxes under the old account, then switch, then load, or
        /// the edits would land under the wrong account.
        /// </summary>
        private void combo_Account_SelectedIndexChanged(object? sender, EventArgs e)
        {
            StoreSelectedAccount();
            selectedAccount = GetSelectedAccount();
            LoadSelectedAccount();
        }

        private void button_GenerateSummary_Click(object? sender, EventArgs e)
        {
            // With no account selected this does nothing; LoadSelectedAccount also disables the
            // button then.
            if (selectedAccount is not { } account)
            {
                return;
            }

            if (!AISettingsUtils.TryGetChatService(Program.AIServiceManager, this, out var chatService))
            {
                return;
            }

            try
            {
                // Blocks until the generation task finishes and returns its text. The task
                // receives the operation's cancellation token and uses the account's address name
                // and address.
                var summary = Program.LongOperationService.AwaitTaskAsLongOperation(
                    RenriVel.Resources.UI.Forms.Generating,
                    cancellationToken => chatService.GenerateUserSummaryAsync(account.EmailAddress.Name, account.EmailAddress, cancellationToken));

                // An empty or whitespace result leaves the current text unchanged.
                if (!string.IsNullOrWhiteSpace(summary))
                {
                    text_AboutMe.Text = summary.Trim();
                }
            }
            catch (AIException ex)
            {
                Program.LicensingManager.Source.ShowAIError(this, ex);
            }
            catch (Exception ex) when (ex.InnerException is AIException inner)
            {
                Program.LicensingManager.Source.ShowAIError(this, inner);
            }
            catch (Exception ex)
            {
                RenriVel.Common.UI.MessageBox.Show(this, ex.Message, icon: MessageBoxIcon.Error);
            }
        }

        private void button_AnalyzeSentEmails_Click(object? sender, EventArgs e)
        {
            // Looks up the live account by the configuration's id, with an empty id when nothing
            // is selected. Any result that is not a MailAccount ends the handler.
            if (Program.AccountManager.GetAccountById(selectedAccount?.ConfigurationUID ?? string.Empty) is not MailAccount account)
            {
                return;
            }

            if (!AISettingsUtils.TryGetChatService(Program.AIServiceManager, this, out var chatService))
            {
                return;
            }

            try
            {
                var analyzes = Program.LongOperationService.AwaitTaskAsLongOperation(
                    RenriVel.Resources.UI.Forms.Generating,
                    async cancellationToken =>
                    {
                        // All message texts are gathered first and then sent in a single analysis
                        // call. The text box is set only after the long operation returns.
                        string[] emails = await GetSentEmailsAsync(account, cancellationToken).ConfigureAwait(false);
                        return await chatService.AnalyzeWritingStyleAsync(emails, cancellationToken).ConfigureAwait(false);
                    });

                if (!string.IsNullOrWhiteSpace(analyzes))
                {
                    text_WritingStyle.Text = analyzes.Trim();
                }
            }
            catch (AIException ex)
            {
                Program.LicensingManager.Source.ShowAIError(this, ex);
            }
            catch (Exception ex) when (ex.InnerException is AIException inner)
            {
                Program.LicensingManager.Source.ShowAIError(this, inner);
            }
            catch (Exception ex)
            {
                RenriVel.Common.UI.MessageBox.Show(this, ex.Message, icon: MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns null when no combo item is selected.
        /// </summary>
        private MailAccountConfiguration? GetSelectedAccount()
        {
            return combo_Account.SelectedItem is PersonalizationAccountItem account
                ? account.Configuration
                : null;
        }

        private void StoreSelectedAccount()
        {
            // When nothing is selected, for example when the list is empty, there is no entry to
            // update.
            if (selectedAccount is null)
            {
                return;
            }

            personalizationSettings[selectedAccount] = new PersonalizationSettings(text_AboutMe.Text, text_WritingStyle.Text);
        }

        private void LoadSelectedAccount()
        {
            // When there is no account or no entry, the boxes are cleared instead.
            if (selectedAccount is not null && personalizationSettings.TryGetValue(selectedAccount, out var settings))
            {
                text_AboutMe.Text = settings.UserSummary;
                text_WritingStyle.Text = settings.WritingStyle;
            }
            else
            {
                text_AboutMe.Text = string.Empty;
                text_WritingStyle.Text = string.Empty;
            }

            // Editing and both AI buttons need an account, so they follow whether one is selected.
            bool enabled = selectedAccount is not null;
            text_AboutMe.Enabled = enabled;
            text_WritingStyle.Enabled = enabled;
            button_GenerateSummary.Enabled = enabled;
            button_AnalyzeSentEmails.Enabled = enabled;
        }

        private static async Task<string[]> GetSentEmailsAsync(MailAccount account, CancellationToken cancellationToken)
        {
            // With create set to false, a missing Sent folder gives an empty array instead of a
            // new folder, and the chat service then gets no messages.
            var sentFolder = account.GetSpecialFolder(SpecialFolderType.Sent, create: false);
            if (sentFolder is null)
            {
                return [];
            }

            var emails = new List<string>(SentEmailsToAnalyze);
            // Sorted by received date, newest first, and limited to SentEmailsToAnalyze items.
            foreach (var mail in sentFolder.MailItems.OrderByAndLimit(new OrderModifier([MailSort.ReceivedDate.WithDirection(SortField.SortOrder.Descending)]), SentEmailsToAnalyze))
            {
                // Checked for each message, so a cancel takes effect between extractions.
                cancellationToken.ThrowIfCancellationRequested();

                string content = await AICommonOperations.ExtractMailContent(mail, MaxAnalyzedEmailLength, cancellationToken).ConfigureAwait(false);
                // Messages with no usable text are skipped, so the array can be shorter than the
                // limit.
                if (!string.IsNullOrWhiteSpace(content))
                {
                    emails.Add(content);
                }
            }

            return emails.ToArray();
        }
    }
}
