using System.Collections.Generic;
using DalteTor.Net.Interop.Types;
using DalteTor.Net.Patterns;

namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// The engine's metadata of the newest frames.
    /// </summary>
    internal interface IMetadataCache
    {
        /// <summary>
        /// The newest metadata: keyed by its frame number; Item1 is its timestamp, Item2 maps each gesture present in the frame to the frame number.
        /// </summary>
        DataPool<long, Tuple<long, Dictionary<tagDALTETOR_MD_GESTURE_e, long>>>.Entry Latest { get; }
    }
}
