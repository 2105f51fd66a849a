/*
 * Exception type that carries only a message, which it passes to the base Exception.
 */
using System;

namespace Utf8Json
{
    public class FormatterNotRegisteredException : Exception
    {
        public FormatterNotRegisteredException(string message) : base(message)
        {
        }
    }
}
