using System.Linq;

namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// A fixed number of entries, reused from the oldest: an entry that an open frame holds is not handed out for update.
    /// </summary>
    internal class DataPool<TKey, TValue>
    {
        internal class Entry
        {
            public TKey Key { get; set; }

            public TValue Value { get; set; }

            // 0 while the entry is unpublished or checked out, else the order of its check-in
            internal long Order;
            /// <summary>
            /// Number of open frames holding this entry; while above zero the entry is never
            /// checked out for update.
            /// </summary>
            internal int Holds;
        }

        /// <summary>
        /// Order and Holds are read and written only under the lock on this array.
        /// </summary>
        private readonly Entry[] _entries;
        private long _lastOrder;

        public DataPool(int depth)
        {
            _entries = Enumerable.Range(0, depth).Select(i => new Entry()).ToArray();
        }

        /// <summary>
        /// The newest published entry, or null.
        /// </summary>
        public Entry Latest
        {
            get
            {
                lock (_entries)
                {
                    // Entries with Order 0 are skipped, so an entry being written is never
                    // returned.
                    return _entries.Where(e => e.Order > 0).OrderByDescending(e => e.Order).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Takes the oldest entry that no open frame holds; it is unpublished until checked in.
        /// </summary>
        public Entry CheckOutFreeEntryForUpdate()
        {
            lock (_entries)
            {
                // Order 0 sorts first, so an unpublished entry is reused before any published one;
                // First throws when every entry is held.
                var entry = _entries.Where(e => e.Holds == 0).OrderBy(e => e.Order).First();
                entry.Order = 0;
                return entry;
            }
        }

        /// <summary>
        /// Publishes an updated entry as the newest.
        /// </summary>
        public void CheckInEntryForUpdate(Entry entry)
        {
            lock (_entries)
            {
                // Pre-increment makes the first order 1, keeping 0 for unpublished entries.
                entry.Order = ++_lastOrder;
            }
        }

        /// <summary>
        /// Holds the newest published entry of the key until <see cref="Release"/>, or returns null when there is none.
        /// </summary>
        public Entry Hold(TKey key)
        {
            lock (_entries)
            {
                // The static Equals also matches null keys.
                var entry = _entries.Where(e => e.Order > 0 && Equals(e.Key, key)).OrderByDescending(e => e.Order).FirstOrDefault();
                if (entry != null)
                {
                    entry.Holds++;
                }
                return entry;
            }
        }

        public void Release(Entry entry)
        {
            lock (_entries)
            {
                // Must pair with exactly one Hold that returned this entry.
                entry.Holds--;
            }
        }
    }
}
