using DalteTor.Net.BaseTypes;

namespace DalteTor.Net.ColorImage
{
    public sealed class ColorImageFrameReadyEventArgs : FrameReadyEventArgsBase<ColorImageStream, FrameKey, ColorImage>
    {
        internal ColorImageFrameReadyEventArgs(ColorImageStream stream, FrameKey frameKey, long timestamp, bool isValid)
            : base(stream, frameKey, timestamp, isValid)
        {
        }

        /// <summary>
        /// Create always yields valid args. CreateInvalid yields a null stream, FrameKey.Invalid,
        /// timestamp 0 and IsValid false, so OpenFrame returns null without touching the stream.
        /// </summary>
        internal static ColorImageFrameReadyEventArgs Create(ColorImageStream stream, FrameKey frameKey, long timestamp)
        {
            return new ColorImageFrameReadyEventArgs(stream, frameKey, timestamp, true);
        }

        internal static ColorImageFrameReadyEventArgs CreateInvalid()
        {
            return new ColorImageFrameReadyEventArgs(null, FrameKey.Invalid, 0, false);
        }

        /// <summary>
        /// Opens a <see cref="ColorImageFrame"/>. The frame is valid only within the scope of the handler
        /// function. If the handler holds any reference to the frame after returning, the frame
        /// will <b>not</b> be valid and accessing it could cause an exception.
        /// </summary>
        /// <returns>The opened <see cref="ColorImageFrame"/> to use with the <see cref="FrameReadyEventArgsBase{TStream, TKey, TData}.Stream"/>. If no <see cref="ColorImageFrame"/> is available, a null value will be returned.</returns>
        /// <remarks>
        /// After returning, invalidates the frame, so all references to data and objects that
        /// belong to it are invalid. To access the frame from outside the handler method, use
        /// <see cref="ColorImageFrame.Create"/>.
        /// </remarks>
        /// <example>
        /// The following example demonstrates use of the <c>OpenFrame()</c> methods.
        /// <code>private void AllFramesReadyHandler(object sender, AllFramesReadyEventArgs e)
        ///{    
        ///    using (ColorImageFrame colorFrame = e.OpenColorImageFrame()) 
        ///    {
        ///        // Copy frame data, if it exists, and use it later.
        ///        colorData = colorFrame.GetImage();
        ///    } 
        ///}
        ///</code>
        /// </example>
        public override IFrame<FrameKey, ColorImage> OpenFrame()
        {
            // Args built by CreateInvalid stop here and never reach ColorImageFrame.Create with a
            // null stream.
            if (!IsValid)
            {
                return null;
            }

            var tempFrame = ColorImageFrame.Create(Stream, FrameKey, Timestamp);

            // A failed create clears IsValid, so later OpenFrame calls on the same args return
            // null at once instead of retrying.
            if (tempFrame == null)
            {
                IsValid = false;
            }

            return tempFrame;
        }
    }
}
