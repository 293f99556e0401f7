/*
 * Checks that a generator feeds camera frames to a ColorFrames handler in two sessions: first
 * initialized under the POLL streaming policy with an explicit 640x480 RGBA image description,
 * then, after Shutdown, re-initialized with defaults. Camera.Use sets the frame size and the
 * repeating frame values the camera serves. AssertFileFrames then pulls frames through frames.Next
 * and checks their numbers, contents and warnings.
 */
using System.Linq;
using DalteTor.Net.Interop.Types;
using DalteTor.Net.Patterns;
using Xunit;

namespace DalteTor.Net.Tests
{
    public class ColorFramesTests
    {
        private static readonly byte[] Values = { 100, 5, 200 };

        // the stand-in numbers frames from 1 and loops over the file: frame n is the file's frame (n - 1) % 3
        private static void AssertFileFrames(ColorFrames frames, int frameSize)
        {
            long last = 0;
            // Reads 20 frames, which cycles through the three values several times.
            for (int i = 0; i < 20; i++)
            {
                var frame = frames.Next();
                // For example, frame 4 maps to index (4 - 1) % 3 = 0, so value 100, and frame 2
                // maps to 5.
                var value = Values[(frame.Item1 - 1) % Values.Length];
                // Only strictly increasing numbers are required, so skipped frames are allowed.
                Assert.True(frame.Item1 > last);
                Assert.Equal(Camera.Frame(value, frameSize), frame.Item2);
                // Only the value 5 frame must carry TOO_DARK; the others must carry no warnings.
                Assert.Equal(value == 5 ? new[] { DALTETOR_WARNING_e.DALTETOR_WARNING_TOO_DARK } : new DALTETOR_WARNING_e[0], frame.Item3);
                last = frame.Item1;
            }
        }

        [Fact]
        public void TheHandlerGetsTheCameraFramesUnderPollThenPush()
        {
            var frames = new ColorFrames();
            using (var generator = new Generator(DALTETOR_RANGE_e.DALTETOR_RANGE_FULL))
            {
                Camera.Use(640 * 480 * 4, Values);
                SingletonBase<Properties>.Instance.StreamingPolicy = StreamingPolicy.POLL;
                try
                {
                    generator.Initialize(PlatformType.MonoMac, new ImageInfo(ImageResolution.Resolution640x480, ImageInfo.ImageFormat.RGBA8888));
                }
                finally
                {
                    // Properties is a process-wide singleton, so PUSH is restored even if
                    // Initialize throws, keeping the policy from leaking into later tests.
                    SingletonBase<Properties>.Instance.StreamingPolicy = StreamingPolicy.PUSH;
                }
                generator.ColorImageFrameReady += frames.OnFrame;
                AssertFileFrames(frames, 640 * 480 * 4);
                generator.ColorImageFrameReady -= frames.OnFrame;
                generator.Shutdown();

                Camera.Use(Camera.RgbFrameSize, Values);
                generator.Initialize(PlatformType.MonoMac);
                // Drains frames left over from the first session so the next checks see only
                // frames of the new size.
                while (frames.Received.TryTake(out _)) { }
                generator.ColorImageFrameReady += frames.OnFrame;
                AssertFileFrames(frames, Camera.RgbFrameSize);
                // Requires that the args kept after handling report invalid and yield no frame.
                Assert.True(frames.LastArgs.IsValid == false && frames.LastArgs.OpenFrame() == null);
            }
        }
    }
}
