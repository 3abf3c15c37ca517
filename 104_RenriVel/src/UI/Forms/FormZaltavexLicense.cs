/*
 * Licence dialog that only shows state and raises events. Subscribers do the actual activation and
 * deactivation, and after a release they can call ShowActivateLicensePanel. The form has two
 * modes: the activation panel for entering a key or choosing a file, or the Deactivate button
 * beside a valid licence's details. A key is trimmed and refused when empty before ActivateLicense
 * is raised; a file is chosen in an open-file dialog that requires the file to exist.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Licensing.Zaltavex;
using FormsResources = RenriVel.Resources.UI.Forms;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// The activation key the user entered in the ZaltaVex licence form.
    /// </summary>
    public class ActivationKeyEventArgs : EventArgs
    {
        public ActivationKeyEventArgs(string activationKey)
        {
            ActivationKey = activationKey;
        }

        public string ActivationKey { get; }
    }

    /// <summary>
    /// The licence file the user chose in the ZaltaVex licence form.
    /// </summary>
    public class ActivationFileEventArgs : EventArgs
    {
        public ActivationFileEventArgs(string activationFilePath)
        {
            ActivationFilePath = activationFilePath;
        }

        public string ActivationFilePath { get; }
    }

    /// <summary>
    /// Shows the ZaltaVex licence of this computer (or the trial) and lets the user activate a
    /// licence by key or from a licence file, or release it; the licence source does the activation
    /// and deactivation through the events.
    /// </summary>
    public class FormZaltavexLicense : Form
    {
        /// <summary>
        /// Raised only with a non-empty, trimmed key.
        /// </summary>
        public event EventHandler<ActivationKeyEventArgs> ActivateLicense;

        /// <summary>
        /// Raised with the path of an existing file the user picked.
        /// </summary>
        public event EventHandler<ActivationFileEventArgs> ActivateLicenseFromFile;

        /// <summary>
        /// Carries no data; the subscriber releases the licence and can then switch the form back
        /// with ShowActivateLicensePanel.
        /// </summary>
        public event EventHandler DeactivateLicense;

        private readonly Label labelLicense;
        private readonly Panel panelActivate;
        private readonly TextBox textActivationKey;
        private readonly Button buttonDeactivate;

        public FormZaltavexLicense(ZaltavexLicense license, DateTime? demoExpiration, bool isLicenseInvalid)
        {
            Text = BrandingUtils.BrandFullName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(440, 210);

            labelLicense = new Label { Location = new Point(12, 12), Size = new Size(416, 80) };

            // The activation panel and buttonDeactivate occupy the two modes and are shown
            // alternately, never both.
            panelActivate = new Panel { Location = new Point(0, 96), Size = new Size(440, 66) };
            var labelKey = new Label { Location = new Point(12, 0), AutoSize = true, Text = FormsResources.Activation };
            textActivationKey = new TextBox { Location = new Point(12, 20), Size = new Size(326, 23) };
            var buttonActivate = new Button { Location = new Point(348, 19), Size = new Size(80, 26), Text = FormsResources.Activate };
            var buttonFromFile = new Button { Location = new Point(12, 46), Size = new Size(160, 20), Text = FormsResources.Activate + "…", FlatStyle = FlatStyle.System };
            panelActivate.Controls.AddRange(new Control[] { labelKey, textActivationKey, buttonActivate, buttonFromFile });

            buttonDeactivate = new Button { Location = new Point(260, 174), Size = new Size(80, 26), Text = FormsResources.Deactivate };
            var buttonClose = new Button { Location = new Point(348, 174), Size = new Size(80, 26), Text = FormsResources.Close, DialogResult = DialogResult.Cancel };

            buttonActivate.Click += (sender, e) => OnActivate();
            buttonFromFile.Click += (sender, e) => OnActivateFromFile();
            buttonDeactivate.Click += (sender, e) => DeactivateLicense?.Invoke(this, EventArgs.Empty);

            Controls.AddRange(new Control[] { labelLicense, panelActivate, buttonDeactivate, buttonClose });
            CancelButton = buttonClose;

            // An invalid licence is treated like having none.
            if (license == null || isLicenseInvalid)
            {
                // Example: a trial ending in 36 hours gives TotalDays 1.5, which rounds up to 2
                // days. A past expiry gives the trial message without a count, and no trial date
                // gives the no-valid-licence message.
                labelLicense.Text = demoExpiration.HasValue
                    ? (demoExpiration.Value > DateTime.Now
                        ? string.Format(RenriVel.Resources.Licensing_base.ZaltavexYourTrialWill, Math.Max(0, (int)Math.Ceiling((demoExpiration.Value - DateTime.Now).TotalDays)))
                        : RenriVel.Resources.Licensing_base.ZaltavexYourTrial)
                    : RenriVel.Resources.Licensing_base.ZaltavexThereIsNoValid;
                ShowActivateLicensePanel();
            }
            else
            {
                // Shows the expiry date, formatted in the current culture, and the customer e-mail
                // on the next line; Trim drops the trailing line break when there is no e-mail.
                labelLicense.Text = string.Join(Environment.NewLine,
                    string.Format(CultureInfo.CurrentCulture, RenriVel.Resources.Licensing_base.ZaltavexYourLicenseIsValid, license.ExpirationDate),
                    license.CustomerEmail ?? string.Empty).Trim();
                panelActivate.Visible = false;
                buttonDeactivate.Visible = true;
            }
        }

        /// <summary>
        /// Switches the form to entering a licence, as after the licence was released.
        /// </summary>
        public void ShowActivateLicensePanel()
        {
            panelActivate.Visible = true;
            buttonDeactivate.Visible = false;
            // Focus goes to the key box so the user can type or paste straight away.
            textActivationKey.Focus();
        }

        private void OnActivate()
        {
            // Surrounding whitespace from a pasted key is removed before the empty check.
            string key = textActivationKey.Text.Trim();
            if (key.Length == 0)
            {
                MessageBox.Show(this, FormsResources.PleaseEnterAValidActivation, BrandingUtils.BrandFullName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ActivateLicense?.Invoke(this, new ActivationKeyEventArgs(key));
        }

        private void OnActivateFromFile()
        {
            // The filter lists .xml files first and all files second; CheckFileExists rejects
            // names that don't exist.
            using var dialog = new OpenFileDialog { Filter = "*.xml|*.xml|*.*|*.*", CheckFileExists = true };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                ActivateLicenseFromFile?.Invoke(this, new ActivationFileEventArgs(dialog.FileName));
            }
        }
    }
}
