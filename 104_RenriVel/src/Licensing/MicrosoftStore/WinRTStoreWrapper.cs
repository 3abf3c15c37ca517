/*
 * Reaches Store licensing through WinRTApi.dll, loaded by reflection from the running executable's
 * folder, and forwards each call to a static method of its WindowsStoreHelper type. Call
 * IsRunningAsStoreApp first: it loads the assembly into the shared static field that the license,
 * purchase and price methods use without a null check.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using WinRTApiStructures;

namespace RenriVel.Licensing.MicrosoftStore
{
	public static class WinRTStoreWrapper
	{
		static Assembly winRTAssembly;
		/// <summary>
		/// Caches the answer, including false after a failed load, so later calls neither retry the
		/// load nor query again.
		/// </summary>
		static bool? isRunningAsStoreApp;
		public static bool IsRunningAsStoreApp()
		{
			if (isRunningAsStoreApp.HasValue)
				return isRunningAsStoreApp.Value;

			bool result = false;
			// Only major version 10 attempts the load; elsewhere the result stays false and the
			// assembly stays unloaded.
			if (Environment.OSVersion.Version.Major == 10)
			{
				try
				{
					CheckLoaded();
					result = IsRunningAsUWP();
				}
				catch
				{
					result = false;
				}
			}
			isRunningAsStoreApp = result;
			return isRunningAsStoreApp.Value;
		}

		static void CheckLoaded()
		{
			if (winRTAssembly == null)
			{
				winRTAssembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "WinRTApi.dll"));
			}
		}

		static bool IsRunningAsUWP()
		{
			return (bool)winRTAssembly.GetType("WinRTApi.WindowsStoreHelper").GetMethod("IsRunningAsUWP").Invoke(null, null);
		}


		public static void GetMicrosoftStoreLicense(WinRTApiStructures.Action<bool, bool> onLicenseRetrieved)
		{
			// The callback is the sole argument, and results come back through it rather than as a
			// return value.
			winRTAssembly.GetType("WinRTApi.WindowsStoreHelper").GetMethod("GetMicrosoftStoreLicense").Invoke(null, new object[] { onLicenseRetrieved });
		}

		public static void PurchaseSubscription(WinRTApiStructures.Action<bool> onPurchaseCompleted)
		{
			winRTAssembly.GetType("WinRTApi.WindowsStoreHelper").GetMethod("PurchaseSubscription").Invoke(null, new object[] { onPurchaseCompleted });
		}

		public static void GetSubscriptionPrice(WinRTApiStructures.Action<MicrosoftStoreStructures.PriceWithCurrency> onPriceRetrieved)
		{
			winRTAssembly.GetType("WinRTApi.WindowsStoreHelper").GetMethod("GetSubscriptionPrice").Invoke(null, new object[] { onPriceRetrieved });
		}
	}
}
