using System;

namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// What the streams read of their generator.
    /// </summary>
    public interface IGenerator : IDisposable
    {
        /// <summary>
        /// The engine's id of the generator's client.
        /// </summary>
        int ClientID { get; }
    }
}
