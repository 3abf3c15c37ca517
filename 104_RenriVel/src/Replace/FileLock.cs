using System;
using System.IO;
using System.Threading;
using Foundation;

namespace Replace
{
	/// <summary>
	/// File lock thread synchronization mechanism.
	/// </summary>
	public class FileLock : IDisposable
	{
		/// <summary>
		/// Path to the lock file.
		/// </summary>
		protected string path;

		/// <summary>
		/// File access stream, null when the file doesn't exist.
		/// </summary>
		protected FileStream stream;

		/// <summary>
		/// Whether the lock has been acquired.
		/// </summary>
		protected bool locked;

		/// <summary>
		/// Creates the lock.
		/// </summary>
		/// <param name="initiallyOwned">Whether initially to acquire the lock.</param>
		/// <param name="name">Name of the lock.</param>
		/// <param name="createdNew">Whether initial ownership was granted.</param>
		/// <param name="security">Ignored.</param>
		public FileLock(bool initiallyOwned, string name, out bool createdNew, System.Security.AccessControl.MutexSecurity security = null)
		{
			var dir = Path.GetTempPath();
			// Backslashes would otherwise split the name into subdirectories, so the lock name
			// always maps to one file directly under the temporary directory.
			path = Path.Combine(dir, name.Replace('\\', '_'));

			var perms = new NSFileAttributes();
			// Replace: Granted permissions.
			perms.PosixPermissions = 511;

			// The temporary directory is opened to all users so that copies run by different users
			// can open the same lock file.
			NSFileManager manager = NSFileManager.DefaultManager;
			NSError error;
			if (!manager.FileExists(dir))
			{
				manager.CreateDirectory(dir, true, perms, out error);
			}
			else
			{
				manager.SetAttributes(perms, dir, out error);
			}

			if (initiallyOwned)
			{
				TryCreateAndLockStream();
			}

			// False whenever initial ownership was not requested or the byte lock could not be
			// taken.
			createdNew = locked;
		}

		/// <summary>
		/// Attempts to acquire the lock.
		/// </summary>
		/// <param name="millisecondsTimeout">Time to spend waiting in milliseconds.</param>
		/// <param name="exitContext">Ignored.</param>
		/// <param name="pollingInterval">Polling interval in milliseconds.</param>
		/// <returns>Whether the lock has been acquired.</returns>
		public virtual bool WaitOne(int millisecondsTimeout, bool exitContext, int pollingInterval = 100)
		{
			// A negative timeout waits forever; zero tries exactly once.
			DateTime endTime = millisecondsTimeout >= 0 ? DateTime.UtcNow.AddMilliseconds(millisecondsTimeout) : DateTime.MaxValue;
			while (true)
			{
				// The same open stream is reused on each attempt, so only the byte lock is
				// retried.
				if (TryCreateAndLockStream())
				{
					return true;
				}

				if (DateTime.UtcNow >= endTime)
				{
					return false;
				}

				// With the default interval a 1000 ms timeout makes about eleven attempts.
				Thread.Sleep(pollingInterval);
			}
		}

		/// <summary>
		/// Releases the lock but keeps it reusable.
		/// </summary>
		public virtual void Close()
		{
			if (stream != null)
			{
				if (locked)
				{
					// Unlocking is skipped when the lock was never acquired, since only the locked
					// byte range can be released.
					stream.Unlock(0, 1);
				}

				// The file is left on disk so that later waits and probes find the same path.
				stream.Close();
				stream = null;
			}
		}

		protected bool TryCreateAndLockStream()
		{
			try
			{
				if (stream == null)
				{
					stream = new FileStream(path, FileMode.OpenOrCreate);
				}

				// Only the first byte is locked; every copy must lock the same range for the
				// exclusion to hold.
				stream.Lock(0, 1);
				return locked = true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Tries opening an existing lock with the specified filename.
		/// </summary>
		/// <param name="name">The filename.</param>
		/// <param name="existingFileLock">Opened existing lock.</param>
		/// <returns>Returns true if an existing lock with the specified name has been opened.</returns>
		public static bool TryOpenExisting(string name, out FileLock existingFileLock)
		{
			existingFileLock = null;
			// Passing false only prepares the path and directory; no stream is opened here.
			FileLock fileLock = new FileLock(false, name, out _);

			FileStream fileStream;
			try
			{
				fileStream = new FileStream(fileLock.path, FileMode.Open);
			}
			catch (FileNotFoundException)
			{
				return false;
			}
			catch (IOException)
			{
				// Replace: File already locked. Return a failed lock as an opened existing lock.
				fileLock.locked = true;
				// The returned lock holds no stream, so closing it releases nothing held by the
				// other copy.
				return (existingFileLock = fileLock) != null;
			}

			try
			{
				fileStream.Lock(0, 1);
			}
			catch
			{
				// Replace: File already locked. Return a failed lock as an opened existing lock.
				fileStream.Dispose();
				fileLock.locked = true;
				return (existingFileLock = fileLock) != null;
			}

			// The probe took the lock itself, which means no other copy holds it, so it is
			// released at once and no lock is reported.
			fileStream.Unlock(0, 1);
			fileStream.Dispose();

			return false;
		}

		/// <inheritdoc />
		public void Dispose()
		{
			Close();
		}
	}
}
