using DalteTor.Net.Patterns;

namespace DalteTor.Net
{
    /// <summary>
    /// Reads the settings of the <see cref="Properties"/> instance at run time.
    /// </summary>
    internal static class RuntimeProperties
    {
        internal static StreamingPolicy StreamingPolicy
        {
            get { return SingletonBase<Properties>.Instance.StreamingPolicy; }
        }
    }
}
