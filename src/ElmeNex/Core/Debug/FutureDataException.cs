/*
 * Raised when stored data carries a newer version than the class that reads it knows.
 */
using System;

namespace ElmeNex.Core.Debug
{
    public class FutureDataException : Exception
    {
        public FutureDataException(string format, params object[] args) : base(string.Format(format, args)) { }
    }
}
