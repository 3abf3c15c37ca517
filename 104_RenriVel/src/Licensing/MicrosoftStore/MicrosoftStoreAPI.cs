// Stand-in for the Microsoft Store (Windows.Services.Store / packaged app) API, which cannot run here:
// the program is never a packaged Store app, its startup task is not registered, the Store licence is
// unpaid and a purchase never completes.
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Licensing.MicrosoftStore
{
	public static class MicrosoftStoreAPI
	{
		public static bool IsPackagedApp() => false;

		public static bool IsStoreApp() => false;

		/// <summary>
		/// The execution alias a packaged app is started by; unpackaged, the executable's own name.
		/// </summary>
		public static string RegisteredAppAlias => "RenriVel.exe";

		public static Task<bool> IsRegisteredRunAtStartup() => Task.FromResult(false);

		public static Task<bool> RegisterRunAtStartupAsync() => Task.FromResult(false);

		public static Task<bool> UnregisterRunAtStartupAsync() => Task.FromResult(false);

		public static Task<(bool isActive, bool isSubscriptionActive)> GetMicrosoftStoreLicenseAsync(CancellationToken cancellationToken) =>
			Task.FromResult((false, false));

		public static Task<bool> PurchaseSubscriptionAsync() => Task.FromResult(false);
	}
}
