using DalteTor.Net.BaseTypes;
using DalteTor.Net.ColorImage;
using DalteTor.Net.Patterns;

namespace DalteTor.Net.AllFrames
{
    /// <summary>
    /// Joins the newest frames of all streams to the AllFramesReady event; it is also its own frame helper.
    /// </summary>
    internal class AllFramesStreamer
    {
        private readonly GeneratorBase _generator;
        private readonly ThreadSafeHandlerList<AllFramesReadyEventArgs> _handler = new ThreadSafeHandlerList<AllFramesReadyEventArgs>();
        private FrameKey _lastFrameKey;
        private AllFramesReadyEventArgs _args;

        internal AllFramesStreamer(GeneratorBase generator)
        {
            _generator = generator;
        }

        public ThreadSafeHandlerList<AllFramesReadyEventArgs> Handler
        {
            get { return _handler; }
        }

        public bool HasInvocations
        {
            get { return _handler.HasHandlers; }
        }

        /// <summary>
        /// The stream whose frame completes a set: the colour stream.
        /// </summary>
        public IStream Stream
        {
            get { return _generator.ColorImageStreamer.Stream; }
        }

        public AllFramesStreamer FrameHelper
        {
            get { return this; }
        }

        /// <summary>
        /// Readies the args of the newest set of frames.
        /// </summary>
        /// <returns>True when a set other than the last one delivered (none at first) is ready.</returns>
        public bool FetchFrame()
        {
            var colorImageStreamer = _generator.ColorImageStreamer;
            var frameKey = colorImageStreamer.MostRecentFrameKey;
            if (frameKey.Equals(_lastFrameKey))
            {
                return false;
            }
            _lastFrameKey = frameKey;
            _args = new AllFramesReadyEventArgs((ColorImageStream)colorImageStreamer.Stream, frameKey, colorImageStreamer.MostRecentTimestamp);
            return true;
        }

        public AllFramesReadyEventArgs ResetAndReturnArgs()
        {
            var args = _args;
            _args = null;
            return args;
        }
    }
}
