using System;

namespace DalteTor.Net.Exceptions
{
    /// <summary>
    /// Exception Type for any other error that the DalteTor engine answers.
    /// </summary>
    public class GenericEngineErrorException : Exception
    {
        public GenericEngineErrorException(string msg) : base(msg)
        {
        }

    }
}
