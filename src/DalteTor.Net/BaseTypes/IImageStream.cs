namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// A stream of images in the format of <see cref="StreamImageInfo"/>.
    /// </summary>
    public interface IImageStream : IStream
    {
        /// <summary>
        /// The size and format of this stream's images.
        /// </summary>
        ImageInfo StreamImageInfo { get; set; }
    }
}
