using System.Threading;
using System.Windows.Forms;
using RenriVel.Protocols.AI;

namespace RenriVel.UI.AI
{
	/// <summary>
	/// AI errors of work the user did not ask for in a dialog (the detail view's summary): terms of
	/// use that are not accepted are asked about once a session, offering the terms page where they
	/// are accepted; any other error goes to the licence source's AI error dialog.
	/// </summary>
	public static class BackgroundAIErrorHandler
	{
		private static int termsOfUseAsked;

		public static void Handle(AIException exception)
		{
			IWin32Window owner = UIUtils.FindTopLevelForm();
			if (exception.AIError != AIError.TermsOfUseNotAccepted)
			{
				Program.LicensingManager.Source.ShowAIError(owner, exception);
				return;
			}

			if (Interlocked.Exchange(ref termsOfUseAsked, 1) != 0)
				return;

			if (RenriVel.Common.UI.MessageBox.Show(owner, Program.LicensingManager.Source.GetAIErrorMessage(exception), RenriVel.Licensing.AIErrorDialogInteraction.GetAIErrorDialogTitle(exception), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
				UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.TermsOfUseUrl));
		}
	}
}
