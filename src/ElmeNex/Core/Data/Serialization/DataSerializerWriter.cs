/*
 * Routes typed writes to named write contexts and tracks how deeply BeginWrite and EndWrite calls
 * are nested. Each public write method looks up the context by name through GetContext and passes
 * the key and value on to it. The nesting counter decides when the master header is written and
 * whether CleanUnusedContexts does anything. Close is an enumerator that the caller must step
 * through to completion: it flushes and closes every context, waiting while a context reports it
 * cannot yet be closed, and closes the implementation after that.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Utils;

namespace ElmeNex.Core.Data.Serialization
{
    public sealed class DataSerializerWriter : DataSerializer<DataContextWriter>
    {
        /// <summary>
        /// Leaves the implementation unset, so SetImplementation has to be called before any
        /// context is used.
        /// </summary>
        public DataSerializerWriter() { }

        /// <summary>
        /// Hands the implementation and its context parameters to SetImplementation straight away.
        /// </summary>
        public DataSerializerWriter(DataSerializerImpl<DataContextWriter> implementation, Dictionary<string, object> contextParameters)
        {
            SetImplementation(implementation, contextParameters);
        }

        /// <summary>
        /// Works only when no write is open (level 0) and returns null otherwise. It takes a
        /// snapshot of the current context names before anything is deleted. It passes every name
        /// in usedContexts that is not among those current names to DeleteContext. It returns the
        /// snapshot. For example, with open contexts {a, b} and usedContexts {b, c}, only c is
        /// deleted and {a, b} is returned. A null usedContexts deletes nothing.
        /// </summary>
        public string[] CleanUnusedContexts(string[] usedContexts)
        {
            if (m_contextLevel == 0)
            {
                var currentContexts = m_contexts.Keys.ToArray();

                if (usedContexts != null)
                {
                    var contextsToDelete = usedContexts.Except(currentContexts);
                    foreach (var context in contextsToDelete)
                    {
                        DeleteContext(context);
                    }
                }

                return currentContexts;
            }
            return null;
        }

        /// <summary>
        /// Writes the master header only on the outermost call, while the level is still 0. Nested
        /// calls just raise the level. For example, BeginWrite, BeginWrite, EndWrite, EndWrite
        /// writes one header and leaves the level back at 0.
        /// </summary>
        public void BeginWrite(string context, string nameInParent)
        {
            // always emit the master header at the beginning of the top level write
            if (m_contextLevel == 0)
            {
                GetContext(context).WriteMasterHeader();
            }
            m_contextLevel++;
            GetContext(context).BeginWrite(nameInParent);
        }

        /// <summary>
        /// Must pair with an earlier BeginWrite on the same context. Otherwise the level drifts,
        /// and the header and CleanUnusedContexts checks go wrong.
        /// </summary>
        public void EndWrite(string context, string nameInParent)
        {
            GetContext(context).EndWrite(nameInParent);
            m_contextLevel--;
        }

        public void Flush(string context)
        {
            GetContext(context).Flush();
        }

        // flushes and closes context and implementation
        public IEnumerator Close()
        {
            foreach (var context in m_contexts.Values)
            {
                context.Flush();

                while (!context.CanBeClosed)
                {
                    yield return null;
                }

                context.Close();
            }
            // Emptying the map after the loop means later GetContext calls do not find these
            // closed contexts.
            m_contexts.Clear();

            // The implementation is closed last, after every context has been closed, and whatever
            // its Close returns is yielded to the caller.
            yield return m_Implementation.Close();
        }

        public void WriteByte(string key, byte value, string context)
        {
            GetContext(context).WriteByte(key, value);
        }

        public void WriteBytes(string key, byte[] value, string context)
        {
            GetContext(context).WriteBytes(key, value);
        }

        public void WriteSByte(string key, sbyte value, string context)
        {
            GetContext(context).WriteSByte(key, value);
        }

        public void WriteShort(string key, short value, string context)
        {
            GetContext(context).WriteShort(key, value);
        }

        public void WriteUShort(string key, ushort value, string context)
        {
            GetContext(context).WriteUShort(key, value);
        }

        public void WriteInt(string key, int value, string context)
        {
            GetContext(context).WriteInt(key, value);
        }

        public void WriteUInt(string key, uint value, string context)
        {
            GetContext(context).WriteUInt(key, value);
        }

        public void WriteLong(string key, long value, string context)
        {
            GetContext(context).WriteLong(key, value);
        }

        public void WriteULong(string key, ulong value, string context)
        {
            GetContext(context).WriteULong(key, value);
        }

        public void WriteFloat(string key, float value, string context)
        {
            GetContext(context).WriteFloat(key, value);
        }

        public void WriteDouble(string key, double value, string context)
        {
            GetContext(context).WriteDouble(key, value);
        }

        public void WriteBool(string key, bool value, string context)
        {
            GetContext(context).WriteBool(key, value);
        }

        public void WriteChar(string key, char value, string context)
        {
            GetContext(context).WriteChar(key, value);
        }

        public void WriteString(string key, string value, string context)
        {
            GetContext(context).WriteString(key, value);
        }

        /// <summary>
        /// The value is Base64-encoded first and then stored through WriteString, so in the context
        /// it is an ordinary string value.
        /// </summary>
        public void WriteBase64(string key, string value, string context)
        {
            GetContext(context).WriteString(key, EncodeHelper.Base64Encode(value));
        }

        public void WriteDecimal(string key, decimal value, string context)
        {
            GetContext(context).WriteDecimal(key, value);
        }

        public void WriteDateTime(string key, System.DateTime value, string context)
        {
            GetContext(context).WriteDateTime(key, value);
        }

        public void WriteShortGuid(string key, ShortGuid value, string context)
        {
            GetContext(context).WriteShortGuid(key, value);
        }

        public void WriteCryptedData(string key, ICryptedData value, string context)
        {
            GetContext(context).WriteCryptedData(key, value);
        }
    }
}
