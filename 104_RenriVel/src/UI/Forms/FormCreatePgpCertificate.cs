/*
 * Shows a dialog that collects an email, a name, a password and, optionally, key algorithm
 * settings, then creates a PGP key pair certificate and adds it to the security manager. The
 * constructor fills the email list from mail accounts and runs the key-algorithm handler so that
 * the size, encryption and hash lists match the default algorithm. Changing the algorithm rebuilds
 * those three lists, and the generate handler reads their selected indexes back into RSA or EC
 * generation parameters. List order and enum order must therefore agree. After creation the user
 * may be offered an upload, and the dialog closes whether creation succeeds or fails.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.ErrorReporter;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Security.CertificateStorage;
using RenriVel.UI.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommonOperations = RenriVel.Abstractions.UI.Security.CommonOperations;

namespace RenriVel.UI.Forms
{
    public class FormCreatePgpCertificate : BorderlessBaseForm
    {
        /// <summary>
        /// Used only after a successful generation, to upload the new certificate when the user
        /// accepts.
        /// </summary>
        private readonly ICertificateStorageService certificateStorageService;
        private System.ComponentModel.IContainer components;
        private LabelEx labelName;
        private LabelEx labelEmail;
        private LabelEx labelKeySize;
        private ComboBoxWithDataGrid comboKeySize;
        private ControlTextBox textUsername;
        private LabelEx labelPassword;
        private ControlTextBox textPassword;
        private TableLayoutPanelEx tableLayoutPanel;
        private ControlTextBox textConfirmPassword;
        private LabelEx labelConfirmPassword;
        private ComboBoxWithDataGrid comboEmail;
        private OkSaveCancelFlowLayoutPanel flowLayoutPanel;
        private ControlButton stripButton_Generate;
        private ControlButton stripButton_Cancel;
        private LabelEx labelEncryptionAlgorithm;
        private LabelEx labelKeyAlgorithm;
        private ComboBoxWithDataGrid comboBoxHashAlgorithm;
        private ComboBoxWithDataGrid comboEncryptionAlgorithm;
        private ComboBoxWithDataGrid comboKeyAlgorithm;
        private LabelEx labelhashAlgorithm;
        private LinkLabelEx linkShowAdvancedLearnMore;
        /// <summary>
        /// Maps each known address to the name to prefill. Keys ignore case under the current
        /// culture, so "A@x" and "a@x" share one entry.
        /// </summary>
        private readonly Dictionary<string, string> emailsToNames
            = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);


        /// <summary>
        /// Builds the controls only; the public constructor chains to it before filling data.
        /// </summary>
        private FormCreatePgpCertificate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Outside design mode, collects every non-empty address of every mail account. A repeated
        /// address keeps the name from the last account seen.
        /// </summary>
        public FormCreatePgpCertificate(ICertificateStorageService certificateStorageService) : this()
        {
            if (!UIUtils.DesignMode)
            {
                foreach (var account in Program.AccountManager.Accounts.OfType<MailAccount>())
                {
                    foreach (var ma in from ma in account.MailAddresses
                                       where !ma.Address.IsNullOrEmpty()
                                       select ma)
                    {
                        // Falls back to the account's display name when the address has no usable
                        // name of its own.
                        emailsToNames[ma.Address] = !ma.Name.IsNullOrEmptyOrWhitespace() ? ma.Name : account.UserDisplayName;
                    }
                }

                comboEmail.Items.AddRange((from email in emailsToNames.Keys
                                           select email).ToArray());
            }

            // InitializeComponent sets the algorithm's SelectedIndex before it attaches the
            // handler, so no event fired and the size list still holds its resource items until
            // the handler is run by hand below.
            this.certificateStorageService = certificateStorageService;

            // this is needed so that the labels and comboboxes are set correctly and the form is shown cleanly
            comboKeyAlgorithm_SelectedIndexChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Prefills the name only when the typed email is a known address. It replaces the name
        /// only if the field is empty or still holds one of the prefilled names. For example,
        /// picking a@x fills "Ann"; picking b@x then replaces it with "Bob", but a name the user
        /// typed stays.
        /// </summary>
        private void ComboBox_Email_TextChanged(object sender, EventArgs e)
        {
            if (emailsToNames.ContainsKey(comboEmail.Text))
            {
                if (string.IsNullOrEmpty(textUsername.Text)
                    || emailsToNames.ContainsValue(textUsername.Text))
                {
                    textUsername.Text = emailsToNames[comboEmail.Text];
                }
            }
        }

        /// <summary>
        /// Sets the client height to the table's height plus vertical padding and keeps the width.
        /// Showing or hiding the advanced rows therefore grows or shrinks the dialog.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            ClientSize = new System.Drawing.Size(ClientSize.Width, tableLayoutPanel.Size.Height + Padding.Vertical);
        }

        /// <summary>
        /// Checks the name, then the passwords, then the email, stopping at the first failure. The
        /// name is trimmed, but passwords are compared exactly as typed.
        /// </summary>
        private void button_generatePgpKey_Click(object sender, EventArgs e)
        {
            if (textUsername.Text.Trim() == string.Empty)
            {
                Common.UI.MessageBox.Show(this, Resources.UI.Forms.NameCannotBeEmpty, Controls_base.Error,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else if (textPassword.Text == string.Empty ||
                textConfirmPassword.Text == string.Empty ||
                textPassword.Text != textConfirmPassword.Text)
            {
                Common.UI.MessageBox.Show(this, Resources.UI.Forms.PasswordEmptyOrDoNotMatch, Controls_base.Error,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Trims first, then removes tabs and line breaks that remain inside, so " a@b\n" and
            // "a@\tb" become "a@b" and "a@b".
            string email = comboEmail.Text.Trim().Replace("\t", string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty);

            if (email == string.Empty)
            {
                Common.UI.MessageBox.Show(this, Resources.UI.Forms.EmailAddressCannotBeEmpty, Controls_base.Error,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                IPGPKeyPairGenerationParameters generationParameters;
                // Index 1 is the EC entry and any other index means RSA. Encryption and hash
                // indexes are cast straight to the enum, which relies on values 0..n-1 in list
                // order. Key size is looked up by position instead, because its enum values are
                // the bit sizes shown in the list.
                if (comboKeyAlgorithm.SelectedIndex == 1)
                {
                    generationParameters = new PGPKeyPairECGenerationParameters((PGPKeyPairECEncryptionAlgorithm)comboEncryptionAlgorithm.SelectedIndex,
                                                                                (PGPKeyPairECHashAlgorithm)comboBoxHashAlgorithm.SelectedIndex);
                }
                else
                {
                    generationParameters = new PGPKeyPairRSAGenerationParameters(
                                            Enum.GetValues<PGPKeyPairRSAStrength>()[comboKeySize.SelectedIndex],
                                            (PGPKeyPairRSAEncryptionAlgorithm)comboEncryptionAlgorithm.SelectedIndex,
                                            (PGPKeyPairRSAHashAlgorithm)comboBoxHashAlgorithm.SelectedIndex);
                }

                // Blocks on the asynchronous creation, so the dialog stays on this handler until
                // the certificate exists.
                Certificate cert = CommonOperations.CreatePGPCertificateAsync(email, textUsername.Text, textPassword.Text, generationParameters).GetAwaiter().GetResult();
                Program.SecurityManager.AddCertificate(cert);

                // Show message: Keypair was created, would you like to upload it?
                string message = Resources.UI.Forms.PgpKeypairWasCreatedSuccessfullyUploadKeybook;
                if (!Program.KeybookCertificateStorageService.IsEnabled)
                    message = Resources.UI.Forms.PgpKeypairWasCreatedSuccessfully;

                // Check if we need to add notification text
                if (CommonOperations.CertificateHasValidDuplicity(Program.SecurityManager, cert, out _))
                {
                    message += $"\n\n{Resources.UI.Security.ApplicationRepositoryAlreadyContains}";
                }

                // With the store enabled, the message is a yes/no question, and only Yes uploads,
                // using the same password.
                if (Program.KeybookCertificateStorageService.IsEnabled)
                {
                    if (Common.UI.MessageBox.Show(this, message, Resources.UI.Forms.PgpKeypairGenerated, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        certificateStorageService.UploadCertificateToCertificateStore(cert, textPassword.Text, false);
                    }
                }
                else
                {
                    Common.UI.MessageBox.Show(this, message, Resources.UI.Forms.PgpKeypairGenerated, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                Close();
            }
            catch (Exception ex)
            {
                // Attaches the selected indexes, email and name to the exception before it is
                // reported through the reporter form.
                ex.Data["KeypairAlgorithm_Index"] = comboKeyAlgorithm.SelectedIndex;
                ex.Data["KeypairBitSize_Index"] = comboKeySize.SelectedIndex;
                ex.Data["Email"] = comboEmail.Text;
                ex.Data["Username"] = textUsername.Text;

                Program.ErrorReporterFactory.Create().ReportException(ex, ReporterMode.ShowForm);

                Common.UI.MessageBox.Show(this, Resources.UI.Forms.PgpKeypairCreationFailed, Resources.UI.Forms.PgpKeypairCreationFailedCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closes even on failure, so the user must reopen the dialog to try again.
                Close();
            }
        }

        /// <summary>
        /// Clears all three lists and refills them for the chosen algorithm. Each list is filled in
        /// Enum.GetValues order, matching the indexes read by the generate handler.
        /// </summary>
        private void comboKeyAlgorithm_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboKeySize.Items.Clear();
            comboEncryptionAlgorithm.Items.Clear();
            comboBoxHashAlgorithm.Items.Clear();
            if (comboKeyAlgorithm.SelectedIndex == 1)
            {
                // EC offers one fixed size, so the list is locked to "256".
                comboKeySize.Items.Add("256");
                comboKeySize.SelectedIndex = 0;
                comboKeySize.Enabled = false;

                foreach (PGPKeyPairECEncryptionAlgorithm encryptionAlgorithm in Enum.GetValues<PGPKeyPairECEncryptionAlgorithm>())
                {
                    comboEncryptionAlgorithm.Items.Add(encryptionAlgorithm.ToDisplayString() + Recommendation(encryptionAlgorithm.IsRecommended()));
                }
                // Preselects the first value marked recommended, treating null as false. If none
                // is recommended, FindIndex gives -1 and the list has no selection.
                comboEncryptionAlgorithm.SelectedIndex = Array.FindIndex(Enum.GetValues<PGPKeyPairECEncryptionAlgorithm>(), v => v.IsRecommended() ?? false);

                foreach (PGPKeyPairECHashAlgorithm hashAlgorithm in Enum.GetValues<PGPKeyPairECHashAlgorithm>())
                {
                    comboBoxHashAlgorithm.Items.Add(hashAlgorithm.ToDisplayString() + Recommendation(hashAlgorithm.IsRecommended()));
                }
                comboBoxHashAlgorithm.SelectedIndex = Array.FindIndex(Enum.GetValues<PGPKeyPairECHashAlgorithm>(), v => v.IsRecommended() ?? false);
            }
            else
            {
                foreach (PGPKeyPairRSAStrength keySize in Enum.GetValues<PGPKeyPairRSAStrength>())
                    comboKeySize.Items.Add(((Int32)keySize).ToString() + Recommendation(keySize.IsRecommended()));
                comboKeySize.SelectedIndex = Array.FindIndex(Enum.GetValues<PGPKeyPairRSAStrength>(), v => v.IsRecommended() ?? false);
                comboKeySize.Enabled = true;

                foreach (PGPKeyPairRSAEncryptionAlgorithm encryptionAlgorithm in Enum.GetValues<PGPKeyPairRSAEncryptionAlgorithm>())
                {
                    comboEncryptionAlgorithm.Items.Add(encryptionAlgorithm.ToDisplayString() + Recommendation(encryptionAlgorithm.IsRecommended()));
                }
                comboEncryptionAlgorithm.SelectedIndex = Array.FindIndex(Enum.GetValues<PGPKeyPairRSAEncryptionAlgorithm>(), v => v.IsRecommended() ?? false);

                foreach (PGPKeyPairRSAHashAlgorithm hashAlgorithm in Enum.GetValues<PGPKeyPairRSAHashAlgorithm>())
                {
                    comboBoxHashAlgorithm.Items.Add(hashAlgorithm.ToDisplayString() + Recommendation(hashAlgorithm.IsRecommended()));
                }
                comboBoxHashAlgorithm.SelectedIndex = Array.FindIndex(Enum.GetValues<PGPKeyPairRSAHashAlgorithm>(), v => v.IsRecommended() ?? false);
            }
        }

        private void linkShowAdvancedLearnMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The key-algorithm label's visibility serves as the state. The first click reveals
            // the options and turns the link into "learn more"; later clicks open the key size
            // info page. No path hides the options again.
            if (!labelKeyAlgorithm.Visible)
            {
                SetAdvancedOptionsVisible(true);
                linkShowAdvancedLearnMore.Text = Resources.UI.Forms.LearnMore;
            }
            else
            {
                OpenPgpUrl(BrandingUtils.PGPEncryptionKeySizeInfoUrl);
            }
        }

        /// <summary>
        /// Suspends layout on the form and the table, so the eight visibility changes cause a
        /// single layout pass. That pass runs OnLayout and resizes the dialog.
        /// </summary>
        private void SetAdvancedOptionsVisible(bool visible)
        {
            SuspendLayout();
            tableLayoutPanel.SuspendLayout();

            labelKeyAlgorithm.Visible = comboKeyAlgorithm.Visible =
                labelKeySize.Visible = comboKeySize.Visible =
                labelEncryptionAlgorithm.Visible = comboEncryptionAlgorithm.Visible =
                labelhashAlgorithm.Visible = comboBoxHashAlgorithm.Visible = visible;

            tableLayoutPanel.ResumeLayout();
            ResumeLayout();
        }

        private static void OpenPgpUrl(string url)
        {
            // Adds the standard query to the URL before opening it.
            UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(url));
        }

        /// <summary>
        /// Returns an empty string for null, and otherwise a space plus the recommended or
        /// not-recommended text in parentheses.
        /// </summary>
        private static string Recommendation(bool? recommendation)
        {
            return recommendation != null ? (recommendation ?? false ? " (" + Resources.Security_base.Recommended + ")" : " (" + Resources.Security_base.NotRecommended + ")") : string.Empty;
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places labels in column 0 and inputs in column 1, with the advanced rows 7 to 10 hidden
        /// at first. Generate is the accept button. Cancel carries DialogResult.Cancel, so it
        /// closes the dialog without its own handler.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreatePgpCertificate));
            stripButton_Generate = new ControlButton();
            stripButton_Cancel = new ControlButton();
            tableLayoutPanel = new TableLayoutPanelEx();
            comboBoxHashAlgorithm = new ComboBoxWithDataGrid();
            comboEncryptionAlgorithm = new ComboBoxWithDataGrid();
            comboKeyAlgorithm = new ComboBoxWithDataGrid();
            labelhashAlgorithm = new LabelEx();
            labelEncryptionAlgorithm = new LabelEx();
            labelKeyAlgorithm = new LabelEx();
            labelEmail = new LabelEx();
            comboEmail = new ComboBoxWithDataGrid();
            labelName = new LabelEx();
            textUsername = new ControlTextBox();
            labelKeySize = new LabelEx();
            comboKeySize = new ComboBoxWithDataGrid();
            labelPassword = new LabelEx();
            textPassword = new ControlTextBox();
            labelConfirmPassword = new LabelEx();
            textConfirmPassword = new ControlTextBox();
            linkShowAdvancedLearnMore = new LinkLabelEx();
            flowLayoutPanel = new OkSaveCancelFlowLayoutPanel();
            tableLayoutPanel.SuspendLayout();
            flowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            //
            // stripButton_Generate
            //
            resources.ApplyResources(stripButton_Generate, "stripButton_Generate");
            stripButton_Generate.Name = "stripButton_Generate";
            stripButton_Generate.Click += button_generatePgpKey_Click;
            //
            // stripButton_Cancel
            //
            stripButton_Cancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(stripButton_Cancel, "stripButton_Cancel");
            stripButton_Cancel.Name = "stripButton_Cancel";
            //
            // tableLayoutPanel
            //
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(labelEmail, 0, 2);
            tableLayoutPanel.Controls.Add(comboEmail, 1, 2);
            tableLayoutPanel.Controls.Add(labelName, 0, 3);
            tableLayoutPanel.Controls.Add(textUsername, 1, 3);
            tableLayoutPanel.Controls.Add(labelPassword, 0, 4);
            tableLayoutPanel.Controls.Add(textPassword, 1, 4);
            tableLayoutPanel.Controls.Add(labelConfirmPassword, 0, 5);
            tableLayoutPanel.Controls.Add(textConfirmPassword, 1, 5);
            tableLayoutPanel.Controls.Add(labelKeyAlgorithm, 0, 7);
            tableLayoutPanel.Controls.Add(comboKeyAlgorithm, 1, 7);
            tableLayoutPanel.Controls.Add(labelKeySize, 0, 8);
            tableLayoutPanel.Controls.Add(comboKeySize, 1, 8);
            tableLayoutPanel.Controls.Add(labelEncryptionAlgorithm, 0, 9);
            tableLayoutPanel.Controls.Add(comboEncryptionAlgorithm, 1, 9);
            tableLayoutPanel.Controls.Add(labelhashAlgorithm, 0, 10);
            tableLayoutPanel.Controls.Add(comboBoxHashAlgorithm, 1, 10);
            tableLayoutPanel.Controls.Add(linkShowAdvancedLearnMore, 1, 11);
            tableLayoutPanel.Controls.Add(flowLayoutPanel, 1, 12);
            tableLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tableLayoutPanel.Name = "tableLayoutPanel";
            //
            // comboBoxHashAlgorithm
            //
            resources.ApplyResources(comboBoxHashAlgorithm, "comboBoxHashAlgorithm");
            comboBoxHashAlgorithm.Name = "comboBoxHashAlgorithm";
            comboBoxHashAlgorithm.Visible = false;
            //
            // comboEncryptionAlgorithm
            //
            resources.ApplyResources(comboEncryptionAlgorithm, "comboEncryptionAlgorithm");
            comboEncryptionAlgorithm.Name = "comboEncryptionAlgorithm";
            comboEncryptionAlgorithm.Visible = false;
            //
            // comboKeyAlgorithm
            //
            resources.ApplyResources(comboKeyAlgorithm, "comboKeyAlgorithm");
            comboKeyAlgorithm.Items.Add(resources.GetString("comboKeyAlgorithm.Items"));
            comboKeyAlgorithm.Items.Add(resources.GetString("comboKeyAlgorithm.Items1"));
            comboKeyAlgorithm.Name = "comboKeyAlgorithm";
            comboKeyAlgorithm.SelectedIndex = 0;
            comboKeyAlgorithm.SelectedIndexChanged += comboKeyAlgorithm_SelectedIndexChanged;
            comboKeyAlgorithm.Visible = false;
            //
            // labelhashAlgorithm
            //
            resources.ApplyResources(labelhashAlgorithm, "labelhashAlgorithm");
            labelhashAlgorithm.Name = "labelhashAlgorithm";
            labelhashAlgorithm.Visible = false;
            //
            // labelEncryptionAlgorithm
            //
            resources.ApplyResources(labelEncryptionAlgorithm, "labelEncryptionAlgorithm");
            labelEncryptionAlgorithm.Name = "labelEncryptionAlgorithm";
            labelEncryptionAlgorithm.Visible = false;
            //
            // labelKeyAlgorithm
            //
            resources.ApplyResources(labelKeyAlgorithm, "labelKeyAlgorithm");
            labelKeyAlgorithm.Name = "labelKeyAlgorithm";
            labelKeyAlgorithm.Visible = false;
            //
            // labelEmail
            //
            resources.ApplyResources(labelEmail, "labelEmail");
            labelEmail.Name = "labelEmail";
            //
            // comboEmail
            //
            resources.ApplyResources(comboEmail, "comboEmail");
            comboEmail.Editable = true;
            comboEmail.Name = "comboEmail";
            comboEmail.TextChanged += ComboBox_Email_TextChanged;
            //
            // labelName
            //
            resources.ApplyResources(labelName, "labelName");
            labelName.Name = "labelName";
            //
            // textUsername
            //
            resources.ApplyResources(textUsername, "textUsername");
            textUsername.Name = "textUsername";
            //
            // labelKeySize
            //
            resources.ApplyResources(labelKeySize, "labelKeySize");
            labelKeySize.Name = "labelKeySize";
            labelKeySize.Visible = false;
            //
            // comboKeySize
            //
            resources.ApplyResources(comboKeySize, "comboKeySize");
            comboKeySize.Items.Add(resources.GetString("comboKeySize.Items"));
            comboKeySize.Items.Add(resources.GetString("comboKeySize.Items1"));
            comboKeySize.Items.Add(resources.GetString("comboKeySize.Items2"));
            comboKeySize.Name = "comboKeySize";
            comboKeySize.Visible = false;
            //
            // labelPassword
            //
            resources.ApplyResources(labelPassword, "labelPassword");
            labelPassword.Name = "labelPassword";
            //
            // textPassword
            //
            resources.ApplyResources(textPassword, "textPassword");
            textPassword.Name = "textPassword";
            textPassword.UseSystemPasswordChar = true;
            //
            // labelConfirmPassword
            //
            resources.ApplyResources(labelConfirmPassword, "labelConfirmPassword");
            labelConfirmPassword.Name = "labelConfirmPassword";
            //
            // textConfirmPassword
            //
            resources.ApplyResources(textConfirmPassword, "textConfirmPassword");
            textConfirmPassword.Name = "textConfirmPassword";
            textConfirmPassword.UseSystemPasswordChar = true;
            //
            // linkShowAdvancedLearnMore
            //
            resources.ApplyResources(linkShowAdvancedLearnMore, "linkShowAdvancedLearnMore");
            linkShowAdvancedLearnMore.Name = "linkShowAdvancedLearnMore";
            linkShowAdvancedLearnMore.TabStop = true;
            linkShowAdvancedLearnMore.LinkClicked += linkShowAdvancedLearnMore_LinkClicked;
            //
            // flowLayoutPanel
            //
            resources.ApplyResources(flowLayoutPanel, "flowLayoutPanel");
            flowLayoutPanel.Controls.Add(stripButton_Cancel);
            flowLayoutPanel.Controls.Add(stripButton_Generate);
            flowLayoutPanel.Name = "flowLayoutPanel";
            //
            // FormCreatePgpCertificate
            //
            AcceptButton = stripButton_Generate;
            resources.ApplyResources(this, "$this");
            CancelButton = stripButton_Cancel;
            Controls.Add(tableLayoutPanel);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            IconLight = (System.Drawing.Icon)resources.GetObject("$this.IconLight");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormCreatePgpCertificate";
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            flowLayoutPanel.ResumeLayout(false);
            flowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
