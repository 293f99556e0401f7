/*
 * P/Invoke declarations for the service API, bound to "__Internal" so that Mono resolves every
 * entry point from the running executable rather than from a separate library. ClientInternalDll
 * covers per-client calls: registering a managed callback that yields a client ID, adding or
 * removing gesture subscriptions, and reading metadata, images, resolutions and warnings.
 * ServiceInternalDll covers the service lifecycle through Init, Start, Stop, Reset and Close. Each
 * call returns a DALTETOR_ERROR_e status code, and EngineErrorHandler.Handle turns codes other
 * than OK into typed exceptions.
 */
using System;
using DalteTor.Net.Interop.Types;

namespace DalteTor.Net.Interop.Manager
{
    class ClientInternalDll
    {
        /// <summary>
        /// The delegate is marshaled as a native function pointer that native code can call later.
        /// The managed delegate therefore has to stay referenced for as long as it is registered,
        /// or the collector may free it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_RegisterManaged")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_RegisterManaged([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.FunctionPtr)] Service.ManagedCallbackDelegate lpCallback, out Int32 clientId);

        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_UnRegister")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_UnRegister(Int32 clientId);

        /// <summary>
        /// gesturesNum must match the number of entries in gesturesIds; ColorImageStream passes
        /// Handleables.Length together with Handleables.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_EnableGestures")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_EnableGestures(Int32 clientId, Int32 gesturesNum, tagDALTETOR_MD_GESTURE_e[] gesturesIds );

        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_AddGestures")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_AddGestures(Int32 clientId, Int32 gesturesNum, tagDALTETOR_MD_GESTURE_e[] gesturesIds);

        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_RemoveGestures")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_RemoveGestures(Int32 clientId, Int32 gesturesNum, tagDALTETOR_MD_GESTURE_e[] gesturesIds);

        /// <summary>
        /// The Out attribute copies what native code writes back into the caller-allocated metadata
        /// array. remainingMetadatasCount is passed by reference, so it travels in both directions.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_GetMetadata")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_GetMetadata(Int32 clientId, [System.Runtime.InteropServices.Out] byte[] metadata, ref Int32 remainingMetadatasCount);
        
        /// <summary>
        /// Takes only a caller-allocated buffer and has no count parameter.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_GetLastMetadata")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_GetLastMetadata(Int32 clientId, [System.Runtime.InteropServices.Out] byte[] metadata);

        /// <summary>
        /// The image array must be allocated by the caller before the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_GetImageById")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_GetImageById(UInt32 frameID, Byte[] image);

        /// <summary>
        /// Copies into the caller's pImage and reports the frame ID and timestamp through out
        /// parameters.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_GetLastImageEx")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_GetLastImageEx(Byte[] pImage, out UInt32 frameId, out UInt32 timestamp);

        /// <summary>
        /// Returns an address through ppImage instead of filling a managed array, so the caller
        /// must read the native memory itself.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_GetLastImageAddress")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_GetLastImageAddress(ref IntPtr ppImage);

        /// <summary>
        /// Each ref int is sent in with its current value and may be overwritten by the native
        /// side.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_GetImageInfo")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_GetImageInfo(ref Int32 imageSize, ref Int32 width, ref Int32 height, ref Int32 format, ref Int32 bitsPerPixel); 
        
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_GetCameraResolution")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_GetCameraResolution(
            ref System.Int32 width,
            ref System.Int32 height
            );

        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_GetAnalyzedResolution")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_GetAnalyzedResolution(
            ref System.Int32 width,
            ref System.Int32 height
            );

        /// <summary>
        /// warningsCount is passed by reference together with a caller-supplied array.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_CLIENT_GetLatestWarnings")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_CLIENT_GetLatestWarnings(
            DALTETOR_WARNING_e[] warnings,
            ref System.Int32 warningsCount
            );
    }

    class ServiceInternalDll
    {
        /// <summary>
        /// imageInfo is passed by reference as a struct, and dataPath is marshaled as a string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_Init")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_Init(UInt32 appId, DALTETOR_RANGE_e range, ref SImageInfo imageInfo, string dataPath);

        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_Close")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_Close();

        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_Start")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_Start();

        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_Stop")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_Stop();

        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "DALTETOR_SDK_SERVICE_Reset")]
        internal static extern DALTETOR_ERROR_e DALTETOR_SDK_SERVICE_Reset();
    }
}
