/*
 * Shows a warning task dialog when an AI request fails with an AIException, then acts on the
 * button the user presses. ShowAIError picks the title, message text and button set from the
 * exception's AIError kind and shows the dialog. It passes the pressed button's id to
 * HandleAIErrorDialogResult, which may open a purchase page in the browser. The four switches
 * share the same three special error kinds, so a new kind needs a case in each.
 */
using RenriVel.Common.UI.TaskDialog;
using RenriVel.UI;

using MsgBox = System.Windows.Forms.MessageBox;
using MsgBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MsgBoxDefBtn = System.Windows.Forms.MessageBoxDefaultButton;
using MsgBoxIcon = System.Windows.Forms.MessageBoxIcon;

#nullable enable

namespace RenriVel.Licensing
{
	public interface IAIErrorDialogInteraction
	{
	}

	/// <summary>
	/// The AI error dialog of a licence source (net48 has no default interface members, so the
	/// shared behaviour of <see cref="IAIErrorDialogInteraction"/> stands here).
	/// </summary>
	public static class AIErrorDialogInteraction
	{
		/// <summary>
		/// Show returns one of these ids for the pressed button and HandleAIErrorDialogResult
		/// switches on them, so they must stay distinct; CancelButtonId is reused by two button
		/// sets.
		/// </summary>
		public const int
			BuyLicenseButtonId = 100,
			ContinueTrialButtonId = 101,
			BuyExtraCreditsButtonId = 102,
			CancelButtonId = 103,
			BuyAIAddonButtonId = 104,
			CloseButtonId = 105;
	
		/// <summary>
		/// The dialog of a source that shows no AI error dialog of its own.
		/// </summary>
		public static void ShowAIError(this IAIErrorDialogInteraction interaction, System.Windows.Forms.IWin32Window? owner, Protocols.AI.AIException exception)
		{
			// The same title fills both the window caption and the main instruction.
			var title = GetAIErrorDialogTitle(exception);
			TaskDialog dialog = new TaskDialog
			{
				WindowTitle = title,
				MainInstruction = title,
				Content = interaction.GetAIErrorMessage(exception),
				MainIcon = MsgBoxIcon.Warning,
				Buttons = GetAIErrorDialogButtons(exception),
			};
			int result;
			// Any exception from showing the dialog is swallowed and no purchase page opens.
			try
			{
				// With no owner given, the dialog is parented to whatever top-level form UIUtils
				// finds.
				result = dialog.Show(owner ?? UIUtils.FindTopLevelForm());
			}
			catch
			{
				return;
			}
			HandleAIErrorDialogResult(result);
		}
		
		/// <summary>
		/// Any AIError other than the three named kinds gets the generic restricted-feature title.
		/// </summary>
		public static string GetAIErrorDialogTitle(Protocols.AI.AIException exception)
		{
			switch(exception.AIError)
			{
				case Protocols.AI.AIError.TrialOutOfTokens:
					return Resources.Licensing_base.zaltaVikTaskDialogAIRestrictedTrialOutOfTokensTitle;
				case Protocols.AI.AIError.OutOfTokens:
					return Resources.Licensing_base.zaltaVikTaskDialogAIRestrictedOutOfTokensTitle;
				case Protocols.AI.AIError.MissingAddon:
					return Resources.Licensing_base.zaltaVikTaskDialogAIRestrictedMissingAddonTitle;
				default:
					return Resources.Licensing_base.zaltaVikAIFeatureRestrictedTitle;
			}
		}

		public static string GetAIErrorMessage(this IAIErrorDialogInteraction interaction, Protocols.AI.AIException exception)
		{
			switch(exception.AIError)
			{
				case Protocols.AI.AIError.TrialOutOfTokens:
					return Resources.Licensing_base.zaltaVikTaskDialogAIRestrictedTrialOutOfTokensDescription;
				case Protocols.AI.AIError.OutOfTokens:
					// CreditRefreshDate may be null; ?. then yields null, and string.Format writes
					// an empty string in its place.
					return string.Format(Resources.Licensing_base.zaltaVikTaskDialogAIRestrictedOutOfTokensDescription, exception.CreditRefreshDate?.ToShortDateString());
				case Protocols.AI.AIError.MissingAddon:
					return Resources.Licensing_base.zaltaVikTaskDialogAIRestrictedMissingAddonDescription;
				default:
					return Resources.Licensing_base.zaltaVikAIFeatureRestrictedDescription;
			}
		}
		
		/// <summary>
		/// Each special kind gets a purchase button plus a dismiss button; every other kind gets a
		/// single Close button.
		/// </summary>
		static TaskDialogButton[] GetAIErrorDialogButtons(Protocols.AI.AIException exception)
		{
			switch(exception.AIError)
			{
				case Protocols.AI.AIError.TrialOutOfTokens:
					return new[]
					{
						new TaskDialogButton(BuyLicenseButtonId, Resources.Licensing_base.zaltaVikTaskDialogAIButtonBuyLicense),
						new TaskDialogButton(ContinueTrialButtonId, Resources.Licensing_base.zaltaVikTaskDialogAIButtonContinueTrial),
					};
				case Protocols.AI.AIError.OutOfTokens:
					return new[]
					{
						new TaskDialogButton(BuyExtraCreditsButtonId, Resources.Licensing_base.zaltaVikTaskDialogAIButtonBuyExtraCredits),
						new TaskDialogButton(CancelButtonId, Resources.Licensing_base.zaltaVikTaskDialogAIButtonBuyAICancel),
					};
				case Protocols.AI.AIError.MissingAddon:
					return new[]
					{
						new TaskDialogButton(BuyAIAddonButtonId, Resources.Licensing_base.zaltaVikTaskDialogAIButtonBuyAIAddOn),
						new TaskDialogButton(CancelButtonId, Resources.Licensing_base.zaltaVikTaskDialogAIButtonBuyAICancel),
					};
				default:
					return new[]
					{
						new TaskDialogButton(CloseButtonId, Resources.UI.Forms.Close),
					};
			}
		}
		
		static void HandleAIErrorDialogResult(int result)
		{
			switch(result)
			{
				case BuyLicenseButtonId:
					// Unlike the two purchase cases below, this URL gets only the standard query,
					// without the activated licence's additional parameters.
					UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.BuyAiAddonForTrialUrl));
					break;
				case ContinueTrialButtonId:
					// do nothing
					break;
				case BuyExtraCreditsButtonId:
					// The activated licence's extra parameters are added to the URL query next to
					// the standard ones.
					UIUtils.OpenUrl(
						UIUtils.AddStandardUrlQuery(
							BrandingUtils.BuyExtraAICreditsUrl, 
							zaltaVikLicenseSource.GetActivatedLicenseAdditionalParameters()
						)
					);
					break;
				case BuyAIAddonButtonId:
					UIUtils.OpenUrl(
						UIUtils.AddStandardUrlQuery(
							BrandingUtils.BuyAIAddonUrl,
							zaltaVikLicenseSource.GetActivatedLicenseAdditionalParameters()
						)
					);
					break;
				case CancelButtonId:
					// Do nothing
					break;
				// CloseButtonId and any unknown result, such as one from a dialog closed without a
				// button, end here with no action.
				default:
					break;
			}
		}
	}
}
