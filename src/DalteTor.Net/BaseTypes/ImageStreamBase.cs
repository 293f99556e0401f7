/*
 * Base of an image stream. It reads its engine client id from the generator on each access and
 * keeps frames in a pool of poolDepth entries that opened frames hold. It flags new frames through
 * IsSignaled under POLL and through NextFrameEvent under PUSH. Subclasses supply the handled
 * gestures and enabling.
 */
using System.Threading;
using DalteTor.Net.Interop.Types;

namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// A stream of images of one generator, kept in a pool of frames.
    /// </summary>
    public abstract class ImageStreamBase<TKey, TData> : InteropSyncBase, IImageStream
    {
        private readonly IGenerator _generator;
        private readonly DataPool<TKey, TData> _dataPool;
        /// <summary>
        /// Starts unsignalled; as a ManualResetEvent, it stays set once set until it is reset.
        /// </summary>
        private readonly ManualResetEvent _nextFrameEvent = new ManualResetEvent(false);

        internal ImageStreamBase(IGenerator generator, int poolDepth)
        {
            _generator = generator;
            _dataPool = new DataPool<TKey, TData>(poolDepth);
        }

        internal DataPool<TKey, TData> DataPool
        {
            get { return _dataPool; }
        }

        protected int ClientID
        {
            get { return _generator.ClientID; }
        }

        public ImageInfo StreamImageInfo { get; set; }

        public bool IsEnabled { get; protected set; }

        public bool IsSignaled { get; set; }

        public ManualResetEvent NextFrameEvent
        {
            get { return _nextFrameEvent; }
        }

        public abstract tagDALTETOR_MD_GESTURE_e[] Handleables { get; }

        public abstract void Enable();

        public abstract void Disable();
    }
}
