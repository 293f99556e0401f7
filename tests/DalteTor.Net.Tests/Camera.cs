using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DalteTor.Net.ColorImage;
using DalteTor.Net.Interop.Types;
using Xunit;

// the tests share the one engine stand-in of the process
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalteTor.Net.Tests
{
    /// <summary>
    /// Camera files for the engine stand-in: frames each filled with one byte value.
    /// </summary>
    internal static class Camera
    {
        /// <summary>
        /// 640 × 480 pixels at 3 bytes each gives 921,600 bytes.
        /// </summary>
        public const int RgbFrameSize = 640 * 480 * 3;
        public static readonly string Path = System.IO.Path.Combine(AppContext.BaseDirectory, "camera.raw");

        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        /// <summary>
        /// Writes the camera file and points DALTETOR_CAMERA at it (the stand-in reads the native environment).
        /// </summary>
        public static void Use(int frameSize, params byte[] values)
        {
            File.WriteAllBytes(Path, values.SelectMany(v => Frame(v, frameSize)).ToArray());
            // Overwrite is 1, so each test replaces the previous test's camera.
            setenv("DALTETOR_CAMERA", Path, 1);
        }

        public static void UseNone()
        {
            // No file is ever written here, so the next Initialize finds no camera.
            setenv("DALTETOR_CAMERA", Path + ".absent", 1);
        }

        public static byte[] Frame(byte value, int size = RgbFrameSize)
        {
            return Enumerable.Repeat(value, size).ToArray();
        }
    }

    /// <summary>
    /// The frames that reach a ColorImageFrameReady handler.
    /// </summary>
    internal sealed class ColorFrames
    {
        public readonly BlockingCollection<Tuple<long, byte[], DALTETOR_WARNING_e[]>> Received = new BlockingCollection<Tuple<long, byte[], DALTETOR_WARNING_e[]>>();
        public ColorImageFrameReadyEventArgs LastArgs;

        public void OnFrame(object sender, ColorImageFrameReadyEventArgs e)
        {
            using (var frame = e.OpenFrame())
            {
                // Image and warnings are copied before the frame is disposed.
                Received.Add(Tuple.Create(e.FrameKey.FrameNumberKey, frame.Data.Image.ToArray(), frame.Data.Warnings.ToArray()));
            }
            // Kept so a test can check the args after the handler has returned.
            LastArgs = e;
        }

        public Tuple<long, byte[], DALTETOR_WARNING_e[]> Next()
        {
            Tuple<long, byte[], DALTETOR_WARNING_e[]> frame;
            // Fails the test after 5 s rather than blocking forever.
            Assert.True(Received.TryTake(out frame, 5000), "no frame within 5 s");
            return frame;
        }
    }
}
