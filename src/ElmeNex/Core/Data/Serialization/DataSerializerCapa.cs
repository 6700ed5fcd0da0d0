/*
 * Holds the settings handed to serializers (editor flag, multi-context switch and the chain of
 * serialization links) and tells whether any link applies to given encoding, compression and
 * cryptography preferences.
 */
using ElmeNex.Core.Data.Serialization.Chain;
using ElmeNex.Core.Data.Serialization.Interfaces;
using System.Collections.Generic;

namespace ElmeNex.Core.Data.Serialization
{
	/// <summary>
	/// DataSerializerCapa tell's the serializer if a serialization step need to occur
	/// </summary>
	public abstract class DataSerializerCapa
	{
		public bool IsEditor { get; private set; }
		public bool IsMultiContextEnabled { get; set; }
		public List<ISerializationLink> ChainData { get; set; }

		protected DataSerializerCapa(bool isEditor, bool isMultiContextEnabled)
		{
			IsEditor = isEditor;
			IsMultiContextEnabled = isMultiContextEnabled;
		}

		public bool WillUseSerializationChain(bool preferBase64Enconde, bool preferCompression, bool preferCryptography)
		{
			// A null or empty chain gives false, and the first link that reports use returns true.
			// Each entry must be a SerializationLink, or the cast throws.
			if (ChainData != null)
			{
				foreach (var chain in ChainData)
				{
					var chainSerializationLink = (SerializationLink)chain;
					if (chainSerializationLink.WillBeUse(preferBase64Enconde, preferCompression, preferCryptography))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
