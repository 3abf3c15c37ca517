using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Security;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Security
{
	/// <summary>
	/// Asks the user for the passphrase of a PGP key in a password dialog over the owner window,
	/// on the owner's thread. Biometric approval is not offered on the desktop.
	/// </summary>
	public class PassphraseSourceUIInteraction : IPassphraseSourceUIInteraction
	{
		private readonly IWin32Window? owner;
		private readonly bool topMost;

		/// <param name="owner">The window the dialog belongs to; none for a dialog of its own.</param>
		/// <param name="topMost">Whether the dialog stays above other windows, for a question asked
		/// without an owner window in front.</param>
		public PassphraseSourceUIInteraction(IWin32Window? owner, bool topMost = false)
		{
			this.owner = owner;
			this.topMost = topMost;
		}

		/// <summary>
		/// The passphrase the user entered; null when not interactive or when the user cancels.
		/// </summary>
		public Task<string?> AskForPasswordAsync(bool interactive, string userId, long keyId, string? caption = null)
		{
			if (!interactive)
				return Task.FromResult<string?>(null);

			string? password = null;
			void ask()
			{
				using var form = new FormPasswordInputDialog(string.Format(Resources.UI.Security.EnterPassphraseOfKey, userId, keyId),
					caption ?? Resources.UI.Forms.PasswordRequiredTitle) { TopMost = topMost };
				if (form.ShowDialog(owner) == DialogResult.OK)
					password = form.Password;
			}

			if (owner is Control control && control.InvokeRequired)
				control.Invoke((System.Action)ask);
			else
				ask();
			return Task.FromResult(password);
		}

		public Task<bool> GetBiometricsSupportAsync() => Task.FromResult(false);

		public Task<bool> AskForBiometricsAuthAsync() => Task.FromResult(false);
	}
}
