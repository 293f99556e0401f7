/*
 * Guards a List with a lock on the list itself for every read and change. Enumeration copies the
 * items to an array under the lock and walks the copy outside it, so other threads may change the
 * list meanwhile without breaking an enumeration.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalteTor.Net.Patterns
{
    /// <summary>
    /// A list that threads may change while others enumerate it: each enumeration walks a copy.
    /// </summary>
    internal class ThreadSafeList<T> : IEnumerable<T>
    {
        private readonly List<T> _list = new List<T>();

        public int Count
        {
            get { lock (_list) { return _list.Count; } }
        }

        public void Add(T item)
        {
            lock (_list) { _list.Add(item); }
        }

        public void Remove(T item)
        {
            // Removes only the first equal item, and does nothing when the item is absent.
            lock (_list) { _list.Remove(item); }
        }

        public void Clear()
        {
            lock (_list) { _list.Clear(); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (_list) { return ((IEnumerable<T>)_list.ToArray()).GetEnumerator(); }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
