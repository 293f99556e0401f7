using System;

namespace DalteTor.Net.Exceptions
{
    /// <summary>
    /// Exception Type in the case that there is an attempt to start DalteTor device manager, but the only
    /// one connect device is busy.
    /// Possible scenarios:
    /// Kinect Audio is using, and connected to its own USB.
    /// Another process hold it using DalteTor_manager.
    /// </summary>
    public class CameraBusyException : Exception
    {
        /// <summary>
        /// Carries only the message. EngineErrorHandler.Handle throws it for
        /// DALTETOR_ERROR_CAMERA_BUSY.
        /// </summary>
        public CameraBusyException(string msg) : base(msg)
        {
        }

    }
}
