using DalteTor.Net.BaseTypes;
using DalteTor.Net.Interop.Types;

namespace DalteTor.Net
{
    /// <summary>
    /// Runs the DalteTor engine and raises its frames as events.
    /// </summary>
    public class Generator : GeneratorBase
    {
        public Generator(DALTETOR_RANGE_e range) : base(range)
        {
        }
    }
}
