/*
 * Provides the color preview image stream. Enable and Disable add or remove its single
 * preview-image gesture with the native client under the generator's client ID, and IsEnabled
 * tracks which state is active. StoreColorImageData copies incoming image bytes into a pooled
 * ColorImage entry for a given frame key. The generator's background loops check Handleables
 * against the latest cache entry to decide when this stream is signaled and should fetch a frame.
 */
using System;
using System.Collections.Generic;
using DalteTor.Net.BaseTypes;
using DalteTor.Net.Exceptions;
using DalteTor.Net.Interop.Manager;
using DalteTor.Net.Interop.Types;
using DalteTor.Net.Patterns;

namespace DalteTor.Net.ColorImage
{
    public class ColorImageStream : ImageStreamBase<FrameKey, ColorImage>
    {
        #region Consts

        internal const int COLOR_POOL_DEPTH = 17;
        #endregion

        #region Private readonly Fields

        /// <summary>
        /// This single entry is what Handleables returns and what Enable and Disable pass to the
        /// native client, with a count of 1.
        /// </summary>
        private tagDALTETOR_MD_GESTURE_e[] _gestureArray = new[] { tagDALTETOR_MD_GESTURE_e.DALTETOR_MD_GESTURE_PREVIEW_IMAGE };

        #endregion

        #region Ctor
        internal ColorImageStream(IGenerator generator): base(generator, COLOR_POOL_DEPTH)
        {
        }
        #endregion

        #region Public Methods

        public override void Enable()
        {
            // Repeated calls return here, so the gesture is not added a second time.
            if (IsEnabled)
            {
                return;
            }

            using (EnterWriteLock())
            {
                // Handle throws for any result other than OK, so IsEnabled stays false when
                // registration fails.
                EngineErrorHandler.Handle(Client.AddGestures(ClientID, Handleables.Length, Handleables), "Could not enable ColorImageStream");
                IsEnabled = true;
            }
        }

        public override void Disable()
        {
            if (!IsEnabled)
            {
                return;
            }

            // A failed removal throws before IsEnabled is cleared, so the stream stays marked as
            // enabled.
            EngineErrorHandler.Handle(Client.RemoveGestures(ClientID, Handleables.Length, Handleables), "Could not disable ColorImageStream");
            IsEnabled = false;
        }

        public override tagDALTETOR_MD_GESTURE_e[] Handleables
        {
            get
            {
                return _gestureArray;
            }
        }

        #endregion

        #region Internal Methods (for access by Generator)
        internal void StoreColorImageData(FrameKey frameKey, long timeStamp, DalteTor.Net.Patterns.Tuple<byte[], ImageWarnings> colorImageData)
        {
            // With null data nothing is stored and no pool entry is checked out.
            if (colorImageData == null)
            {
                return;
            }

            // The entry is checked out, filled and checked back in, so the pool keeps ownership of
            // its image buffer.
            DataPool<FrameKey, ColorImage>.Entry colorEntry = DataPool.CheckOutFreeEntryForUpdate();
            colorEntry.Key = frameKey;

            // in case the generator has changed the streamimageinfo
            if (colorEntry.Value == null || colorEntry.Value.Image.Length != colorImageData.Item1.Length)
            {
                // Pooled entries are reused, so a buffer is only reallocated when the byte length
                // changes, e.g. 640x480 RGB888 is 921600 bytes and RGBA8888 is 1228800.
                colorEntry.Value = new ColorImage(colorImageData.Item1.Length);
            }

            colorImageData.Item1.CopyTo(colorEntry.Value.Image, 0);
            colorEntry.Value.Warnings = colorImageData.Item2;

            DataPool.CheckInEntryForUpdate(colorEntry);
        }
        #endregion
    }
}
