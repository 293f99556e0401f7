/*
 * Checks the values derived for a 640x480 RGBA8888 image and the refusal of an unknown resolution.
 */
using System;
using Xunit;

namespace DalteTor.Net.Tests
{
    public class ImageInfoTests
    {
        [Fact]
        public void DescribesAnRgbaImageAndRefusesAnUnknownResolution()
        {
            var info = new ImageInfo(ImageResolution.Resolution640x480, ImageInfo.ImageFormat.RGBA8888);

            Assert.Equal(640, info.Width);
            Assert.Equal(480, info.Height);
            // The stride is 640 pixels × 4 bytes = 2560, and the image size is 2560 × 480 =
            // 1228800.
            Assert.Equal(2560, info.Stride);
            Assert.Equal(32, info.BitsPerPixel);
            Assert.Equal(0x41424752u, info.FourCC);
            Assert.Equal(1228800, info.ImageSize);
            int width, height;
            // Casting 99 to the enum yields a value outside the known resolutions, which must
            // throw.
            Assert.Throws<InvalidOperationException>(() => ImageInfo.ResolutionToWidthHeight((ImageResolution)99, out width, out height));
        }
    }
}
