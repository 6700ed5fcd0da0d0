/*
 * Byte-to-byte transform step; each direction returns whether it succeeded and hands the result
 * back through an out array.
 */
namespace ElmeNex.Core.Data.Serialization.Interfaces
{
	public interface ISerializationLink
	{
		bool Deserialize(byte[] inData, out byte[] outData);

		bool Serialize(byte[] inData, out byte[] outData);
	}
}
