using System;
using System.IO;
using System.Security.AccessControl;
using System.Threading;
using System.Runtime.InteropServices;

using Foundation;

namespace Replace
{
	/// <summary>
	/// A <see cref="Mutex"/>-like mutex that is backed by a file instead of kernel objects (which aren't available on unix based systems).
	/// </summary>
	/// <remarks>
	/// Note that this does NOT mimic <see cref="Mutex.WaitAll(Mutex[])"/>.
	/// </remarks>
	public class FileLock : IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the Replace.FileLock class with a Boolean value indicating
		/// whether the calling thread should have initial ownership of the mutex, a string that is the
		/// name of the mutex, and a Boolean value that, when the call returns, indicates whether the
		/// calling thread was granted initial ownership of the mutex.
		/// </summary>
		public FileLock(bool initiallyOwned, string name, out bool createdNew, MutexSecurity security = null)
		{
			var fileDir = Path.GetTempPath();
			// Backslashes become underscores so a Windows-style mutex name such as "Global\x"
			// stays a single file name inside the temp folder.
			this.path = Path.Combine(fileDir, name.Replace('\\', '_'));

			var attributes = new Foundation.NSFileAttributes();
			// 511 is octal 777, so other users' processes can create and open lock files in this
			// folder too.
			attributes.PosixPermissions = (short?)511;

			var manager = Foundation.NSFileManager.DefaultManager;
			Foundation.NSError error;
			if (!manager.FileExists(fileDir))
			{
				manager.CreateDirectory(fileDir, true, attributes, out error);
			}
			else
			{
				manager.SetAttributes(attributes, fileDir, out error);
			}

			// We want to test whether we successfully created/obtained the file
			if (initiallyOwned)
			{
				this.TryCreateAndLockStream();
			}

			// Without initial ownership no attempt is made, so createdNew is always false.
			createdNew = this.locked;
		}

		/// <summary>
		/// Makes the calling thread wait until it can get control over this <see cref="FileLock"/>, specifying an integer value for the time-out and the interval between attempts.
		/// </summary>
		public virtual bool WaitOne(int millisecondsTimeout, bool exitContext, int pollingInterval = 100)
		{
			// A negative timeout waits forever. With 250 ms and the default 100 ms interval,
			// attempts happen at about 0, 100, 200 and 300 ms before returning false.
			var stopAfter = millisecondsTimeout >= 0 ? DateTime.UtcNow.AddMilliseconds(millisecondsTimeout) : DateTime.MaxValue;
			while (true)
			{
				if (this.TryCreateAndLockStream())
				{
					return true;
				}

				if (DateTime.UtcNow >= stopAfter)
				{
					return false;
				}

				Thread.Sleep(pollingInterval);
			}
		}

		/// <summary>
		/// Releases all resources held by this <see cref="FileLock"/>.
		/// </summary>
		public virtual void Close()
		{
			if (this.stream != null)
			{
				if (this.locked)
				{
					// Unlock only when the lock was taken; the stream may be open after a failed
					// attempt.
					this.stream.Unlock(0L, 1L);
				}
				this.stream.Close();
				this.stream = null;
				this.locked = false;
			}
		}

		/// <summary>
		/// Attempts to create and lock the file.
		/// </summary>
		/// <remarks>
		/// When successful, both the instance variables <see cref="stream"/> and <see cref="locked"/> will be set accordingly.
		/// If the latter is true, the file is also locked and therefore held by this instance.
		/// </remarks>
		/// <returns><code>true</code> if successful, <code>false</code> otherwise.</returns>
		protected bool TryCreateAndLockStream()
		{
			try
			{
				if (this.stream == null)
				{
					// The stream is kept open between failed attempts so polling reuses one
					// handle; OpenOrCreate lets any process create the file first.
					this.stream = new FileStream(this.path, FileMode.OpenOrCreate);
				}
				// Locking one byte is enough because every instance of this lock locks the same
				// byte 0 of the same file; a second process gets an IOException until the holder
				// unlocks or closes.
				this.stream.Lock(0, 1); // We only lock the very first byte
				return (this.locked = true);
			}
			catch
			{
				// Any failure, including a held lock or an unopenable path, reads as "not
				// acquired"; callers cannot tell the two apart.
				return false;
			}
		}

		/// <summary>
		/// Releases all resources held by this <see cref="FileLock"/>.
		/// </summary>
		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Holds the path of the file that is locked / created (or attempted).
		/// </summary>
		protected string path;

		/// <summary>
		/// Holds the <see cref="FileStream"/> that is locked / created (or attempted).
		/// </summary>
		protected FileStream stream;

		/// <summary>
		/// Holds whether this instance holds the lock (which means that the file itself is locked).
		/// </summary>
		protected bool locked;
	}
}
