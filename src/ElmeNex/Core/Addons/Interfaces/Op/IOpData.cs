/*
 * Contract for operation data, with one check that returns whether the data is valid.
 */
namespace ElmeNex.Core.Addons.Interfaces.Op
{
	public interface IOpData
	{
		bool IsValid();
	}
}
