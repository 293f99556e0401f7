using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalteTor.Net.Interop.Types;

namespace DalteTor.Net.ColorImage
{
    /// <summary>
    /// The warnings the engine reported for a frame.
    /// </summary>
    public class ImageWarnings : ReadOnlyCollection<DALTETOR_WARNING_e>
    {
        internal ImageWarnings(IList<DALTETOR_WARNING_e> warnings) : base(warnings)
        {
        }
    }
}
