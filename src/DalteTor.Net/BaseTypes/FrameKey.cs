namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// Identifies a frame by the engine's frame number.
    /// </summary>
    public struct FrameKey
    {
        /// <summary>
        /// A frame number of -1 marks a key that names no frame.
        /// </summary>
        public static readonly FrameKey Invalid = new FrameKey { FrameNumberKey = -1 };

        public long FrameNumberKey { get; set; }
    }
}
