/*
 * Raised when a context holds no data to read: a missing save file, or a stored class token that
 * is not the one the reader expects.
 */
using System;

namespace ElmeNex.Core.Debug
{
    public class NoDataException : Exception
    {
        public NoDataException(string msg) : base(msg) { }
    }
}
