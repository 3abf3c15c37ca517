/*
 * Overrides two hooks of OpenPGPOrgServiceBase so that a failed public key upload shows an alert
 * and a URL is opened externally, with both dispatched to the main thread.
 */
using Acr.UserDialogs;
using RenriVel.Accounts;
using RenriVel.Mobile.Utils;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.Security.CertificateStorage;
using RenriVel.Security.CertificateStorage.Keys.OpenPGPOrg;
using Microsoft.Maui.ApplicationModel;

namespace RenriVel.Mobile.Security.CertificateStorage
{
	public class OpenPGPOrgService : OpenPGPOrgServiceBase
	{
		public OpenPGPOrgService(IInteractionController interactionController,
			ICertificateLookupServiceSettings settings, AccountManager accountManager)
			: base(interactionController, settings, accountManager)
		{
		}

		protected override void UploadingPublicKeyFailed(Certificate certificate)
		{
			// The alert is queued to the main thread, where MAUI needs UI work done, so the method
			// returns before it is shown.
			MainThread.BeginInvokeOnMainThread(() =>
			{
				UserDialogs.Instance.Alert(Security_base.eMKeybookUploadingPublicKeyFailed);
			});
		}

		protected override void OpenURL(string url)
		{
			MainThread.BeginInvokeOnMainThread(() =>
			{
				UIUtils.OpenExternalUrlAsync(url);
			});
		}
	}
}
