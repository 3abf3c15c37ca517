/*
 * Builds a fixed-size licence dialog in code and shows what a DramezaLicense reports: trial or
 * normal, the expiry date when there is one, and the computer ID. The form does no activation work
 * itself. Activate raises ActivateLicense with the trimmed key, and Deactivate raises
 * DeactivateLicense. RefreshLicense can be called again at any time to rebuild the label text and
 * the Deactivate button state from a new licence object.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using RenriVel.Licensing.Drameza;
using FormsResources = RenriVel.Resources.UI.Forms;

namespace RenriVel.UI.Forms.Drameza
{
    /// <summary>
    /// Shows the licence the licensing library reports for this computer and lets the user enter an
    /// activation key or release the licence; the licence source does the activation and
    /// deactivation through the events and refreshes the form afterwards.
    /// </summary>
    public class FormDramezaLicense : Form
    {
        /// <summary>
        /// Holds the key after OnActivate has trimmed it and checked that it is not empty.
        /// </summary>
        public class ActivationKeyEventArgs : EventArgs
        {
            public ActivationKeyEventArgs(string activationKey)
            {
                ActivationKey = activationKey;
            }

            public string ActivationKey { get; }
        }

        public event EventHandler<ActivationKeyEventArgs> ActivateLicense;

        public event EventHandler DeactivateLicense;

        private readonly Label labelLicense;
        private readonly TextBox textActivationKey;
        private readonly Button buttonActivate;
        private readonly Button buttonDeactivate;
        private readonly Button buttonClose;

        public FormDramezaLicense(DramezaLicense license)
        {
            Text = BrandingUtils.BrandFullName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(440, 200);

            labelLicense = new Label { Location = new Point(12, 12), Size = new Size(416, 90) };
            var labelKey = new Label { Location = new Point(12, 110), AutoSize = true, Text = FormsResources.Activation };
            textActivationKey = new TextBox { Location = new Point(12, 130), Size = new Size(416, 23) };
            buttonActivate = new Button { Location = new Point(172, 164), Size = new Size(80, 26), Text = FormsResources.Activate };
            buttonDeactivate = new Button { Location = new Point(260, 164), Size = new Size(80, 26), Text = FormsResources.Deactivate };
            // Close carries DialogResult.Cancel and is also the CancelButton, so both a click and
            // Escape end a modal showing with Cancel.
            buttonClose = new Button { Location = new Point(348, 164), Size = new Size(80, 26), Text = FormsResources.Close, DialogResult = DialogResult.Cancel };

            buttonActivate.Click += (sender, e) => OnActivate();
            buttonDeactivate.Click += (sender, e) => DeactivateLicense?.Invoke(this, EventArgs.Empty);

            Controls.AddRange(new Control[] { labelLicense, labelKey, textActivationKey, buttonActivate, buttonDeactivate, buttonClose });
            // Pressing Enter triggers Activate, which runs the same empty-key check as a mouse
            // click.
            AcceptButton = buttonActivate;
            CancelButton = buttonClose;

            RefreshLicense(license);
        }

        /// <summary>
        /// Shows the licence as the library now reports it; only a computer with an active licence
        /// can release it.
        /// </summary>
        public void RefreshLicense(DramezaLicense license)
        {
            // A null licence shows the not-found text and disables Deactivate; returning here
            // keeps the steps below from reading a null licence.
            if (license == null)
            {
                labelLicense.Text = RenriVel.Resources.Licensing_base.DramezaLicenseNotFound;
                buttonDeactivate.Enabled = false;
                return;
            }

            string expiration = license.ExpiresOn.HasValue
                ? string.Format(CultureInfo.CurrentCulture, "{0}: {1:d}", FormsResources.ExpirationDate, license.ExpiresOn.Value)
                : string.Empty;
            labelLicense.Text = string.Join(Environment.NewLine,
                (license.IsTrial ? FormsResources.LicenseDemonstration : FormsResources.LicenseNormal),
                expiration,
                "ID: " + license.ComputerId).Trim();
            // Deactivate is enabled for a non-trial licence that has no expiry date (treated as
            // DateTime.MaxValue) or expires after now; a licence that expired yesterday leaves it
            // disabled.
            buttonDeactivate.Enabled = !license.IsTrial && license.ExpiresOn.GetValueOrDefault(DateTime.MaxValue) > DateTime.Now;
        }

        /// <summary>
        /// Opens the form with the activation key field ready for input.
        /// </summary>
        public void ShowInsertLicenseKeyDialog()
        {
            // Focus is set in Shown because the text box can only take focus once the form is
            // visible.
            Shown += (sender, e) => textActivationKey.Focus();
            // The owner is the form returned by UIUtils.FindTopLevelForm, and CenterParent places
            // the dialog over that form.
            ShowDialog(UIUtils.FindTopLevelForm());
        }

        private void OnActivate()
        {
            string key = textActivationKey.Text.Trim();
            // Input made only of whitespace trims to length 0, so it gets the message and no event
            // is raised.
            if (key.Length == 0)
            {
                MessageBox.Show(this, FormsResources.PleaseEnterAValidActivation, BrandingUtils.BrandFullName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ActivateLicense?.Invoke(this, new ActivationKeyEventArgs(key));
        }
    }
}
