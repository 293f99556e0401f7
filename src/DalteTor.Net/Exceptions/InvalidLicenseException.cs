using System;

namespace DalteTor.Net.Exceptions
{
    /// <summary>
    /// Exception Type in the case that the DalteTor engine refuses its licence.
    /// </summary>
    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException(string msg) : base(msg)
        {
        }

    }
}
