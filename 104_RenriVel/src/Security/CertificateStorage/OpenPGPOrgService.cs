using RenriVel.Accounts;
using RenriVel.Security.CertificateStorage.Keys.OpenPGPOrg;
using System.Linq;

namespace RenriVel.Security.CertificateStorage
{
    /// <summary>
    /// Service enables extracting certificates from OpenPGP.org Server <see href="https://keys.openpgp.org" />.
    /// </summary>
    /// <seealso cref="OpenPGPOrgServiceBase" />
    public class OpenPGPOrgService : OpenPGPOrgServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenPGPOrgService"/> class.
        /// </summary>
        /// <param name="interactionController">The interaction controller.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="accountManager">The account manager.</param>
        public OpenPGPOrgService(IInteractionController interactionController,
            ICertificateLookupServiceSettings settings,
            AccountManager accountManager) : base(interactionController, settings, accountManager)
        {
        }

        /// <inheritDoc />
        protected override void UploadingPublicKeyFailed(Certificate certificate) => Common.UI.MessageBox.Show(Resources.Security_base.eMKeybookUploadingPublicKeyFailed);

        /// <inheritDoc />
        protected override void OpenURL(string url) => UI.UIUtils.OpenUrl(url);
    }
}
