using System;
using System.Threading;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// The database lock of a repository, with SQLite's three levels: shared readers, one reserved
    /// holder (who may read alongside readers and later take the write lock) and an exclusive
    /// writer. Each level is taken with a using block; the same thread may take it again inside.
    /// </summary>
    public class ReaderWriterLockAlt
    {
        private readonly ReaderWriterLockSlim rwLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public IDisposable ReadLock()
        {
            this.rwLock.EnterReadLock();
            return new Releaser(this.rwLock.ExitReadLock);
        }

        public IDisposable ReservedLock()
        {
            this.rwLock.EnterUpgradeableReadLock();
            return new Releaser(this.rwLock.ExitUpgradeableReadLock);
        }

        public IDisposable WriteLock()
        {
            this.rwLock.EnterWriteLock();
            return new Releaser(this.rwLock.ExitWriteLock);
        }

        private sealed class Releaser : IDisposable
        {
            private Action? release;

            public Releaser(Action release)
            {
                this.release = release;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref this.release, null)?.Invoke();
            }
        }
    }
}
