using System;

namespace RenriVel.UI
{
	/// <summary>
	/// Stand-in for the macOS application delegate's messages (the application activated from the
	/// Dock or the app switcher). There is no application delegate here, so no such message arrives
	/// and <see cref="Activating"/> is never raised; windows get their normal activation only.
	/// </summary>
	public sealed class AppDelegateMessageFilter
	{
		public static AppDelegateMessageFilter Instance { get; } = new AppDelegateMessageFilter();

		private AppDelegateMessageFilter()
		{
		}

		/// <summary>Raised when the application delegate reports the application being activated.</summary>
#pragma warning disable CS0067 // never raised: no application delegate outside macOS
		public event EventHandler Activating;
#pragma warning restore CS0067
	}
}
