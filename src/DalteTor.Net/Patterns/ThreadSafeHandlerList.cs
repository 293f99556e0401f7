/*
 * Keeps the handlers of one event in a ThreadSafeList and calls them in turn on Invoke. Because
 * enumeration walks a snapshot, a handler that is added or removed during Invoke takes effect only
 * on the next call.
 */
using System;

namespace DalteTor.Net.Patterns
{
    /// <summary>
    /// The handlers of one event, invoked in the order they were added.
    /// </summary>
    internal class ThreadSafeHandlerList<TArgs> : IDisposable where TArgs : EventArgs
    {
        private readonly ThreadSafeList<EventHandler<TArgs>> _handlers = new ThreadSafeList<EventHandler<TArgs>>();

        public bool HasHandlers
        {
            get { return _handlers.Count > 0; }
        }

        public void AddHandler(EventHandler<TArgs> handler)
        {
            _handlers.Add(handler);
        }

        public void RemoveHandler(EventHandler<TArgs> handler)
        {
            _handlers.Remove(handler);
        }

        public void Invoke(object sender, TArgs args)
        {
            // A handler that throws stops the remaining handlers from running.
            foreach (var handler in _handlers)
            {
                handler(sender, args);
            }
        }

        public void Dispose()
        {
            _handlers.Clear();
        }
    }
}
