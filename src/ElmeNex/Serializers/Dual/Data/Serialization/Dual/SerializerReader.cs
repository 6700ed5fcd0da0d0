/*
 * Reads saved data from just one of the two backends, chosen through the conflict interface.
 * ChooseA or ChooseB builds an inner factory reader from that side's conflict data. Every context
 * then handed out wraps a context from that reader in ContextReader, which forwards each call
 * unchanged. Until a choice succeeds there is no inner reader, and no contexts are produced.
 */
using System;
using System.Collections;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Conflict;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Data.Serialization.Interfaces;

using UnityEngine;

namespace ElmeNex.Serializers.Dual.Data.Serialization.Dual
{
    public class ContextReader : DataContextReader
    {
        /// <summary>
        /// Reports random access and forwards Position reads and writes to the inner context.
        /// </summary>
        public override bool SupportRandomAccess { get { return true; } }

        public override bool IsValid { get { return m_innerContext.IsValid; } }
        public override bool CanBeClosed { get { return m_innerContext.CanBeClosed; } }
        public override long Position
        {
            get
            {
                return m_innerContext.Position;
            }

            set
            {
                m_innerContext.Position = value;
            }
        }

        public override bool ReadMasterHeader()
        {
            return m_innerContext.ReadMasterHeader();
        }

        /// <summary>
        /// Token and version reads return empty and zero; only ReadMasterHeader reaches the inner
        /// context.
        /// </summary>
        protected override string ReadHeaderTokenImpl() { return string.Empty; }
        protected override uint ReadHeaderVersionImpl() { return 0; }
        protected override uint ReadMasterVersionImpl() { return 0; }

        private DataContextReader m_innerContext;

        /// <summary>
        /// Every member dereferences innerContext, so it must not be null.
        /// </summary>
        public ContextReader(DataContextReader innerContext) : base(0)
        {
            m_innerContext = innerContext;
        }

        protected override void BeginReadImpl(string nameInParent)
        {
            m_innerContext.BeginRead(nameInParent);
        }

        protected override void EndReadImpl(string nameInParent)
        {
            m_innerContext.EndRead(nameInParent);
        }

        /// <summary>
        /// Closing the wrapper leaves the inner context open; SerializerReader.Close closes the
        /// inner reader instead.
        /// </summary>
        protected override void CloseImp()
        {
        }

        /// <summary>
        /// Each read forwards the same key to the inner context and returns its value unchanged.
        /// </summary>
        protected override byte ReadByteImp(string key) { return m_innerContext.ReadByte(key); }
        protected override byte[] ReadBytesImp(string key) { return m_innerContext.ReadBytes(key); }
        protected override sbyte ReadSByteImp(string key) { return m_innerContext.ReadSByte(key); }
        protected override Int16 ReadShortImp(string key) { return m_innerContext.ReadShort(key); }
        protected override UInt16 ReadUShortImp(string key) { return m_innerContext.ReadUShort(key); }
        protected override Int32 ReadIntImp(string key) { return m_innerContext.ReadInt(key); }
        protected override UInt32 ReadUIntImp(string key) { return m_innerContext.ReadUInt(key); }
        protected override Int64 ReadLongImp(string key) { return m_innerContext.ReadLong(key); }
        protected override UInt64 ReadULongImp(string key) { return m_innerContext.ReadULong(key); }
        protected override float ReadFloatImp(string key) { return m_innerContext.ReadFloat(key); }
        protected override double ReadDoubleImp(string key) { return m_innerContext.ReadDouble(key); }
        protected override bool ReadBoolImp(string key) { return m_innerContext.ReadBool(key); }
        protected override char ReadCharImp(string key) { return m_innerContext.ReadChar(key); }
        protected override string ReadStringImp(string key) { return m_innerContext.ReadString(key); }
        protected override decimal ReadDecimalImp(string key) { return m_innerContext.ReadDecimal(key); }
        protected override DateTime ReadDateTimeImp(string key) { return m_innerContext.ReadDateTime(key); }
    }

    public sealed class SerializerReader : SerializerImpl<DataContextReader>, IConflict
    {
        #region IConflict methods
        /// <summary>
        /// These explicit members expose the inherited conflict data, so a conflict resolver can
        /// inspect both sides before choosing.
        /// </summary>
        ConflictData IConflict.ConflictDataA { get { return ConflictDataA; } }

        ConflictData IConflict.ConflictDataB { get { return ConflictDataB; } }

        /// <summary>
        /// Uses ConflictDataA's serializer name and capability; calling ChooseB afterwards replaces
        /// the inner reader.
        /// </summary>
        public void ChooseA()
        {
            InitializeSerializer(ConflictDataA);
        }

        public void ChooseB()
        {
            InitializeSerializer(ConflictDataB);
        }
        #endregion

        /// <summary>
        /// Null until a Choose call names a serializer; every context depends on it.
        /// </summary>
        private DataSerializerReader m_innerSerializer;

        #region SerializerImpl<DataContextReader> implementation
        /// <summary>
        /// Waits for the inner reader to close when one exists.
        /// </summary>
        public override IEnumerator Close()
        {
            bool canClose = false;

            if (m_innerSerializer != null)
            {
                yield return m_innerSerializer.Close();
            }

            yield return new WaitUntil(() => { return !canClose; });
        }

        protected override void CustomSetParametersImpl()
        {
        }

        /// <summary>
        /// Reuses an existing inner context of the same name, or else creates one with
        /// m_parameters, so two requests for one name share a context; returns null while no side
        /// is chosen.
        /// </summary>
        protected override DataContextReader CreateInstanceImpl(string context)
        {
            if (m_innerSerializer != null)
            {
                return new ContextReader(m_innerSerializer.HasContext(context) ? m_innerSerializer.GetContext(context) : m_innerSerializer.CreateContext(context, m_parameters));
            }

            return null;
        }
        #endregion

        private void InitializeSerializer(ConflictData conflictData)
        {
            // An empty or null serializer name leaves the previous inner reader, possibly null, in
            // place.
            if (!string.IsNullOrEmpty(conflictData.SerializerName))
            {
                m_innerSerializer = DataSerializerFactory.CreateReader(conflictData.SerializerName, m_parameters, conflictData.Capa);
            }
        }
    }
}
