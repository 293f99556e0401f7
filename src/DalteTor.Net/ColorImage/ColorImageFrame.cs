using System;
using DalteTor.Net.BaseTypes;

namespace DalteTor.Net.ColorImage
{
    /// <summary>
    /// An opened colour frame: holds its entry of the stream's pool until disposed.
    /// </summary>
    public sealed class ColorImageFrame : IFrame<FrameKey, ColorImage>
    {
        private readonly DataPool<FrameKey, ColorImage> _dataPool;
        private DataPool<FrameKey, ColorImage>.Entry _entry;

        private ColorImageFrame(DataPool<FrameKey, ColorImage> dataPool, DataPool<FrameKey, ColorImage>.Entry entry)
        {
            _dataPool = dataPool;
            _entry = entry;
        }

        /// <summary>
        /// Opens the frame of the key, or returns null when the stream's pool no longer holds it.
        /// </summary>
        public static ColorImageFrame Create(ColorImageStream stream, FrameKey frameKey, long timestamp)
        {
            var entry = stream.DataPool.Hold(frameKey);
            return entry == null ? null : new ColorImageFrame(stream.DataPool, entry);
        }

        public ColorImage Data
        {
            get { return _entry.Value; }
        }

        /// <summary>
        /// Returns a copy of the image bytes.
        /// </summary>
        public byte[] GetImage()
        {
            return (byte[])_entry.Value.Image.Clone();
        }

        public void Dispose()
        {
            if (_entry != null)
            {
                _dataPool.Release(_entry);
                _entry = null;
            }
        }
    }
}
