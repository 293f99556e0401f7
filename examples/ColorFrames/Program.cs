/*
 * Opens a generator over the full range and prints one line per colour frame until the requested
 * count (default 10) has arrived, then shuts down. A second argument "poll" switches the shared
 * settings to polling first. The frame handler signals a countdown that the main thread waits on.
 */
using System;
using System.Linq;
using System.Threading;
using DalteTor.Net;
using DalteTor.Net.Interop.Types;
using DalteTor.Net.Patterns;

// Prints one line per colour frame of the camera: dotnet run --project examples/ColorFrames -- <count> [poll]
int count = args.Length > 0 ? int.Parse(args[0]) : 10;
if (args.Length > 1 && args[1] == "poll")
{
    // Must be set before Initialize, which reads the policy.
    SingletonBase<Properties>.Instance.StreamingPolicy = StreamingPolicy.POLL;
}
var done = new CountdownEvent(count);
using (var generator = new Generator(DALTETOR_RANGE_e.DALTETOR_RANGE_FULL))
{
    generator.Initialize(PlatformType.MonoMac);
    generator.ColorImageFrameReady += (sender, e) =>
    {
        using (var frame = e.OpenFrame())
        {
            // Frames after the count is reached are skipped, because Signal on a set
            // CountdownEvent throws.
            if (frame == null || done.IsSet)
            {
                return;
            }
            Console.WriteLine("frame {0} at {1} ms: {2} bytes, warnings [{3}], first bytes {4}",
                e.FrameKey.FrameNumberKey, e.Timestamp, frame.Data.Image.Length, string.Join(", ", frame.Data.Warnings),
                BitConverter.ToString(frame.Data.Image, 0, 8));
            done.Signal();
        }
    };
    done.Wait();
    generator.Shutdown();
}
