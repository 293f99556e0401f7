/*
 * Covers the generator lifecycle, the mapping from engine error codes to exceptions, and the
 * failures Initialize and pre-initialization calls report. Camera.Use and Camera.UseNone set up
 * the camera before each Initialize. That setup decides which error is expected.
 */
using System.IO;
using DalteTor.Net.Exceptions;
using DalteTor.Net.Interop.Types;
using Xunit;

namespace DalteTor.Net.Tests
{
    public class EngineTests
    {
        [Fact]
        public void InitializeShutdownInitializeAgainAndDispose()
        {
            // Serves two frames, with values 10 and 20, at the normal RGB frame size.
            Camera.Use(Camera.RgbFrameSize, 10, 20);
            var generator = new Generator(DALTETOR_RANGE_e.DALTETOR_RANGE_FULL);

            generator.Initialize(PlatformType.MonoMac);
            Assert.True(generator.IsInitialized);
            generator.Shutdown();
            Assert.False(generator.IsInitialized);
            generator.Initialize(PlatformType.MonoMac);
            Assert.True(generator.IsInitialized);
            // Dispose alone must leave the generator uninitialized, with no Shutdown call before
            // it.
            generator.Dispose();
            Assert.False(generator.IsInitialized);
        }

        [Fact]
        public void EachEngineErrorIsItsException()
        {
            // The OK code must return without throwing.
            EngineErrorHandler.Handle(DALTETOR_ERROR_e.DALTETOR_ERROR_OK, "ok");
            Assert.Throws<GenericEngineErrorException>(() => EngineErrorHandler.Handle(DALTETOR_ERROR_e.DALTETOR_ERROR_GENERIC, "m"));
            Assert.Throws<CameraAbsentException>(() => EngineErrorHandler.Handle(DALTETOR_ERROR_e.DALTETOR_ERROR_NO_CAMERA, "m"));
            Assert.Throws<CameraBusyException>(() => EngineErrorHandler.Handle(DALTETOR_ERROR_e.DALTETOR_ERROR_CAMERA_BUSY, "m"));
            Assert.Throws<InvalidLicenseException>(() => EngineErrorHandler.Handle(DALTETOR_ERROR_e.DALTETOR_ERROR_INVALID_LICENSE, "m"));
            Assert.Throws<NotInitializedException>(() => EngineErrorHandler.Handle(DALTETOR_ERROR_e.DALTETOR_ERROR_NOT_INITIALIZED, "m"));
        }

        [Fact]
        public void InitializeAndCallsBeforeItRaiseTheEngineErrors()
        {
            using (var generator = new Generator(DALTETOR_RANGE_e.DALTETOR_RANGE_USER))
            {
                Camera.UseNone();
                // With no camera set up, Initialize fails and the generator stays uninitialized.
                Assert.Throws<CameraAbsentException>(() => generator.Initialize(PlatformType.MonoMac));
                Assert.False(generator.IsInitialized);
                Assert.Throws<NotInitializedException>(() => generator.Start());
                // Subscribing to the frame event also requires initialization, not only Start.
                Assert.Throws<NotInitializedException>(() => generator.ColorImageFrameReady += (sender, e) => { });

                // A frame size one byte short of RgbFrameSize must fail with the generic error,
                // not a camera error.
                Camera.Use(Camera.RgbFrameSize - 1, 10);
                Assert.Throws<GenericEngineErrorException>(() => generator.Initialize(PlatformType.MonoMac));
                Assert.False(generator.IsInitialized);

                Camera.Use(Camera.RgbFrameSize, 10);
                // Opening the camera file with FileShare.None makes the camera look busy to
                // Initialize.
                using (new FileStream(Camera.Path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    Assert.Throws<CameraBusyException>(() => generator.Initialize(PlatformType.MonoMac));
                }
                // After the file is released, the same generator can initialize despite its
                // earlier failures.
                generator.Initialize(PlatformType.MonoMac);
                Assert.True(generator.IsInitialized);
                using (var second = new Generator(DALTETOR_RANGE_e.DALTETOR_RANGE_FULL))
                {
                    // A second generator cannot take the camera while the first holds it. The
                    // first stays initialized.
                    Assert.Throws<CameraBusyException>(() => second.Initialize(PlatformType.MonoMac));
                }
                Assert.True(generator.IsInitialized);
            }
        }
    }
}
