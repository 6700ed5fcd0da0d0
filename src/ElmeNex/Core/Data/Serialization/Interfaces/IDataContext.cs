/*
 * State shared by reader and writer contexts: capability flags and a settable 64-bit position.
 */
using System;

namespace ElmeNex.Core.Data.Serialization.Interfaces
{
	public interface IDataContext
	{
		bool SupportRandomAccess { get; }
		bool IsValid { get; }
		bool CanBeClosed { get; }
		Int64 Position { get; set; }
	}
}
