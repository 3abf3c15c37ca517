/*
 * Asks the user, on the main thread, whether to accept a server certificate that failed
 * validation, and blocks the calling thread until the answer is known. A semaphore lets only one
 * such prompt run at a time, so concurrent connections queue their dialogs. The user can connect
 * once, connect with the acceptance flagged as permanent, refuse, or view certificate details and
 * then be asked again.
 */
using Acr.UserDialogs;
using RenriVel.Contact;
using RenriVel.Mobile;
using RenriVel.Mobile.Resources.UI;
using RenriVel.Mobile.UI;
using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.UI.Settings;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.Settings;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Security
{
    public class MobileCertificatePolicyManager : CertificatePolicyManager
    {
        /// <summary>
        /// The initial count is one, so at most one prompt runs at a time; it is released in the
        /// finally block after each prompt loop.
        /// </summary>
        private SemaphoreSlim dialogSemaphore = new SemaphoreSlim(1);

        public MobileCertificatePolicyManager(Settings.Settings settings) : base(settings)
        {

        }

        /// <summary>
        /// Returns (false, false) when the wait is canceled, when the user refuses, or when any
        /// unmatched response ends the loop.
        /// </summary>
        protected override (bool acceptCertificate, bool acceptPermanently) AcceptCertificate(X509Certificate certificate, X509Certificate2 certificate2, X509Chain chain, string host, string certificateError, CancellationToken cancellationToken)
        {
            //here goes a dialog
            bool acceptCertificate = false;
            bool acceptPermanently = false;

            // The dialog runs on the UI thread while GetResult blocks the caller, so both tuple
            // fields are set before the return below.
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Task.Yield();

                //waits to access dialog of other calls
                try
                {
                    await dialogSemaphore.WaitAsync(cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation during the wait returns before the semaphore is acquired, so no
                    // Release is owed.
                    return;
                }

                try
                {
                    // Cancellation after the semaphore is acquired still passes through finally,
                    // which releases the semaphore.
                    if (cancellationToken.IsCancellationRequested)
                        return;

                    bool show = false;
                    do
                    {
                        show = false;
                        string message = string.Format(Resources.CertificatePolicyManager.VerifyCertificateContent2, certificateError, host);
                        string cancel = Resources.CertificatePolicyManager.DoNotConnect.RemoveMnemonic();
                        string ok = Resources.CertificatePolicyManager.Connect.RemoveMnemonic();
                        string okPerm = UI_base.ConnectDontAsk;
                        string show2 = Resources.CertificatePolicyManager.ShowCertificate.RemoveMnemonic();

                        // The sheet gets CancellationToken.None, so the caller's token does not
                        // close a prompt that is already shown.
                        string response = await UserDialogs.Instance.ActionSheetAsync(
                            Resources.CertificatePolicyManager.VerifyCertificate, cancel, null, CancellationToken.None,
                            ok, okPerm,
                            show2);

                        if (response == ok || response == okPerm)
                        {
                            acceptCertificate = true;
                            if (response == okPerm)
                                acceptPermanently = true;
                        }
                        else if (response == show2 && certificate2 != null)
                        {
                            // Choosing "show certificate" loops back to the same prompt once the
                            // detail view closes; if certificate2 is null, this choice ends the
                            // loop and the certificate is refused.
                            show = true;
                            // With a chain, the full chain page is shown and awaited; without one,
                            // only the certificate's friendly name is shown in an alert.
                            if (chain != null)
                                await App.MainPage.Navigation.PushAndAwaitReturnAsync(new X509ChainInfoPage(chain));
                            else
                            {
                                await UserDialogs.Instance.AlertAsync(
                                    string.Format(UI_base.Name, certificate2.FriendlyName), RenriVel.Mobile.Resources.UI.Settings.Certificate, null, CancellationToken.None);
                            }
                        }
                    } while (show);
                }
                finally
                {
                    dialogSemaphore.Release();
                }
            }).GetAwaiter().GetResult();

            return (acceptCertificate, acceptPermanently);
        }
    }
}
