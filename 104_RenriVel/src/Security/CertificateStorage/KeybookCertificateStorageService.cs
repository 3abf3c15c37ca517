/*
 * Provides the Windows Forms user interface for KeybookCertificateStorageServiceBase. It decides
 * whether the service is enabled, supplies the passphrase UI, and handles the failures,
 * notifications and confirmation prompt the base class raises, using message boxes and an in-app
 * notification. Every asynchronous override does its work synchronously and returns an
 * already-completed task.
 */
using RenriVel.Security;
using RenriVel.Security.CertificateStorage.Keybook;
using RenriVel.Settings;
using RenriVel.UI.Security;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using IBase = RenriVel.Resources.Security_base;

namespace RenriVel.Security.CertificateStorage
{
    /// <summary>
    /// An <see cref="ICertificateStorageService"/> for the Keybook service.
    /// </summary>
    /// <seealso cref="KeybookCertificateStorageServiceBase" />
    public class KeybookCertificateStorageService : KeybookCertificateStorageServiceBase
    {
        /// <summary>
        /// Read on every IsEnabled check, so changing EnableKeybook takes effect without recreating
        /// the service.
        /// </summary>
        private readonly Settings.Settings settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeybookCertificateStorageService"/> class.
        /// </summary>
        /// <param name="securityManager">The security manager.</param>
        /// <param name="passphraseSource">The passphrase source.</param>
        /// <param name="accountManager">The account manager.</param>
        /// <param name="interactionController">The interaction controller.</param>
        /// <param name="settings">The settings.</param>
        public KeybookCertificateStorageService(
            SecurityManager securityManager,
            PassphraseSource passphraseSource,
            Accounts.AccountManager accountManager,
            Accounts.IInteractionController interactionController,
            Settings.Settings settings) : base(securityManager, passphraseSource, accountManager, interactionController)
        {
            this.settings = settings;
        }

        /// <inheritDoc />
        public override bool IsEnabled => BrandingUtils.Features.HasFlag(ApplicationFeatures.KeybookSupport) && settings.EnableKeybook;

        /// <inheritDoc />
        protected override IPassphraseSourceUIInteraction GetPassphraseSourceUIInteraction() => new PassphraseSourceUIInteraction(null, true);

        /// <inheritDoc />
        protected override void KeybookDeleteFailed(Certificate certificate) => Common.UI.MessageBox.Show((System.Windows.Forms.IWin32Window)null, IBase.eMKeybookDeleteFailedCaption, System.Windows.Forms.MessageBoxIcon.Error);

        /// <inheritDoc />
        protected override Task KeybookDeleteRequestRegisteredAsync(Certificate certificate)
        {
            // The notification is shown synchronously; nothing is awaited before the completed
            // task is returned.
            Program.InAppNotifier.Show(new UI.InAppNotifications.InAppNotificationRequest()
            {
                Title = IBase.InAppNotificationKeybookDeleteRequestRegisteredTitle,
                Message = IBase.eMKeybookDeleteRequestRegistered
            });
            return Task.CompletedTask;
        }

        /// <inheritDoc />
        protected override void KeybookStoreErrorMoreThenOneEmail(Certificate certificate) => Common.UI.MessageBox.Show((System.Windows.Forms.IWin32Window)null, IBase.eMKeybookStoreErrorMoreThenOneEmail, System.Windows.Forms.MessageBoxIcon.Error);

        /// <inheritDoc />
        protected override void KeybookUploadingPublicKeyFailed(Certificate certificate) => Common.UI.MessageBox.Show((System.Windows.Forms.IWin32Window)null, IBase.eMKeybookUploadingPublicKeyFailed, System.Windows.Forms.MessageBoxIcon.Error);

        /// <inheritDoc />
        protected override Task<bool> ShouldKeepMonitoringIncomingEmailsForUnverifiedCertificateAsync(Certificate certificate)
        {
            // Stays true unless the user answers No; it is read after SafeInvoke returns and
            // wrapped in a finished task.
            bool result = true;
            Common.UI.Marshalling.SafeInvoke(Common.UI.Marshalling.InvokeForm, () =>
            {
                // Only the first serial number and the first email are shown; First throws if
                // either collection is empty.
                if (Common.UI.MessageBox.Show(string.Format(
                IBase.eMKeybookUploadNotVerifiedDesciption,
                certificate.SerialNumbers.First(),
                certificate.Emails.First()),
                IBase.eMKeybookUploadNotVerifiedCaption,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.No)
                {
                    result = false;
                }
            });
            return Task.FromResult(result);
        }

        /// <inheritDoc />
        protected override Task ShowCertificateDeleteActionErrorAsync()
        {
            // The error box is shown on the UI form's thread regardless of which thread calls this
            // method.
            Common.UI.Marshalling.SafeInvoke(Common.UI.Marshalling.InvokeForm, () =>
            {
                Common.UI.MessageBox.Show(IBase.eMKeybookDeleteFailedDescription,
                    IBase.eMKeybookDeleteFailedCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            });
            return Task.CompletedTask;
        }

        /// <inheritDoc />
        protected override Task ShowCertificateStoreActionErrorAsync()
        {
            // Same pattern as the delete error: a UI-thread message box followed by a completed
            // task.
            Common.UI.Marshalling.SafeInvoke(Common.UI.Marshalling.InvokeForm, () =>
            {
                Common.UI.MessageBox.Show(IBase.eMKeybookUploadingPublicKeyFailedDescription,
                    IBase.eMKeybookUploadingPublicKeyFailed,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            });
            return Task.CompletedTask;
        }
    }
}
