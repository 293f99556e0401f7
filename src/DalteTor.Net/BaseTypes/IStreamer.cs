namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// Joins a stream to its event: fetches the stream's frames and hands them to the frame helper.
    /// </summary>
    internal interface IStreamer<TKey>
    {
        IStream Stream { get; }

        /// <summary>
        /// Receives the frames that FetchFrame reads, keyed by TKey.
        /// </summary>
        IFrameStateHelper<TKey> FrameHelper { get; }

        /// <summary>
        /// True when the event has handlers, or the AllFramesReady event needs the stream.
        /// </summary>
        bool HasInvocations { get; }

        /// <summary>
        /// The AllFramesReady part of HasInvocations; it keeps the stream needed when its own event
        /// has no handlers.
        /// </summary>
        bool HasInternalInvocations { get; set; }

        /// <summary>
        /// Reads the engine's newest frame for the stream and readies it for the handlers.
        /// </summary>
        void FetchFrame();
    }
}
