using System;

namespace DalteTor.Net.Exceptions
{
    /// <summary>
    /// Exception Type in the case that a DalteTor engine call is made before the engine is initialized.
    /// </summary>
    public class NotInitializedException : Exception
    {
        public NotInitializedException(string msg) : base(msg)
        {
        }

    }
}
