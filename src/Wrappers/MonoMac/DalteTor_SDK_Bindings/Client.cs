using System;
using DalteTor.Net.Interop.Types;

namespace DalteTor.Net.Interop.Manager
{
    /// <summary>
    /// The engine's client calls: registering, enabling gestures and reading a client's frames.
    /// </summary>
    internal static class Client
    {
        internal static DALTETOR_ERROR_e RegisterManaged(Service.ManagedCallbackDelegate callback, out Int32 clientId)
        {
            return ClientInternalDll.DALTETOR_SDK_SERVICE_CLIENT_RegisterManaged(callback, out clientId);
        }

        internal static DALTETOR_ERROR_e UnRegister(Int32 clientId)
        {
            return ClientInternalDll.DALTETOR_SDK_SERVICE_CLIENT_UnRegister(clientId);
        }

        internal static DALTETOR_ERROR_e AddGestures(Int32 clientId, Int32 gesturesNum, tagDALTETOR_MD_GESTURE_e[] gesturesIds)
        {
            return ClientInternalDll.DALTETOR_SDK_SERVICE_CLIENT_AddGestures(clientId, gesturesNum, gesturesIds);
        }

        internal static DALTETOR_ERROR_e RemoveGestures(Int32 clientId, Int32 gesturesNum, tagDALTETOR_MD_GESTURE_e[] gesturesIds)
        {
            return ClientInternalDll.DALTETOR_SDK_SERVICE_CLIENT_RemoveGestures(clientId, gesturesNum, gesturesIds);
        }

        /// <summary>
        /// Copies the client's oldest queued metadata record into <paramref name="metadata"/>;
        /// <paramref name="remainingMetadatasCount"/> gets how many records were queued, this one included (0: none was copied).
        /// </summary>
        internal static DALTETOR_ERROR_e GetMetadata(Int32 clientId, byte[] metadata, ref Int32 remainingMetadatasCount)
        {
            return ClientInternalDll.DALTETOR_SDK_SERVICE_CLIENT_GetMetadata(clientId, metadata, ref remainingMetadatasCount);
        }

        internal static DALTETOR_ERROR_e GetLastImageEx(Byte[] image, out UInt32 frameId, out UInt32 timestamp)
        {
            return ClientInternalDll.DALTETOR_SDK_SERVICE_CLIENT_GetLastImageEx(image, out frameId, out timestamp);
        }

        /// <summary>
        /// Gets the warnings of the newest frame; <paramref name="warningsCount"/> gives the room in <paramref name="warnings"/> and gets their number.
        /// </summary>
        internal static DALTETOR_ERROR_e GetLatestWarnings(DALTETOR_WARNING_e[] warnings, ref Int32 warningsCount)
        {
            return ClientInternalDll.DALTETOR_SDK_SERVICE_CLIENT_GetLatestWarnings(warnings, ref warningsCount);
        }
    }
}
