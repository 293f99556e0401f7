/*
 * Tests pausing and rewinding the camera stream. Stop must halt frame delivery, Reset must rewind
 * the camera file, and Start must resume from its first frame. Stop and Reset both require
 * initialization.
 */
using System.Threading;
using DalteTor.Net.Exceptions;
using DalteTor.Net.Interop.Types;
using Xunit;

namespace DalteTor.Net.Tests
{
    public class TrackingTests
    {
        [Fact]
        public void StopSuspendsFramesResetRestartsTheCameraFileAndStartResumes()
        {
            var frames = new ColorFrames();
            Camera.Use(Camera.RgbFrameSize, 100, 5, 200);
            using (var generator = new Generator(DALTETOR_RANGE_e.DALTETOR_RANGE_FULL))
            {
                Assert.Throws<NotInitializedException>(() => generator.Stop());
                Assert.Throws<NotInitializedException>(() => generator.Reset());
                generator.Initialize(PlatformType.MonoMac);
                generator.ColorImageFrameReady += frames.OnFrame;
                // Spins until the first file frame (value 100) arrives, so the stream has a known
                // position.
                while (frames.Next().Item2[0] != 100) { }

                generator.Stop();
                // Waits for frames already in flight, drains them, then waits a further second and
                // requires that nothing new arrived.
                Thread.Sleep(100);
                while (frames.Received.TryTake(out _)) { }
                Thread.Sleep(1000);
                Assert.Empty(frames.Received);

                generator.Reset();
                generator.Start();
                // After Reset, the first frame delivered is the file's first frame again.
                Assert.Equal(Camera.Frame(100), frames.Next().Item2);
            }
        }
    }
}
