/*
 * Background worker that runs one sync pass by calling a delegate stored on a static proxy, which
 * other code sets through Proxy. DoWork returns success when background checking is turned off.
 * Otherwise it blocks until the sync delegate finishes, returning success when it completes and
 * asking for a retry after cancellation or any exception.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using AndroidX.Work;

using RenriVel.Mobile;
using RenriVel.Mobile.Droid;
using RenriVel.Accounts;


namespace RenriVel.Mobile.Droid
{
	class SyncWorker : Worker
	{
        /// <summary>
        /// The proxy is static, so every worker instance runs the same delegate.
        /// </summary>
        public static ISyncWorkerProxy Proxy => proxy;

        static SyncWorkerProxy proxy = new SyncWorkerProxy();


        public SyncWorker(Context context, WorkerParameters workerParams) : base(context, workerParams)
		{
            Console.WriteLine("SyncWorker: CREATED");
        }

		public override Result DoWork()
		{
            Console.WriteLine("SyncWorker: DoWork");

            Console.WriteLine("SyncWorker: DoWork, app initialized");
            App.AccountManager.Logger?.Invoke("SyncWorker: DoWork, app initialized");

            // Both the new-message check and its background variant must be enabled for a sync to
            // run.
            if (!App.Settings.CheckForNewMessages || !App.Settings.CheckForNewMessagesInBackground)
            {
                Console.WriteLine("SyncWorker: DONE (background sync disabled)");
                App.AccountManager.Logger?.Invoke("SyncWorker: DONE (background sync disabled)");
                return Result.InvokeSuccess();
            }

            try
            {
                // DoWork is synchronous, so the task is waited on here; if no delegate is set, the
                // null-conditional chain skips the call and the work counts as successful.
                proxy.SynchronizeAsync?.Invoke()
                    .ConfigureAwait(false)
                    .GetAwaiter()
                    .GetResult();
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("SyncWorker: Sync cancelled");
                App.AccountManager.Logger?.Invoke("SyncWorker: Sync cancelled");
                return Result.InvokeRetry();
            }
            catch (Exception ex)
            {
                Console.WriteLine("SyncWorker: Exception " + ex);
                App.AccountManager.Logger?.Invoke("SyncWorker: Exception " + ex);
                return Result.InvokeRetry();
            }

            Console.WriteLine("SyncWorker: DONE");
            App.AccountManager.Logger?.Invoke("SyncWorker: DONE");
            return Result.InvokeSuccess();
        }

		private class SyncWorkerProxy : ISyncWorkerProxy
		{
			public Func<Task> SynchronizeAsync { get; set; }
		}
	}
}
