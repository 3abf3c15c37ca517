/*
 * Wraps the callback-based subfolder synchronization in an awaitable task. The work runs on the
 * thread pool, and its completion status settles a shared TaskCompletionSource that the caller
 * awaits.
 */
using RenriVel.Commands;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Synchronization;
using Task = System.Threading.Tasks.Task;

public static class FolderSynchronizerExtensions
{
	public static async Task SynchronizeSubfoldersAsync(this IFolderSynchronizer synchronizer,
		Folder folder, SynchronizationPriority priority, CancellationToken cancellationToken = default)
	{
		TaskCompletionSource tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
		// Cancelling the token ends only the await; the started synchronization keeps running, and
		// its later TrySet calls are ignored.
		using (cancellationToken.Register(() => tcs.TrySetCanceled()))
		{
			_ = Task.Run(() => synchronizer.SynchronizeSubfolders(folder, priority, e =>
			{
				switch (e.CompletionStatus)
				{
					case CompletionStatus.RanToCompletion: tcs.TrySetResult(); break;
					case CompletionStatus.Aborted: tcs.TrySetCanceled(); break;
					case CompletionStatus.Faulted:
						// A fault reported without an exception still faults the task, using a
						// substitute exception.
						tcs.TrySetException(e.Exception ?? new Exception("Exception was null"));
						break;
				}
			}));

			await tcs.Task.ConfigureAwait(false);
		}
	}
}
