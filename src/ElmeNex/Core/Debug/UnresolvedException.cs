/*
 * Defines an exception type that carries only a message, which it passes to Exception.
 */
using System;

namespace ElmeNex.Core.Debug
{
    class UnresolvedException : Exception
    {
        public UnresolvedException(string msg) : base(msg) { }
    }
}
