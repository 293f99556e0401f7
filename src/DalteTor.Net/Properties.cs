namespace DalteTor.Net
{
    /// <summary>
    /// The library's settings, one instance through <see cref="DalteTor.Net.Patterns.SingletonBase{T}"/>.
    /// </summary>
    public class Properties
    {
        public Properties()
        {
            StreamingPolicy = StreamingPolicy.PUSH;
        }

        /// <summary>
        /// The platform given to the last Initialize.
        /// </summary>
        public PlatformType Platform { get; set; }

        /// <summary>
        /// The streaming policy that the next Initialize uses.
        /// </summary>
        public StreamingPolicy StreamingPolicy { get; set; }
    }
}
