/*
 * Mirrors each save onto two backends at once. SerializerWriter creates one factory writer per
 * backend name taken from the dual addon, each with its own capability. For each context, it
 * fetches or creates a context from each writer whose side is enabled and wraps them in
 * ContextWriter. ContextWriter repeats every begin, end, header and value write on context A and
 * then context B, skipping a missing side. Close closes the enabled writers in the same order.
 */
using System;
using System.Collections;

using ElmeNex.Core.Debug;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Implementation;

using ElmeNex.Serializers.Dual.Addons;

namespace ElmeNex.Serializers.Dual.Data.Serialization.Dual
{
    public class ContextWriter : DataContextWriter
    {
        public override bool SupportRandomAccess { get { return false; } }

        /// <summary>
        /// True only when each present context is valid; with both sides null it is true.
        /// </summary>
        public override bool IsValid { get { return ((m_innerContextA == null || m_innerContextA.IsValid) && (m_innerContextB == null || m_innerContextB.IsValid)); } }
        /// <summary>
        /// Closable only when every present context is, so one side still busy holds back closing.
        /// </summary>
        public override bool CanBeClosed { get { return ((m_innerContextA == null || m_innerContextA.CanBeClosed) && (m_innerContextB == null || m_innerContextB.CanBeClosed)); } }
        /// <summary>
        /// No single position spans two contexts, so reads return -1 and sets are ignored.
        /// </summary>
        public override long Position
        {
            get
            {
                return -1;
            }

            set
            {
            }
        }

        /// <summary>
        /// Does nothing and does not flush the inner contexts.
        /// </summary>
        public override void Flush()
        {
        }

