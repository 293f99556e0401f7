/*
 * Checks AllFramesReady against a camera file of three frames, filled with 100, 5 and 200. Each
 * set opens its own colour frame, and removing either the AllFramesReady or the
 * ColorImageFrameReady handler leaves the other firing.
 */
using System.Collections.Concurrent;
using DalteTor.Net.AllFrames;
using DalteTor.Net.Interop.Types;
using Xunit;

namespace DalteTor.Net.Tests
{
    public class AllFramesTests
    {
        [Fact]
        public void EachSetOpensItsColourFrameAndRemovingEitherHandlerLeavesTheOther()
        {
            var sets = new BlockingCollection<byte[]>();
            System.EventHandler<AllFramesReadyEventArgs> onSet = (sender, e) =>
            {
                using (var colorFrame = e.OpenColorImageFrame())
                {
                    sets.Add(colorFrame.GetImage());
                }
            };
            var frames = new ColorFrames();
            Camera.Use(Camera.RgbFrameSize, 100, 5, 200);
            using (var generator = new Generator(DALTETOR_RANGE_e.DALTETOR_RANGE_FULL))
            {
                generator.Initialize(PlatformType.MonoMac);
                generator.AllFramesReady += onSet;
                byte[] image;
                Assert.True(sets.TryTake(out image, 5000));
                // Consecutive sets must differ in their first byte, so each is a new frame. Each
                // image must be entirely one of the three fill values.
                for (int i = 0; i < 4; i++)
                {
                    var previous = image[0];
                    Assert.True(sets.TryTake(out image, 5000));
                    Assert.NotEqual(previous, image[0]);
                    Assert.Contains(image[0], new byte[] { 100, 5, 200 });
                    Assert.Equal(Camera.Frame(image[0]), image);
                }

                generator.ColorImageFrameReady += frames.OnFrame;
                generator.AllFramesReady -= onSet;
                while (frames.Received.TryTake(out _)) { }
                // Once a colour frame arrives, any sets queued before removal are drained. A
                // second colour frame then shows that frames still flow while no set is added.
                frames.Next();
                while (sets.TryTake(out _)) { }
                frames.Next();
                Assert.Empty(sets);

                generator.AllFramesReady += onSet;
                generator.ColorImageFrameReady -= frames.OnFrame;
                // Stale sets are drained; then two fresh sets must arrive with no colour handler
                // attached.
                while (sets.TryTake(out _)) { }
                Assert.True(sets.TryTake(out image, 5000));
                Assert.True(sets.TryTake(out image, 5000));
            }
        }
    }
}
