using System;

namespace ElmeNex.Core.Data.Serialization.Interfaces
{
	/// <summary>
	/// Keyed writer that mirrors the reader: every Write method has a Read counterpart of the same
	/// type in IDataContextReader, BeginWrite and EndWrite bracket named sections, and Flush and
	/// Close finish the output.
	/// </summary>
	public interface IDataContextWriter : IDataContext
	{
		/// <summary>
		/// Only the writer declares Flush; the reader has no matching method.
		/// </summary>
		void Flush();

		/// <summary>
		/// Mirrors BeginRead, which takes the same nameInParent parameter, so a section is written
		/// and read under one name.
		/// </summary>
		void BeginWrite(string nameInParent);

		void EndWrite(string nameInParent);

		void Close();

		void WriteByte(string key, byte value);

		void WriteBytes(string key, byte[] value);

		void WriteSByte(string key, sbyte value);

		void WriteShort(string key, short value);

		void WriteUShort(string key, ushort value);

		void WriteInt(string key, int value);

		void WriteUInt(string key, uint value);

		void WriteLong(string key, long value);

		void WriteULong(string key, ulong value);

		void WriteFloat(string key, float value);

		void WriteDouble(string key, double value);

		void WriteBool(string key, bool value);

		void WriteChar(string key, char value);

		void WriteString(string key, string value);

		void WriteDecimal(string key, decimal value);

		void WriteDateTime(string key, DateTime value);
	}
}
