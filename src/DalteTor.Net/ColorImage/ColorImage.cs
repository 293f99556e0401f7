namespace DalteTor.Net.ColorImage
{
    /// <summary>
    /// A colour image of the camera, in the format of the stream's <see cref="ImageInfo"/>, and its warnings.
    /// </summary>
    public class ColorImage
    {
        internal ColorImage(int size)
        {
            Image = new byte[size];
        }

        public byte[] Image { get; private set; }

        public ImageWarnings Warnings { get; internal set; }
    }
}
