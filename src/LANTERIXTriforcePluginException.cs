/*
 * An exception type for this plugin namespace, with the standard three constructors that forward
 * to Exception.
 */
using System;

namespace LANTERIX.TriforcePlugin
{
    public class LANTERIXTriforcePluginException : Exception
    {
        public LANTERIXTriforcePluginException() { }

        public LANTERIXTriforcePluginException(string message) : base(message) { }

        /// <summary>
        /// Wraps a lower-level failure and keeps it available as InnerException.
        /// </summary>
        public LANTERIXTriforcePluginException(string message, Exception innerException) : base(message, innerException) { }
    }
}
