/*
 * A save conflict between two ConflictData candidates, which the caller settles by calling either
 * ChooseA or ChooseB.
 */
using ElmeNex.Core.Data.Serialization.Conflict;

namespace ElmeNex.Core.Data.Serialization.Interfaces
{
	public interface IConflict
	{
		ConflictData ConflictDataA { get; }
		ConflictData ConflictDataB { get; }

		void ChooseA();

		void ChooseB();
	}
}
