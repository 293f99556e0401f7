namespace DalteTor.Net
{
    /// <summary>
    /// How the generator learns of new frames: PUSH, woken by the engine's callback, or POLL, polling the engine.
    /// </summary>
    public enum StreamingPolicy
    {
        PUSH,
        POLL
    }
}
