/*
 * An exception that carries only a message, which it hands to Exception.
 */
using System;

namespace SyvaNix.Exceptions
{
    public class InvalidConfigurationException : Exception
    {
        public InvalidConfigurationException(string message) : base(message)
        {
        }
    }
}
