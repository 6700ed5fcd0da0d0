/*
 * Keyed reader over a data context: BeginRead and EndRead bracket a named nested section, each
 * primitive read takes a key, and Close ends the context.
 */
using System;

namespace ElmeNex.Core.Data.Serialization.Interfaces
{
	public interface IDataContextReader : IDataContext
	{
		/// <summary>
		/// EndRead takes the same nameInParent parameter, so a begin and its end can be matched in
		/// pairs.
		/// </summary>
		void BeginRead(string nameInParent);

		void EndRead(string nameInParent);

		/// <summary>
		/// Close is declared here and again on the writer, because IDataContext does not declare
		/// it.
		/// </summary>
		void Close();

		byte ReadByte(string key);

		byte[] ReadBytes(string key);

		sbyte ReadSByte(string key);

		short ReadShort(string key);

		ushort ReadUShort(string key);

		int ReadInt(string key);

		uint ReadUInt(string key);

		long ReadLong(string key);

		ulong ReadULong(string key);

		float ReadFloat(string key);

		double ReadDouble(string key);

		bool ReadBool(string key);

		char ReadChar(string key);

		string ReadString(string key);

		decimal ReadDecimal(string key);

		DateTime ReadDateTime(string key);
	}
}
