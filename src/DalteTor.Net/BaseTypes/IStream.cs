using System.Threading;
using DalteTor.Net.Interop.Types;

namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// A stream of frames of the kinds in <see cref="Handleables"/>.
    /// </summary>
    public interface IStream
    {
        bool IsEnabled { get; }

        /// <summary>
        /// Set when the engine has a new frame for this stream (POLL policy).
        /// </summary>
        bool IsSignaled { get; set; }

        /// <summary>
        /// Set when the engine has a new frame for this stream (PUSH policy).
        /// </summary>
        ManualResetEvent NextFrameEvent { get; }

        /// <summary>
        /// The gesture kinds this stream handles, as they appear in the gesture map of
        /// IMetadataCache.Latest.
        /// </summary>
        tagDALTETOR_MD_GESTURE_e[] Handleables { get; }

        void Enable();

        void Disable();
    }
}
