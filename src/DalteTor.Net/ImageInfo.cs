using System;

namespace DalteTor.Net
{
    public class ImageInfo
    {
        public enum ImageFormat
        {
            RGB888 = 0,
            RGBA8888 = 1,
        };

        /// <summary>
        /// Stays 0 until SetFormatParams runs. Both constructors call it before computing Stride;
        /// reversing that order would make Stride 0.
        /// </summary>
        int _bytesPerPixel = 0;


        /// <summary>
        /// Gets the image format.
        /// </summary>
        /// <value>
        /// A <see cref="ImageInfo.ImageFormat"/> value.
        /// </value>
        public ImageFormat Format { get; private set; }

        /// <summary>
        /// Gets the image FourCC code.
        /// </summary>
        /// <value>
        /// A UInt32 value.
        /// </value>
        public uint FourCC { get; private set; }

        /// <summary>
        /// Gets the frame height, in pixels.
        /// </summary>
        /// <value>
        /// A Int32 value.
        /// </value>
        public Int32 Height { get; private set; }

        /// <summary>
        /// Gets the frame width, in pixels.
        /// </summary>
        /// <value>
        /// A Int32 value.
        /// </value>
        public Int32 Width { get; private set; }

        /// <summary>
        /// Gets the stride, in bytes.
        /// </summary>
        /// <value>
        /// A Int32 value.
        /// </value>
        public Int32 Stride { get; private set; }

        /// <summary>
        /// Gets the size of pixel (number in bits).
        /// </summary>
        /// <value>
        /// A Int32 value.
        /// </value>
        public Int32 BitsPerPixel { get; private set; }
        /// <summary>
        /// Gets the size of actual image (number of bytes).
        /// </summary>
        /// <value>
        /// A Int32 value.
        /// </value>
        public Int32 ImageSize
        {
            get
            {
                // Stride is not used here. 640x480 RGB888 gives 640*480*3 = 921600 bytes; RGBA8888
                // gives 1228800.
                return Height * Width * _bytesPerPixel;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DalteTor.Net.ImageInfo"/> class.
        /// </summary>
        public ImageInfo()
        {
            int height, width;
            // Default layout is 640x480 RGB888.
            ResolutionToWidthHeight(ImageResolution.Resolution640x480, out width, out height);

            Width = width;
            Height = height;
            SetFormatParams(ImageFormat.RGB888);
            // No row padding: 640 * 3 = 1920 bytes per row for RGB888.
            Stride = width * _bytesPerPixel;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DalteTor.Net.ImageInfo"/> class.
        /// </summary>
        /// <param name="resolution">Resolution.</param>
        /// <param name="format">Format.</param>
        public ImageInfo(ImageResolution resolution, ImageFormat format)
        {
            int height, width;
            // Throws InvalidOperationException for any resolution other than 640x480.
            ResolutionToWidthHeight(resolution, out width, out height);

            Width = width;
            Height = height;
            SetFormatParams(format);
            Stride = width * _bytesPerPixel;
        }

        /// <summary>
        /// Sets the format params.
        /// </summary>
        /// <param name="format">Format.</param>
        private void SetFormatParams(ImageFormat format)
        {
            Format = format;
            switch (format)
            {
                case ImageFormat.RGBA8888:
                    FourCC = CharsToFourCC('R', 'G', 'B', 'A');
                    BitsPerPixel = 32;
                    _bytesPerPixel = 4;
                    break;
                case ImageFormat.RGB888:
                // Unlisted formats get RGB888 values, but Format still holds the value passed in.
                default:
                    // RGB888 carries no FourCC code.
                    FourCC = 0;
                    BitsPerPixel = 24;
                    _bytesPerPixel = 3;
                    break;
            }
        }

        /// <summary>
        /// Chars to four cc.
        /// </summary>
        /// <returns>The to four cc.</returns>
        /// <param name="ch0">Ch0.</param>
        /// <param name="ch1">Ch1.</param>
        /// <param name="ch2">Ch2.</param>
        /// <param name="ch3">Ch3.</param>
        private uint CharsToFourCC(char ch0, char ch1, char ch2, char ch3)
        {
            // ch0 lands in the low byte. 'R','G','B','A' gives 0x41424752. Each char must fit in 8
            // bits, or it overlaps the next byte.
            return (((uint)(ch0)) | 
                    (((uint)(ch1)) << (1 * 8)) |
                    (((uint)(ch2)) << (2 * 8)) |
                    (((uint)(ch3)) << (3 * 8)));
        }
        /// <summary>
        /// Converts the resolution to width height.
        /// </summary>
        /// <param name="resolution">Resolution.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        static public void ResolutionToWidthHeight(ImageResolution resolution, out int width, out int height)
        {
            // Resolution640x480 is the only mapped value; everything else throws.
            switch (resolution)
            {
                case ImageResolution.Resolution640x480:
                    width = 640;
                    height = 480;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
