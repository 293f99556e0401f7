using DalteTor.Net.Interop.Types;

namespace DalteTor.Net.Exceptions
{
    internal static class EngineErrorHandler
    {
        /// <summary>
        /// Handles the specified return value and optionally raises an exception.
        /// </summary>
        /// <param name="returnValue">The return value.</param>
        /// <param name="msg">Additional return string.</param>
        internal static void Handle(DALTETOR_ERROR_e returnValue, string msg)
        {
            // Every code except DALTETOR_ERROR_OK throws. GENERIC and any unlisted code append the
            // raw code to the message, e.g. "Could not enable ColorImageStream errorCode= "
            // followed by the enum name.
            switch (returnValue)
            {
                //standard API return codes go here
                case DALTETOR_ERROR_e.DALTETOR_ERROR_NO_CAMERA:
                    throw new CameraAbsentException(msg);
                case DALTETOR_ERROR_e.DALTETOR_ERROR_CAMERA_BUSY:
                    throw new CameraBusyException(msg);
                case DALTETOR_ERROR_e.DALTETOR_ERROR_INVALID_LICENSE:
                    throw new InvalidLicenseException(msg);
                case DALTETOR_ERROR_e.DALTETOR_ERROR_NOT_INITIALIZED:
                    throw new NotInitializedException(msg);
                case DALTETOR_ERROR_e.DALTETOR_ERROR_GENERIC:
                default:
                    throw new GenericEngineErrorException(msg + " errorCode= " + returnValue);
                //success
                case DALTETOR_ERROR_e.DALTETOR_ERROR_OK:
                    // The only non-throwing path. Its place after default does not matter, since
                    // cases match by value, not order.
                    return;
            }
        }
    }
}
