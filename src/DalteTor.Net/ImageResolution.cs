namespace DalteTor.Net
{
    /// <summary>
    /// The resolutions of the camera's colour images.
    /// </summary>
    public enum ImageResolution
    {
        Resolution640x480
    }
}
