/*
 * Tags a DataContainer class with the token written before its data and the class's current data
 * version (order, the version it was introduced on, is not used). A class without the tag is
 * saved under its type name at version 0.
 */
using System;

namespace ElmeNex.Core.Data.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class DataClassAttribute : Attribute
    {
        public string Token { get; private set; }

        public uint Version { get; private set; }

        public DataClassAttribute(string token, uint order = 0, uint version = 0)
        {
            Token = token;
            Version = version;
        }
    }
}
