/*
 * An exception for a failure while setting up the browser. It has a fixed message and keeps the
 * original exception as its inner exception.
 */
using System;

namespace WindowsPriderix.Exceptions
{
    internal class InitializeBrowserException : Exception
    {
        public InitializeBrowserException(Exception innerException)
            : base("Exception with initializing the browser", innerException)
        {
        }
    }
}
