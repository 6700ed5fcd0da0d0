/*
 * Reads typed values by key from named storage contexts, fetching each context's reader through
 * GetContext and keeping the readers in m_contexts. BeginRead and EndRead bracket nested reads and
 * track depth in the single counter m_contextLevel, which all contexts share. The master header is
 * read only when a BeginRead starts at depth zero. Every Read method forwards to the context's
 * reader, and the overloads that take a default pass it through unchanged. Close runs as a
 * coroutine: it waits until each context can be closed, closes it, clears the map and then yields
 * the implementation's own close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace ElmeNex.Core.Data.Serialization
{
    /// <summary>
    /// Serializer classes are not singletons, instances can be passed to implementations if needed (Web Service implementation, ...)
    /// </summary>
    public sealed class DataSerializerReader : DataSerializer<Implementation.DataContextReader>
    {
        public DataSerializerReader() { }

        /// <summary>
        /// Attaches the implementation and its context parameters at construction, which the
        /// parameterless constructor does not do.
        /// </summary>
        public DataSerializerReader(Implementation.DataSerializerImpl<Implementation.DataContextReader> impl,
            Dictionary<string, object> contextParameters)
        {
            SetImplementation(impl, contextParameters);
        }

        /// <summary>
        /// Returns null while any BeginRead has no matching EndRead yet, so the list is only
        /// reported between complete reads.
        /// </summary>
        public string[] GetUsedContexts()
        {
            if (m_contextLevel != 0)
            {
                return null;
            }

            return m_contexts.Keys.ToArray();
        }

        public void BeginRead(string context, string nameInParent)
        {
            // Depth zero means no read is open on any context, so a BeginRead on a second context
            // while the first is still open does not read that second context's header.
            if (m_contextLevel == 0)
            {
                GetContext(context).ReadMasterHeader();
            }

            // The counter is raised before the context's BeginRead runs, so the context begins its
            // read at depth one or more.
            ++m_contextLevel;
            GetContext(context).BeginRead(nameInParent);
        }

        /// <summary>
        /// Each EndRead must mirror a BeginRead with the same context and name so that the counter
        /// returns to zero; GetUsedContexts answers only at zero.
        /// </summary>
        public void EndRead(string context, string nameInParent)
        {
            GetContext(context).EndRead(nameInParent);
            --m_contextLevel;
        }

        /// <summary>
        /// Contexts are closed one after another in dictionary order, and each waits a frame at a
        /// time until CanBeClosed is true before the next one is handled.
        /// </summary>
        public IEnumerator Close()
        {
            foreach (Implementation.DataContextReader context in m_contexts.Values)
            {
                while (!context.CanBeClosed)
                    yield return null;

                context.Close();
            }
            // The map is cleared only after the loop, because changing a Dictionary while
            // enumerating its Values throws.
            m_contexts.Clear();
            // Whatever the implementation's Close returns is yielded as the last step, so a
            // coroutine runner resumes only after it.
            yield return m_Implementation.Close();
        }

        /// <summary>
        /// Builds a resolver by reflection from its type name and hands it the current
        /// implementation seen as IConflict, together with the context, root name and parameters.
        /// </summary>
        internal Conflict.ConflictResolver ResolveConflict(string typename, string context, string rootName,
            Dictionary<string, object> parameters)
        {
            // Type.GetType finds non-qualified names only in the calling assembly and mscorlib,
            // and returns null otherwise, which makes CreateInstance throw; a type that is not a
            // ConflictResolver makes the as cast yield null.
            var resolver = Activator.CreateInstance(Type.GetType(typename)) as Conflict.ConflictResolver;
            resolver.Initialize(m_Implementation as Interfaces.IConflict, context, rootName, parameters);

            return resolver;
        }

        /// <summary>
        /// Plain type decoding as they are, read from storage dependent context under supplied key.
        /// </summary>
        public byte ReadByte(string key, string context)
        {
            return GetContext(context).ReadByte(key);
        }
        /// <summary>
        /// The default goes to the context reader, which decides when to use it in place of a
        /// stored value.
        /// </summary>
        public byte ReadByte(string key, byte defaultValue, string context)
        {
            return GetContext(context).ReadByte(key, defaultValue);
        }
        public byte[] ReadBytes(string key, string context)
        {
            return GetContext(context).ReadBytes(key);
        }
        public byte[] ReadBytes(string key, byte[] defaultValue, string context)
        {
            return GetContext(context).ReadBytes(key, defaultValue);
        }
        public sbyte ReadSByte(string key, string context)
        {
            return GetContext(context).ReadSByte(key);
        }
        public sbyte ReadSByte(string key, sbyte defaultValue, string context)
        {
            return GetContext(context).ReadSByte(key, defaultValue);
        }

        /// <summary>
        /// The remaining typed reads follow the same pattern: one overload without a default and
        /// one with a default, both answered by the context's reader.
        /// </summary>
        public short ReadShort(string key, string context) { return GetContext(context).ReadShort(key); }
        public short ReadShort(string key, short defaultValue, string context) { return GetContext(context).ReadShort(key, defaultValue); }
        public ushort ReadUShort(string key, string context) { return GetContext(context).ReadUShort(key); }
        public ushort ReadUShort(string key, ushort defaultValue, string context) { return GetContext(context).ReadUShort(key, defaultValue); }

        public int ReadInt(string key, string context) { return GetContext(context).ReadInt(key); }
        public int ReadInt(string key, int defaultValue, string context) { return GetContext(context).ReadInt(key, defaultValue); }
        public uint ReadUInt(string key, string context) { return GetContext(context).ReadUInt(key); }
        public uint ReadUInt(string key, uint defaultValue, string context) { return GetContext(context).ReadUInt(key, defaultValue); }

        public long ReadLong(string key, string context) { return GetContext(context).ReadLong(key); }
        public long ReadLong(string key, long defaultValue, string context) { return GetContext(context).ReadLong(key, defaultValue); }
        public ulong ReadULong(string key, string context) { return GetContext(context).ReadULong(key); }
        public ulong ReadULong(string key, ulong defaultValue, string context) { return GetContext(context).ReadULong(key, defaultValue); }

        public float ReadFloat(string key, string context) { return GetContext(context).ReadFloat(key); }
        public float ReadFloat(string key, float defaultValue, string context) { return GetContext(context).ReadFloat(key, defaultValue); }
        public double ReadDouble(string key, string context) { return GetContext(context).ReadDouble(key); }
        public double ReadDouble(string key, double defaultValue, string context) { return GetContext(context).ReadDouble(key, defaultValue); }

        public bool ReadBool(string key, string context) { return GetContext(context).ReadBool(key); }
        public bool ReadBool(string key, bool defaultValue, string context) { return GetContext(context).ReadBool(key, defaultValue); }

        public char ReadChar(string key, string context) { return GetContext(context).ReadChar(key); }
        public char ReadChar(string key, char defaultValue, string context) { return GetContext(context).ReadChar(key, defaultValue); }

        public string ReadString(string key, string context) { return GetContext(context).ReadString(key); }
        public string ReadString(string key, string defaultValue, string context) { return GetContext(context).ReadString(key, defaultValue); }

        /// <summary>
        /// The stored value is a string whose Base64 text is decoded before it is returned.
        /// </summary>
        public string ReadBase64(string key, string context)
        {
            return Utils.EncodeHelper.Base64Decode(GetContext(context).ReadString(key));
        }
        public string ReadBase64(string key, string defaultValue, string context)
        {
            // The default is Base64-encoded before it is passed down, so a missing key decodes
            // back to the caller's plain default; for example "abc" is encoded, returned unchanged
            // by the context and decoded to "abc" again.
            return Utils.EncodeHelper.Base64Decode(GetContext(context).ReadString(key, Utils.EncodeHelper.Base64Encode(defaultValue)));
        }
        public decimal ReadDecimal(string key, string context) { return GetContext(context).ReadDecimal(key); }
        public decimal ReadDecimal(string key, decimal defaultValue, string context) { return GetContext(context).ReadDecimal(key, defaultValue); }

        /// <summary>
        /// DateTime, ShortGuid and crypted data are decoded entirely by the context reader; this
        /// class only picks the context.
        /// </summary>
        public System.DateTime ReadDateTime(string key, string context) { return GetContext(context).ReadDateTime(key); }
        public System.DateTime ReadDateTime(string key, System.DateTime defaultValue, string context) { return GetContext(context).ReadDateTime(key, defaultValue); }

        public Utils.ShortGuid ReadShortGuid(string key, string context) { return GetContext(context).ReadShortGuid(key); }
        public Utils.ShortGuid ReadShortGuid(string key, Utils.ShortGuid defaultValue, string context) { return GetContext(context).ReadShortGuid(key, defaultValue); }
        public Utils.ICryptedData ReadCryptedData(string key, string context) { return GetContext(context).ReadCryptedData(key); }
        public Utils.ICryptedData ReadCryptedData(string key, Utils.ICryptedData defaultValue, string context) { return GetContext(context).ReadCryptedData(key, defaultValue); }
    }
}
