/*
 * Lets the user view and edit the mail-forwarding settings of a selected account: the target
 * addresses and two optional flags. Loading in RefreshData and saving in SetMailForwarder both
 * call the account asynchronously and post their results back to the UI synchronization context
 * captured when the call starts. The cancellationTokenSource field marks one operation in flight.
 * It is created before each call and cleared in the posted callback, and FormClosing cancels it so
 * late results leave the form alone. Load and account changes trigger a refresh and then resize
 * the form to the table layout's height.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Common.UI;
using RenriVel.Mail;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.UI.Forms;

namespace RenriVel.UI
{
    /// <summary>
    /// Dialog for setting up the mail forwarding.
    /// </summary>
    public class FormMailForwarder : BorderlessBaseForm
    {
        #region Private Members

        /// <summary>
        /// Non-null only while a load or save is pending, so it also acts as a busy flag: a second
        /// OK click or a refresh does nothing until the posted callback sets it back to null.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private IContainer components;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel;
        private UI.Controls.ToolStripButtons.ControlToolStripButtonMailForwarderAccounts stripButtonAccounts;
        private Common.UI.Controls.LabelEx labelAccount;
        private Common.UI.Controls.ControlButton stripButtonCancel;
        private Common.UI.Controls.ControlButton stripButtonOk;
        private Common.UI.Controls.ControlWaiting controlWaiting;
        private Common.UI.Controls.ControlButtons.ControlCheckBox checkDoNotForwardSpam;
        private Common.UI.Controls.ControlButtons.ControlCheckBox checkRetainLocalCopy;
        private UI.Controls.TextBox.ControlContactTextBox controlEmailAddress;
        private Common.UI.Controls.LabelEx lblForwardAllEmail;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelButtons;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of <see cref="FormMailForwarder"/>.
        /// </summary>
        public FormMailForwarder(): this(null)
        {

        }

        /// <summary>
        /// Initializes new instance of <see cref="FormMailForwarder"/>.
        /// </summary>
        /// <param name="account">Account to use for selecting the forwarding.</param>
        public FormMailForwarder(IMailForwarderAccount account)
        {
            SuspendLayout();

            InitializeComponent();

            ResumeLayout(false);

            // Runs after InitializeComponent because stripButtonAccounts is only created there;
            // the parameterless constructor passes null here.
            stripButtonAccounts.SelectAccount(account);
        }

        #endregion

        #region Private Methods

        #region Events

        /// <summary>
        /// Gathers the edited values into new settings and starts the save, but only when no other
        /// load or save is pending.
        /// </summary>
        private void stripButton_Ok_Click(object sender, EventArgs e)
        {
            if (cancellationTokenSource == null)
            {
                cancellationTokenSource = new CancellationTokenSource();

                // Captured on the UI thread so the completion callback, which may arrive on
                // another thread, can post its control updates back.
                var uiContext = SynchronizationContext.Current;

                controlWaiting.Visible = true;
                stripButtonOk.Enabled = false;

                MailAddressCollection.TryParseFromDisplay(controlEmailAddress.Text, out var mailAddress);

                // Only contacts resolved by the text box are sent, and any whose address equals
                // MailAddress.Invalid's is dropped; three entries with one invalid yield a list of
                // two.
                var settings = new MailForwarderSettings()
                {
                    Addresses =  controlEmailAddress.GetContactsWithAddresses().Select(c=>c.Address).Where(a=>a.Address != MailAddress.Invalid.Address).ToList(),
                };

                // A hidden box means the account reported null for that option when loading, so
                // the setting is left unassigned rather than sent as false.
                if (checkDoNotForwardSpam.Visible)
                {
                    settings.DoNotForwardSpam = checkDoNotForwardSpam.Checked;
                }

                if (checkRetainLocalCopy.Visible)
                {
                    settings.RetainLocalCopy = checkRetainLocalCopy.Checked;
                }

                SetMailForwarder(uiContext, settings);
            }
        }

        private void SetMailForwarder(SynchronizationContext uiContext, MailForwarderSettings settings)
        {
            stripButtonAccounts.SelectedAccount.SetMailForwarderSettingsAsync(settings, (eventArgs) =>
            {
                uiContext.Post(new SendOrPostCallback((a) =>
                {
                    // Once the form is closing, FormClosing has cancelled the token, so the
                    // controls are not touched; the field is still cleared below.
                    if (!cancellationTokenSource.IsCancellationRequested)
                    {
                        controlWaiting.Visible = false;
                        stripButtonOk.Enabled = true;

                        if (eventArgs.CompletionStatus == CompletionStatus.RanToCompletion)
                        {
                            MessageBox.Show(this,
                                    Resources.UI.Forms.MailForwarderHasBeenSuccessfullySetUp,
                                    Resources.UI.Forms.MailForwarder,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);

                            // Setting DialogResult on a modal form closes it, so the dialog ends
                            // only after a successful save.
                            DialogResult = DialogResult.OK;
                        }
                        else if (eventArgs.CompletionStatus == CompletionStatus.Faulted)
                        {
                            // it is likely that the account suspended the connection.
                            stripButtonAccounts.SelectedAccount.GoOnline();

                            // Shows the exception text, or a generic message when the failure
                            // carries no exception.
                            MessageBox.Show(this, eventArgs.Exception?.Message ?? Resources.UI.Forms.UnknownError,
                                   Resources.UI.Forms.ErrorTitle,
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Error);
                        }
                    }

                    // Cleared on every outcome, including cancellation, so a later OK click can
                    // start a new save.
                    cancellationTokenSource = null;

                }), null);
            }, cancellationTokenSource.Token);
        }

        /// <summary>
        /// Fills the controls from the account's current settings, and keeps OK disabled for a null
        /// or offline account and while loading.
        /// </summary>
        private void RefreshData(IMailForwarderAccount account)
        {
            if (account == null)
            {
                stripButtonOk.Enabled = false;
                return;
            }

            if (!account.IsOnline)
            {
                MessageBox.Show(this,
                    Resources.UI.Forms.MailForwarderAccountOffline,
                    Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.None);

                stripButtonOk.Enabled = false;
                return;
            }

            // Disabled before the pending check, so if another operation is in flight OK stays off
            // until that operation's callback re-enables it.
            stripButtonOk.Enabled = false;

            if (cancellationTokenSource == null)
            {
                cancellationTokenSource = new CancellationTokenSource();

                var uiContext = SynchronizationContext.Current;

                controlWaiting.Visible = true;
                stripButtonOk.Enabled = false;

                account.GetMailForwarderSettingsAsync((eventArgs, settings) =>
                {
                    uiContext.Post(new SendOrPostCallback((a) =>
                    {
                        if (!cancellationTokenSource.IsCancellationRequested)
                        {
                            if (eventArgs.CompletionStatus == CompletionStatus.RanToCompletion)
                            {
                                SuspendLayout();

                                // Emptied first so the box holds only addresses returned for this
                                // account and none from a previously selected one.
                                controlEmailAddress.Text = string.Empty;
                                controlEmailAddress.AddMailAddresses(settings.Addresses, false, false);

                                // Each nullable flag drives its box: true shows it checked, false
                                // shows it unchecked, and null hides it unchecked.
                                checkDoNotForwardSpam.Checked = settings.DoNotForwardSpam == true;
                                checkDoNotForwardSpam.Visible = settings.DoNotForwardSpam != null;


                                checkRetainLocalCopy.Checked = settings.RetainLocalCopy == true;
                                checkRetainLocalCopy.Visible = settings.RetainLocalCopy != null;


                                ResumeLayout();
                            }
                            else if (eventArgs.CompletionStatus == CompletionStatus.Faulted)
                            {
                                MessageBox.Show(this, eventArgs.Exception?.Message ?? Resources.UI.Forms.UnknownError,
                                    Resources.UI.Forms.ErrorTitle,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                            }
                        }

                        // Unlike the save path, these steps run even after cancellation or a
                        // faulted load, so OK is re-enabled in every case.
                        cancellationTokenSource = null;

                        controlWaiting.Visible = false;
                        stripButtonOk.Enabled = true;

                    }), null);
                }, cancellationTokenSource.Token);
            }
           
        }

        #endregion

        /// <summary>
        /// Cancelling makes pending callbacks skip their UI updates; the token was also handed to
        /// the account call itself.
        /// </summary>
        private void FormMailForwarder_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }
        }

        private void FormMailForwarder_Load(object sender, EventArgs e)
        {
            RefreshData(stripButtonAccounts.SelectedAccount);
            // Resizes right after starting the refresh; the load callback changes check-box
            // visibility later without calling UpdateSize again.
            UpdateSize();
        }

        private void stripButtonAccounts_AccountChanged(object sender, EventArgs e)
        {
            RefreshData(stripButtonAccounts.SelectedAccount);
            UpdateSize();
        }

        protected void UpdateSize()
        {
            // Keeps the width and sets the height to the table plus vertical padding, e.g. a
            // 180-pixel table with 12 pixels top and bottom gives 204.
            ClientSize = new Size(ClientSize.Width, tableLayoutPanel.Height + Padding.Vertical);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="FormMailForwarder"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components and is only disposed on an explicit
            // Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds a five-row table: account picker, address box, the two option boxes (retain-copy
        /// starts hidden) and the button row. OK is the AcceptButton; Cancel closes with
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMailForwarder));
            tableLayoutPanel = new Common.UI.Controls.TableLayoutPanelEx();
            labelAccount = new Common.UI.Controls.LabelEx();
            stripButtonAccounts = new UI.Controls.ToolStripButtons.ControlToolStripButtonMailForwarderAccounts();
            lblForwardAllEmail = new Common.UI.Controls.LabelEx();
            controlEmailAddress = new UI.Controls.TextBox.ControlContactTextBox();
            checkDoNotForwardSpam = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            checkRetainLocalCopy = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            stripButtonCancel = new Common.UI.Controls.ControlButton();
            stripButtonOk = new Common.UI.Controls.ControlButton();
            controlWaiting = new Common.UI.Controls.ControlWaiting();
            flowLayoutPanelButtons = new Common.UI.Controls.FlowLayoutPanelEx();
            tableLayoutPanel.SuspendLayout();
            flowLayoutPanelButtons.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(labelAccount, 0, 0);
            tableLayoutPanel.Controls.Add(stripButtonAccounts, 1, 0);
            tableLayoutPanel.Controls.Add(lblForwardAllEmail, 0, 1);
            tableLayoutPanel.Controls.Add(controlEmailAddress, 1, 1);
            tableLayoutPanel.Controls.Add(checkDoNotForwardSpam, 1, 2);
            tableLayoutPanel.Controls.Add(checkRetainLocalCopy, 1, 3);
            tableLayoutPanel.Controls.Add(flowLayoutPanelButtons, 0, 4);
            tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // labelAccount
            // 
            resources.ApplyResources(labelAccount, "labelAccount");
            labelAccount.Name = "labelAccount";
            // 
            // stripButtonAccounts
            // 
            stripButtonAccounts.AllowImageInvert = false;
            tableLayoutPanel.SetColumnSpan(stripButtonAccounts, 2);
            stripButtonAccounts.DropDownSplit = false;
            stripButtonAccounts.CanUseNativeControl = false;
            resources.ApplyResources(stripButtonAccounts, "stripButtonAccounts");
            stripButtonAccounts.Name = "stripButtonAccounts";
            stripButtonAccounts.NoAccountImage = null;
            stripButtonAccounts.TextAlignment = HorizontalAlignment.Left;
            stripButtonAccounts.AccountChanged += stripButtonAccounts_AccountChanged;
            // 
            // lblForwardAllEmail
            // 
            resources.ApplyResources(lblForwardAllEmail, "lblForwardAllEmail");
            lblForwardAllEmail.Name = "lblForwardAllEmail";
            // 
            // controlEmailAddress
            // 
            tableLayoutPanel.SetColumnSpan(controlEmailAddress, 2);
            resources.ApplyResources(controlEmailAddress, "controlEmailAddress");
            controlEmailAddress.AllowSuggestionWidthExceed = true;
            controlEmailAddress.Name = "controlEmailAddress";
            // 
            // checkDoNotForwardSpam
            // 
            tableLayoutPanel.SetColumnSpan(checkDoNotForwardSpam, 2);
            resources.ApplyResources(checkDoNotForwardSpam, "checkDoNotForwardSpam");
            checkDoNotForwardSpam.Name = "checkDoNotForwardSpam";
            // 
            // checkRetainLocalCopy
            // 
            tableLayoutPanel.SetColumnSpan(checkRetainLocalCopy, 2);
            resources.ApplyResources(checkRetainLocalCopy, "checkRetainLocalCopy");
            checkRetainLocalCopy.Name = "checkRetainLocalCopy";
            checkRetainLocalCopy.Visible = false;
            // 
            // stripButtonCancel
            // 
            stripButtonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(stripButtonCancel, "stripButtonCancel");
            stripButtonCancel.Name = "stripButtonCancel";
            // 
            // stripButtonOk
            // 
            resources.ApplyResources(stripButtonOk, "stripButtonOk");
            stripButtonOk.Name = "stripButtonOk";
            stripButtonOk.Click += stripButton_Ok_Click;
            // 
            // controlWaiting
            // 
            resources.ApplyResources(controlWaiting, "controlWaiting");
            controlWaiting.BackColor = Color.Transparent;
            controlWaiting.Name = "controlWaiting";
            controlWaiting.ShowInAutomationContentView = false;
            controlWaiting.TabStop = false;
            // 
            // flowLayoutPanelButtons
            // 
            resources.ApplyResources(flowLayoutPanelButtons, "flowLayoutPanelButtons");
            tableLayoutPanel.SetColumnSpan(flowLayoutPanelButtons, 3);
            flowLayoutPanelButtons.Controls.Add(stripButtonCancel);
            flowLayoutPanelButtons.Controls.Add(stripButtonOk);
            flowLayoutPanelButtons.Controls.Add(controlWaiting);
            flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            // 
            // FormMailForwarder
            // 
            AcceptButton = stripButtonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = stripButtonCancel;
            Controls.Add(tableLayoutPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormMailForwarder";
            ShowIcon = false;
            FormClosing += FormMailForwarder_FormClosing;
            Load += FormMailForwarder_Load;
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            flowLayoutPanelButtons.ResumeLayout(false);
            flowLayoutPanelButtons.PerformLayout();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
