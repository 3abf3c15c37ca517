/*
 * Presents the QR export dialog for a given list of certificates. It sets the caption and
 * description and adds a private-key checkbox to the options panel. It builds export settings that
 * encrypt with a custom password and include exactly those certificates, adding private keys only
 * when the box is checked.
 */
using RenriVel.Exporters.Settings;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.UI.Forms;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.UI.Forms
{
    public class FormCertificateQRExport : FormQRExport
    {
        private readonly List<Certificate> certificates;

        /// <summary>
        /// Starts disabled, so it can be ticked only if the constructor finds a certificate holding
        /// a private key.
        /// </summary>
        private readonly Common.UI.Controls.ControlButtons.ControlCheckBox checkIncludePrivateKey = new()
        {
            Text = QRCodeExport.Certificate_IncludePrivateKeyOption,
            Enabled = false
        };

        private FormCertificateQRExport()
        {
            labelCaption.Text = QRCodeExport.Certificate_Title;
            labelDescription.Text = QRCodeExport.Certificate_Desription;

            panelOptions.Controls.Add(checkIncludePrivateKey);

            certificates = [];
        }

        /// <summary>
        /// Chains to the private constructor first, so the UI is set up before the list is stored.
        /// If no certificate has a private key, includePrivateKey is ignored and the box stays
        /// unchecked.
        /// </summary>
        public FormCertificateQRExport(List<Certificate> certificates, bool includePrivateKey = false) : this()
        {
            this.certificates = certificates;

            if (certificates.Any(c => c.HasPrivateKey))
            {
                checkIncludePrivateKey.Enabled = true;
                checkIncludePrivateKey.Checked = includePrivateKey;
            }
        }

        /// <summary>
        /// Reads the checkbox state at the moment it is called.
        /// </summary>
        protected override SettingsExport GetExporter()
        {
            return new SettingsExport()
            {
                Encryption = Encryption.EncryptedByCustomPassword,

                ExportCertificates = ExportSet.All,
                ExportPrivateKeys = checkIncludePrivateKey.Checked,
                ExplicitCertificates = certificates
            };
        }
    }
}
