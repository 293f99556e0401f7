namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// Holds the frame that a streamer fetched until its handlers are invoked.
    /// </summary>
    internal interface IFrameStateHelper<TKey>
    {
        /// <summary>
        /// True when no fetched frame waits for its handlers.
        /// </summary>
        bool IsReadyForSetArgs { get; }

        /// <summary>
        /// Timestamp of the waiting frame, compared across streams to pick the oldest.
        /// </summary>
        long MostRecentTimestamp { get; }

        /// <summary>
        /// Key of the waiting frame, passed along with its timestamp when comparing.
        /// </summary>
        TKey MostRecentFrameKey { get; }

        /// <summary>
        /// True when a fetched frame waits and is older than the given one, so it is invoked first.
        /// </summary>
        bool IsCandidateForInvoke(long minTimestamp, TKey minFrameKey);

        /// <summary>
        /// Invokes the handlers with the waiting frame, then invalidates its args.
        /// </summary>
        void Invoke(object sender);
    }
}
