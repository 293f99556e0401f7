using System.Linq;
using DalteTor.Net.BaseTypes;
using DalteTor.Net.Interop.Manager;
using DalteTor.Net.Interop.Types;
using DalteTor.Net.Patterns;

namespace DalteTor.Net.ColorImage
{
    /// <summary>
    /// Joins the <see cref="ColorImageStream"/> to the ColorImageFrameReady event; it is also the stream's frame helper.
    /// </summary>
    internal class ColorImageStreamer : IStreamer<FrameKey>, IFrameStateHelper<FrameKey>
    {
        private const int MAX_WARNINGS = 8;

        private readonly GeneratorBase _generator;
        private readonly ColorImageStream _stream;
        private readonly ThreadSafeHandlerList<ColorImageFrameReadyEventArgs> _handler = new ThreadSafeHandlerList<ColorImageFrameReadyEventArgs>();
        private ColorImageFrameReadyEventArgs _args;
        // the engine's image is read here, then copied into the stream's pool
        private byte[] _image = new byte[0];

        internal ColorImageStreamer(GeneratorBase generator)
        {
            _generator = generator;
            _stream = new ColorImageStream(generator);
        }

        public ThreadSafeHandlerList<ColorImageFrameReadyEventArgs> Handler
        {
            get { return _handler; }
        }

        public IStream Stream
        {
            get { return _stream; }
        }

        public IFrameStateHelper<FrameKey> FrameHelper
        {
            get { return this; }
        }

        public bool HasInvocations
        {
            get { return HasInternalInvocations || _handler.HasHandlers; }
        }

        public bool HasInternalInvocations { get; set; }

        public bool IsReadyForSetArgs
        {
            get { return _args == null; }
        }

        public long MostRecentTimestamp { get; private set; }

        public FrameKey MostRecentFrameKey { get; private set; }

        /// <summary>
        /// Reads the engine's newest image and its warnings into the stream's pool and readies the frame's args.
        /// An engine error leaves no frame: this runs on the generator's thread.
        /// </summary>
        public void FetchFrame()
        {
            if (_image.Length != _stream.StreamImageInfo.ImageSize)
            {
                _image = new byte[_stream.StreamImageInfo.ImageSize];
            }
            // the warnings belong to the image only when the engine was at the signalled frame before and after them;
            // when it has moved on, or its frame was fetched already, the next signal brings the newer frame
            long signalledFrameNumber = _generator.Cache.Latest.Key;
            if (signalledFrameNumber == MostRecentFrameKey.FrameNumberKey)
            {
                return;
            }
            var warnings = new DALTETOR_WARNING_e[MAX_WARNINGS];
            int warningsCount = warnings.Length;
            if (Client.GetLatestWarnings(warnings, ref warningsCount) != DALTETOR_ERROR_e.DALTETOR_ERROR_OK)
            {
                return;
            }
            uint frameId, timestamp;
            if (Client.GetLastImageEx(_image, out frameId, out timestamp) != DALTETOR_ERROR_e.DALTETOR_ERROR_OK ||
                frameId != signalledFrameNumber)
            {
                return;
            }
            var frameKey = new FrameKey { FrameNumberKey = frameId };
            _stream.StoreColorImageData(frameKey, timestamp,
                new Tuple<byte[], ImageWarnings>(_image, new ImageWarnings(warnings.Take(warningsCount).ToList())));
            MostRecentFrameKey = frameKey;
            MostRecentTimestamp = timestamp;
            _args = ColorImageFrameReadyEventArgs.Create(_stream, frameKey, timestamp);
        }

        public bool IsCandidateForInvoke(long minTimestamp, FrameKey minFrameKey)
        {
            return _args != null && (MostRecentTimestamp < minTimestamp ||
                MostRecentTimestamp == minTimestamp && MostRecentFrameKey.FrameNumberKey < minFrameKey.FrameNumberKey);
        }

        public void Invoke(object sender)
        {
            var args = _args;
            _args = null;
            _handler.Invoke(sender, args);
            args.IsValid = false;
        }
    }
}
