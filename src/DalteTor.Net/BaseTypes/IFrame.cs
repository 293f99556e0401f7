using System;

namespace DalteTor.Net.BaseTypes
{
    /// <summary>
    /// An opened frame: its data stays valid until it is disposed.
    /// </summary>
    public interface IFrame<TKey, TData> : IDisposable
    {
        /// <summary>
        /// Copy what is still needed out of Data before disposing the frame.
        /// </summary>
        TData Data { get; }
    }
}
