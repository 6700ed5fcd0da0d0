/*
 * Mirrors ContextReader for output: it wraps a DataContextWriter and passes every typed write,
 * every section begin/end and the master header write to an inner writer under the same key.
 * Position is read from and set on the inner writer, so moving it here moves the inner writer's
 * cursor. Header token and version writes, Flush and Close do nothing locally, so none of them
 * ever reach the inner writer.
 */
using System;
using ElmeNex.Core.Data.Serialization.Implementation;

namespace ElmeNex.Serializers.Playfab.Data.Serialization.Playfab {
    public class ContextWriter : DataContextWriter {
        /// <summary>
        /// The writer that all output goes to. It is set once in the constructor and is not
        /// null-checked.
        /// </summary>
        private DataContextWriter m_innerContext;

        public ContextWriter (DataContextWriter innerContext) : base (0) {
            m_innerContext = innerContext;
        }

        #region Getters
        public override bool SupportRandomAccess {
            get { return true; }
        }

        public override bool IsValid {
            get { return m_innerContext.IsValid; }
        }

        public override bool CanBeClosed {
            get { return m_innerContext.CanBeClosed; }
        }

        /// <summary>
        /// Unlike in ContextReader, Position passes straight through to the inner writer in both
        /// directions.
        /// </summary>
        public override long Position {
            get { return m_innerContext.Position; }
            set { m_innerContext.Position = value;}
        }
        #endregion

        /// <summary>
        /// This is empty, so calling Flush on the wrapper does not flush the inner writer.
        /// </summary>
        public override void Flush() {}

        /// <summary>
        /// The inner writer produces the complete master header. The token and version hooks below
        /// write nothing, so this wrapper never adds header data of its own.
        /// </summary>
        public override void WriteMasterHeader ()	{
            m_innerContext.WriteMasterHeader ();
        }

        protected override void WriteHeaderTokenImpl(string TOKEN) { }

        protected override void WriteHeaderVersionImpl(uint version) {
        }

        protected override void WriteMasterVersionImpl(uint masterVersion)  {				
        }

        protected override void BeginWriteImpl(string nameInParent) {
            m_innerContext.BeginWrite (nameInParent);
        }

        protected override void EndWriteImpl(string nameInParent) {
            m_innerContext.EndWrite (nameInParent);
        }

        /// <summary>
        /// This is empty, so closing the wrapper leaves the inner writer open; it can still be
        /// written to or closed separately.
        /// </summary>
        protected override void CloseImp() {			
        }

        /// <summary>
        /// Typed writes pass the key and value unchanged to the inner writer's public Write
        /// methods. Encoding, duplicate-key behaviour and null handling for byte arrays and strings
        /// are all decided there.
        /// </summary>
        protected override void WriteByteImp(string key, byte value) {
            m_innerContext.WriteByte (key, value);
        }

        protected override void WriteBytesImp(string key, byte[] value) {
            m_innerContext.WriteBytes (key, value);
        }

        protected override void WriteSByteImp(string key, sbyte value) {
            m_innerContext.WriteSByte (key, value);
        }

        protected override void WriteShortImp(string key, short value) {
            m_innerContext.WriteShort (key, value);
        }

        protected override void WriteUShortImp(string key, ushort value) {
            m_innerContext.WriteUShort (key, value);
        }

        protected override void WriteIntImp(string key, int value) {
            m_innerContext.WriteInt (key, value);
        }

        protected override void WriteUIntImp(string key, uint value) {
            m_innerContext.WriteUInt (key, value);
        }

        protected override void WriteLongImp(string key, long value) {
            m_innerContext.WriteLong (key, value);
        }

        protected override void WriteULongImp(string key, ulong value) {
            m_innerContext.WriteULong (key, value);
        }

        protected override void WriteFloatImp(string key, float value) {
            m_innerContext.WriteFloat (key, value);
        }

        protected override void WriteDoubleImp(string key, double value) {
            m_innerContext.WriteDouble (key, value);
        }

        protected override void WriteBoolImp(string key, bool value) {
            m_innerContext.WriteBool (key, value);
        }

        protected override void WriteCharImp(string key, char value) {
            m_innerContext.WriteChar (key, value);
        }

        protected override void WriteStringImp(string key, string value) {
            m_innerContext.WriteString (key, value);
        }

        protected override void WriteDecimalImp(string key, decimal value) {
            m_innerContext.WriteDecimal (key, value);
        }

        protected override void WriteDateTimeImp(string key, DateTime value) {
            m_innerContext.WriteDateTime (key, value);
        }
    }
}
