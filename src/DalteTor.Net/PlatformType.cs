namespace DalteTor.Net
{
    /// <summary>
    /// The platforms that the library has engine bindings for.
    /// </summary>
    public enum PlatformType
    {
        MonoMac
    }
}
