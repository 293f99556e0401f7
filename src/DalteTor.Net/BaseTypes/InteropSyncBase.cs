using System;
using System.Threading;

namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// The locks that serialize a generator's or a stream's calls into the engine.
    /// </summary>
    public abstract class InteropSyncBase
    {
        private readonly object _commonDisposeLock = new object();
        // Dispose holds the write lock while Shutdown takes the upgradeable one: recursion must be allowed.
        private readonly ReaderWriterLockSlim _commonInitializeLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        protected object CommonDisposeLock
        {
            get { return _commonDisposeLock; }
        }

        protected ReaderWriterLockSlim CommonInitializeLock
        {
            get { return _commonInitializeLock; }
        }

        protected bool IsDisposed { get; set; }

        /// <summary>
        /// Holds the write lock until the result is disposed. Take it in a using block so an
        /// exception still releases it.
        /// </summary>
        protected IDisposable EnterWriteLock()
        {
            _commonInitializeLock.EnterWriteLock();
            return new LockScope(_commonInitializeLock, _commonInitializeLock.ExitWriteLock);
        }

        /// <summary>
        /// Returns the concrete LockScope so the holder can call UpgradeToWrite while it holds the
        /// upgradeable lock.
        /// </summary>
        protected LockScope EnterUpgradeableReadLock()
        {
            _commonInitializeLock.EnterUpgradeableReadLock();
            return new LockScope(_commonInitializeLock, _commonInitializeLock.ExitUpgradeableReadLock);
        }

        /// <summary>
        /// A held lock, released on Dispose.
        /// </summary>
        protected sealed class LockScope : IDisposable
        {
            private readonly ReaderWriterLockSlim _lock;
            private readonly Action _exit;

            internal LockScope(ReaderWriterLockSlim rwLock, Action exit)
            {
                _lock = rwLock;
                _exit = exit;
            }

            /// <summary>
            /// Upgrades a held upgradeable read lock to the write lock, until the result is disposed.
            /// </summary>
            public IDisposable UpgradeToWrite()
            {
                // Call this on the thread that holds the upgradeable lock. Only one thread can be
                // in upgradeable mode, so it waits only for readers to leave.
                _lock.EnterWriteLock();
                return new LockScope(_lock, _lock.ExitWriteLock);
            }

            /// <summary>
            /// Runs the exit that matches the enter. Dispose each scope once, on the thread that
            /// entered, or ReaderWriterLockSlim throws.
            /// </summary>
            public void Dispose()
            {
                _exit();
            }
        }
    }
}
