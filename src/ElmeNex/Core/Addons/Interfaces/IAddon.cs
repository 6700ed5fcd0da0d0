/*
 * Base addon lifecycle: Initialize returns an enumerator, so it can be stepped over several frames
 * as a coroutine, and Deinitialize undoes it.
 */
using System.Collections;

namespace ElmeNex.Core.Addons.Interfaces
{
	public interface IAddon
	{
		string AddonName { get; }

		bool IsInitialized { get; }

		IEnumerator Initialize();

		void Deinitialize();
	}
}
