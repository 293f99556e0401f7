using System;
using System.Runtime.InteropServices;

namespace DalteTor.Net.Interop.Types
{
    /// <summary>
    /// The engine's return codes.
    /// </summary>
    public enum DALTETOR_ERROR_e
    {
        DALTETOR_ERROR_OK = 0,
        DALTETOR_ERROR_GENERIC = 1,
        DALTETOR_ERROR_NO_CAMERA = 2,
        DALTETOR_ERROR_CAMERA_BUSY = 3,
        DALTETOR_ERROR_INVALID_LICENSE = 4,
        DALTETOR_ERROR_NOT_INITIALIZED = 5
    }

    /// <summary>
    /// The range a generator tracks: the user only, or the full (user and depth) range.
    /// </summary>
    public enum DALTETOR_RANGE_e
    {
        DALTETOR_RANGE_USER = 0,
        DALTETOR_RANGE_FULL = 1
    }

    /// <summary>
    /// The kinds of metadata (gestures) that a client enables and that a frame carries.
    /// </summary>
    public enum tagDALTETOR_MD_GESTURE_e
    {
        DALTETOR_MD_GESTURE_PREVIEW_IMAGE = 0
    }

    /// <summary>
    /// The warnings the engine reports on a frame.
    /// </summary>
    public enum DALTETOR_WARNING_e
    {
        DALTETOR_WARNING_TOO_DARK = 0,
        DALTETOR_WARNING_TOO_BRIGHT = 1
    }

    /// <summary>
    /// The image format handed to the engine, built from an <see cref="ImageInfo"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SImageInfo
    {
        public Int32 imageSize;
        public Int32 width;
        public Int32 height;
        public Int32 format;
        public Int32 bitsPerPixel;

        public SImageInfo(ImageInfo imageInfo)
        {
            imageSize = imageInfo.ImageSize;
            width = imageInfo.Width;
            height = imageInfo.Height;
            format = (Int32)imageInfo.Format;
            bitsPerPixel = imageInfo.BitsPerPixel;
        }
    }
}
