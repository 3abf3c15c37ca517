using System.Windows.Forms;
using RenriVel.Licensing.MicrosoftStore;

namespace RenriVel.UI.Forms;

/// <summary>
/// Licence notices. The Microsoft Store one tells that the subscription is not active and offers to
/// buy it; closing it confirms that the user goes on with the free version.
/// </summary>
internal static class FormLicensesInfo
{
	public static void ShowBuyMicrosoftStoreSubscription(IWin32Window owner)
	{
		if (Program.LicensingManager.Source is not MicrosoftStoreLicenseSource source)
		{
			return;
		}

		var taskDialog = new Common.UI.TaskDialog.TaskDialog
		{
			WindowTitle = BrandingUtils.BrandFullName,
			MainInstruction = string.Format(RenriVel.Resources.Licensing_base.zaltaVikTaskDialogNoLicenseMoreInformationWithBrandName, BrandingUtils.BrandFullName),
			Content = RenriVel.Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedMoreInformation,
			MainIcon = MessageBoxIcon.Information,
			Buttons =
			[
				new(100, RenriVel.Resources.Licensing_base.zaltaVikBuyMSStoreSubscription),
				new(101, RenriVel.Resources.UI.Forms.Close)
			]
		};
		// Button 100 is the buy button; any other answer keeps the free version.
		if (taskDialog.Show(owner) == 100)
		{
			source.PurchaseSubscription();
		}
		else
		{
			source.ConfirmFreeVersion();
		}
	}

	/// <summary>
	/// Tells how long the licence still runs (the message names the remaining days), with optional
	/// further text and details.
	/// </summary>
	public static void ShowLicenseInfo(IWin32Window owner, string message, int daysLeft, string? content, string? details)
	{
		new Common.UI.TaskDialog.TaskDialog
		{
			WindowTitle = BrandingUtils.BrandFullName,
			MainInstruction = message,
			Content = content,
			ExpandedInformation = details,
			MainIcon = MessageBoxIcon.Information
		}.Show(owner);
	}
}
