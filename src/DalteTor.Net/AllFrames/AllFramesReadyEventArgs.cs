using System;
using DalteTor.Net.BaseTypes;
using DalteTor.Net.ColorImage;

namespace DalteTor.Net.AllFrames
{
    /// <summary>
    /// The args of the AllFramesReady event: one set of frames.
    /// </summary>
    public class AllFramesReadyEventArgs : EventArgs
    {
        private readonly ColorImageStream _colorImageStream;
        private readonly FrameKey _colorFrameKey;
        private readonly long _colorTimestamp;

        internal AllFramesReadyEventArgs(ColorImageStream colorImageStream, FrameKey colorFrameKey, long colorTimestamp)
        {
            _colorImageStream = colorImageStream;
            _colorFrameKey = colorFrameKey;
            _colorTimestamp = colorTimestamp;
        }

        /// <summary>
        /// Opens the set's colour frame, or returns null when it is no longer available.
        /// </summary>
        public ColorImageFrame OpenColorImageFrame()
        {
            return ColorImageFrame.Create(_colorImageStream, _colorFrameKey, _colorTimestamp);
        }
    }
}
