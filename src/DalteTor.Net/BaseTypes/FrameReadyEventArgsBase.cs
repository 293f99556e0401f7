/*
 * Carries one frame's stream, key and timestamp to a frame-ready handler. Derived args supply
 * OpenFrame, which opens the frame's data as a disposable frame.
 */
using System;

namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// The args of a frame-ready event; invalid once the handler has returned.
    /// </summary>
    public abstract class FrameReadyEventArgsBase<TStream, TKey, TData> : EventArgs
    {
        protected FrameReadyEventArgsBase(TStream stream, TKey frameKey, long timestamp, bool isValid)
        {
            Stream = stream;
            FrameKey = frameKey;
            Timestamp = timestamp;
            IsValid = isValid;
        }

        public TStream Stream { get; private set; }

        public TKey FrameKey { get; private set; }

        public long Timestamp { get; private set; }

        /// <summary>
        /// The setter is internal so the library can mark the args invalid once the handlers have
        /// been invoked.
        /// </summary>
        public bool IsValid { get; internal set; }

        public abstract IFrame<TKey, TData> OpenFrame();
    }
}
