using System;
using DalteTor.Net.Interop.Types;

namespace DalteTor.Net.Interop.Manager
{
    /// <summary>
    /// The engine's service calls: initializing, closing and tracking control.
    /// </summary>
    internal static class Service
    {
        /// <summary>
        /// Called by the engine on its own thread for each new frame.
        /// </summary>
        internal delegate void ManagedCallbackDelegate(int num);

        internal static DALTETOR_ERROR_e Init(UInt32 appId, DALTETOR_RANGE_e range, ref SImageInfo imageInfo, string dataPath)
        {
            return ServiceInternalDll.DALTETOR_SDK_SERVICE_Init(appId, range, ref imageInfo, dataPath);
        }

        internal static DALTETOR_ERROR_e Close()
        {
            return ServiceInternalDll.DALTETOR_SDK_SERVICE_Close();
        }

        internal static DALTETOR_ERROR_e Start()
        {
            return ServiceInternalDll.DALTETOR_SDK_SERVICE_Start();
        }

        internal static DALTETOR_ERROR_e Stop()
        {
            return ServiceInternalDll.DALTETOR_SDK_SERVICE_Stop();
        }

        internal static DALTETOR_ERROR_e Reset()
        {
            return ServiceInternalDll.DALTETOR_SDK_SERVICE_Reset();
        }
    }
}
