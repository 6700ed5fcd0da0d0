/*
 * Wraps another DataContextReader and hands every typed read, every begin/end of a named section,
 * the master header read and close straight to it under the same string key. Only what the inner
 * reader is never asked for is answered here: random access is claimed, Position reads as -1, and
 * the separate header token and version reads return fixed defaults. Validity and closability
 * mirror the inner context, so this wrapper is only as usable as the reader it was built on.
 */
using System;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Data.Serialization.Interfaces;

namespace ElmeNex.Serializers.Playfab.Data.Serialization.Playfab {
    public class ContextReader : DataContextReader {

        /// <summary>
        /// The reader that every call is delegated to. It is set once in the constructor and never
        /// replaced, and it is not null-checked, so a null reader only shows up as an exception on
        /// first access.
        /// </summary>
        private DataContextReader m_innerContext;

        public ContextReader (DataContextReader innerContext) : base (0) {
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
        /// Position is not tracked here: reads always give -1 and assigned values are discarded, so
        /// callers cannot seek through this wrapper.
        /// </summary>
        public override long Position {
            get { return -1; }
            set { }
        }
        #endregion


        /// <summary>
        /// The whole master header is read by the inner context. The token and version hooks below
        /// return an empty string and 0 without consulting it.
        /// </summary>
        public override bool ReadMasterHeader() {
            return m_innerContext.ReadMasterHeader ();
        }

        protected override string ReadHeaderTokenImpl() {
            return string.Empty;		
        }

        protected override uint ReadHeaderVersionImpl() {
            return 0;			
        }

        protected override uint ReadMasterVersionImpl() {
            return 0;			
        }

        protected override void BeginReadImpl(string nameInParent) {
            m_innerContext.BeginRead (nameInParent);	
        }

        protected override void EndReadImpl(string nameInParent) {
            m_innerContext.EndRead (nameInParent);				
        }

        /// <summary>
        /// Closing the wrapper also closes the inner reader, unlike ContextWriter, whose close hook
        /// leaves its inner writer open.
        /// </summary>
        protected override void CloseImp() {
            m_innerContext.Close ();
        }

        /// <summary>
        /// Each typed read below passes the key unchanged to the matching public Read method of the
        /// inner reader, so key lookup, missing-key handling and type conversion all follow that
        /// reader's rules.
        /// </summary>
        protected override byte ReadByteImp(string key) {
            return m_innerContext.ReadByte (key);
        }

        protected override byte[] ReadBytesImp(string key) {
            return m_innerContext.ReadBytes (key);
        }

        protected override sbyte ReadSByteImp(string key) {
            return m_innerContext.ReadSByte (key);
        }

        protected override short ReadShortImp(string key) {
            return m_innerContext.ReadShort (key);
        }

        protected override ushort ReadUShortImp(string key) {
            return m_innerContext.ReadUShort (key);
        }

        protected override int ReadIntImp(string key) {
            return m_innerContext.ReadInt (key);
        }

        protected override uint ReadUIntImp(string key) {
            return m_innerContext.ReadUInt (key);
        }

        protected override long ReadLongImp(string key) {
            return m_innerContext.ReadLong (key);
        }

        protected override ulong ReadULongImp(string key) {
            return m_innerContext.ReadULong (key);
        }

        protected override float ReadFloatImp(string key) {
            return m_innerContext.ReadFloat (key);
        }

        protected override double ReadDoubleImp(string key) {
            return m_innerContext.ReadDouble (key);
        }

        protected override bool ReadBoolImp(string key) {
            return m_innerContext.ReadBool (key);
        }

        protected override char ReadCharImp(string key) {
            return m_innerContext.ReadChar (key);
        }

        protected override string ReadStringImp(string key) {
            return m_innerContext.ReadString (key);
        }

        protected override decimal ReadDecimalImp(string key) {
            return m_innerContext.ReadDecimal (key);
        }

        protected override DateTime ReadDateTimeImp(string key) {
            return m_innerContext.ReadDateTime(key);
        }
    }
}
