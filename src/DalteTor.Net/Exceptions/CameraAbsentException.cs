using System;

namespace DalteTor.Net.Exceptions
{
    /// <summary>
    /// Exception Type in the case that there is an attempt to start DalteTor device manager, but no camera is connected.
    /// </summary>
    public class CameraAbsentException : Exception
    {
        public CameraAbsentException(string msg) : base(msg)
        {
        }

    }
}