        /// <summary>
        /// Forwards the master header to each present context, A first.
        /// </summary>
        public override void WriteMasterHeader()
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteMasterHeader();
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteMasterHeader();
            }
        }

        /// <summary>
        /// Token and version writes are dropped; each inner context receives only the master
        /// header.
        /// </summary>
        protected override void WriteHeaderTokenImpl(string TOKEN) { }
        protected override void WriteHeaderVersionImpl(UInt32 version) { }
        protected override void WriteMasterVersionImpl(UInt32 masterVersion) { }

        /// <summary>
        /// Either may be null; every forwarding member checks each before use.
        /// </summary>
        private DataContextWriter m_innerContextA;
        private DataContextWriter m_innerContextB;

        /// <summary>
        /// Single-backend form: B is null, so only A receives writes.
        /// </summary>
        public ContextWriter(DataContextWriter innerContext) : this(innerContext, null)
        {

        }

        public ContextWriter(DataContextWriter innerContextA, DataContextWriter innerContextB) : base(0)
        {
            // (none)
            m_innerContextA = innerContextA;
            m_innerContextB = innerContextB;
        }

        /// <summary>
        /// Opens the named scope on A and then B, so both keep the same nesting.
        /// </summary>
        protected override void BeginWriteImpl(string nameInParent)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.BeginWrite(nameInParent);
            }

            // A null B, as from the single-context constructor, is skipped here.
            if (m_innerContextB != null)
            {
                m_innerContextB.BeginWrite(nameInParent);
            }
        }
        /// <summary>
        /// Must pair with BeginWriteImpl; closes the scope on A and then B.
        /// </summary>
        protected override void EndWriteImpl(string nameInParent)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.EndWrite(nameInParent);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.EndWrite(nameInParent);
            }

        }

        /// <summary>
        /// Does not close the inner contexts; they belong to the inner writers that
        /// SerializerWriter.Close closes.
        /// </summary>
        protected override void CloseImp()
        {

        }

        /// <summary>
        /// Every value write follows this pattern, A first and then B. If A throws, the exception
        /// leaves before B is written, so the two backends can diverge.
        /// </summary>
        protected override void WriteByteImp(string key, byte value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteByte(key, value);
            }

            // B is written even when A is null, which keeps a one-sided writer usable.
            if (m_innerContextB != null)
            {
                m_innerContextB.WriteByte(key, value);
            }
        }
        /// <summary>
        /// Both contexts receive the same array reference.
        /// </summary>
        protected override void WriteBytesImp(string key, byte[] value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteBytes(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteBytes(key, value);
            }
        }
        protected override void WriteSByteImp(string key, sbyte value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteSByte(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteSByte(key, value);
            }
        }

        protected override void WriteShortImp(string key, Int16 value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteShort(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteShort(key, value);
            }
        }
        protected override void WriteUShortImp(string key, UInt16 value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteUShort(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteUShort(key, value);
            }
        }
        /// <summary>
        /// Integers of every width go to A and B with the same key and value.
        /// </summary>
        protected override void WriteIntImp(string key, Int32 value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteInt(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteInt(key, value);
            }
        }
        protected override void WriteUIntImp(string key, UInt32 value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteUInt(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteUInt(key, value);
            }
        }
        protected override void WriteLongImp(string key, Int64 value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteLong(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteLong(key, value);
            }
        }
        protected override void WriteULongImp(string key, UInt64 value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteULong(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteULong(key, value);
            }
        }
        /// <summary>
        /// Floats and doubles are forwarded without conversion, so both backends receive identical
        /// values.
        /// </summary>
        protected override void WriteFloatImp(string key, float value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteFloat(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteFloat(key, value);
            }
        }
        protected override void WriteDoubleImp(string key, double value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteDouble(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteDouble(key, value);
            }
        }
        protected override void WriteBoolImp(string key, bool value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteBool(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteBool(key, value);
            }
        }
        protected override void WriteCharImp(string key, char value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteChar(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteChar(key, value);
            }
        }
        /// <summary>
        /// A null string is passed through to each side as is.
        /// </summary>
        protected override void WriteStringImp(string key, string value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteString(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteString(key, value);
            }
        }
        protected override void WriteDecimalImp(string key, decimal value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteDecimal(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteDecimal(key, value);
            }
        }
        /// <summary>
        /// The DateTime, with its Kind, is forwarded unchanged to both sides.
        /// </summary>
        protected override void WriteDateTimeImp(string key, DateTime value)
        {
            if (m_innerContextA != null)
            {
                m_innerContextA.WriteDateTime(key, value);
            }

            if (m_innerContextB != null)
            {
                m_innerContextB.WriteDateTime(key, value);
            }
        }
    }

    public sealed class SerializerWriter : SerializerImpl<DataContextWriter>
    {
        /// <summary>
        /// Each is null when its name is empty or its creation failed.
        /// </summary>
        private DataSerializerWriter m_innerSerializerA;
        private DataSerializerWriter m_innerSerializerB;

        /// <summary>
        /// Can resolve conflicts; the per-side UseSerializer flags decide which backends receive
        /// data and get closed.
        /// </summary>
        public override bool CanResolveConflict { get { return true; } }

        #region SerializerImpl<DataContextWriter> implementation
        /// <summary>
        /// Closes A and then B, skipping a side whose writer is missing or whose UseSerializer flag
        /// is off; the second close waits for the first.
        /// </summary>
        public override IEnumerator Close()
        {
            if (m_innerSerializerA != null && ConflictDataA.UseSerializer)
            {
                yield return m_innerSerializerA.Close();
            }

            if (m_innerSerializerB != null && ConflictDataB.UseSerializer)
            {
                yield return m_innerSerializerB.Close();
            }
        }

        /// <summary>
        /// Requires m_backendAddon to be a DualSerializerBackendAddon; otherwise the cast yields
        /// null and reading its names throws.
        /// </summary>
        protected override void CustomSetParametersImpl()
        {
            m_innerSerializerA = CreateDataSerializerWriter((m_backendAddon as DualSerializerBackendAddon).SerializerAName);
            m_innerSerializerB = CreateDataSerializerWriter((m_backendAddon as DualSerializerBackendAddon).SerializerBName);
        }

        /// <summary>
        /// Example: with A enabled and B disabled, this gives a ContextWriter with context A and a
        /// null B, so only A's backend is written.
        /// </summary>
        protected override DataContextWriter CreateInstanceImpl(string context)
        {
            // A side contributes a context only when its writer exists and its conflict data
            // enables it.
            DataContextWriter contextA = m_innerSerializerA != null ? GetDataContext(ConflictDataA.UseSerializer, m_innerSerializerA, context) : null;
            DataContextWriter contextB = m_innerSerializerB != null ? GetDataContext(ConflictDataB.UseSerializer, m_innerSerializerB, context) : null;

            return new ContextWriter(contextA, contextB);
        }
        #endregion

        /// <summary>
        /// Returns null for an empty name or on any exception, which leaves that side out of later
        /// contexts.
        /// </summary>
        private DataSerializerWriter CreateDataSerializerWriter(string serializerName)
        {
            if (!string.IsNullOrEmpty(serializerName))
            {
                try
                {
                    DualSerializerBackendAddon addon = m_backendAddon as DualSerializerBackendAddon;
                    // CAPA must be a DualDataSerializerCapa; a different type casts to null, and
                    // the resulting exception is caught, returning null.
                    DualDataSerializerCapa dualCAPA = CAPA as DualDataSerializerCapa;

                    DataSerializerCapa capa;
                    // Name order decides the capability: a match with A wins, so if both names are
                    // equal, both writers get CapaA.
                    if (serializerName == addon.SerializerAName)
                    {
                        capa = dualCAPA.CapaA;
                        Logger.LogInfo(LogLevel.DEBUG, "[DualSerializer] - Selected CAPA A");
                    }
                    else if (serializerName == addon.SerializerBName)
                    {
                        capa = dualCAPA.CapaB;
                        Logger.LogInfo(LogLevel.DEBUG, "[DualSerializer] - Selected CAPA B");
                    }
                    else
                    {
                        // No match falls back to the combined capability object itself.
                        capa = dualCAPA;
                        Logger.LogError("[DualSerializer] - Serializer not found! Use void CAPA");
                    }

                    // The factory receives the shared parameters and the chosen capability.
                    return DataSerializerFactory.CreateWriter(serializerName, m_parameters, capa);
                }
                catch (Exception e)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when the side is disabled; otherwise reuses the writer's context of that
        /// name or creates one with m_parameters, so repeated calls share it.
        /// </summary>
        private DataContextWriter GetDataContext(bool useSerializer, DataSerializerWriter serializer, string context)
        {
            return useSerializer ? (serializer.HasContext(context) ? serializer.GetContext(context) : serializer.CreateContext(context, m_parameters)) : null;
        }
    }
}
