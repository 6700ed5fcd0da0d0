/*
 * Backend addon that creates a serializer capability object during initialization and fills its
 * link chain from the type names listed in ChainData.
 */
using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Chain;
using ElmeNex.Core.Data.Serialization.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ElmeNex.Core.Addons
{
	public abstract class SerializerBackendAddon : BackendAddon
	{
		public DataSerializerCapa OverrideCAPA
		{
			get;
			private set;
		}
		public SerializerAddonConfig SerializerAddonConfig
		{
			get
			{
				return AddonConfig as SerializerAddonConfig;
			}
		}

		public bool IsMultiContextEnabled;
		public List<string> ChainData;

		protected abstract DataSerializerCapa CreateOverrideCapaImpl();

		public override string AddonName
		{
			get
			{
				// Overrides the base rule, so FooSerializerBackendAddon yields Foo rather than
				// FooSerializer.
				return GetType().Name.Replace("SerializerBackendAddon", string.Empty);
			}
		}

		protected SerializerBackendAddon()
			: base()
		{ }

		protected override IEnumerator InitializeImpl()
		{
			OverrideCAPA = CreateOverrideCapaImpl();
			yield return null;
			OverrideCAPA.IsMultiContextEnabled = IsMultiContextEnabled;
			// ChainData must be set before this runs. Empty or "Invalid" ids are skipped, and
			// every other id must name a type Type.GetType can resolve, else instantiation throws.
			OverrideCAPA.ChainData = new List<ISerializationLink>(ChainData.Count);

			ChainData.ForEach(delegate (string id)
			{
				if (string.IsNullOrEmpty(id) || "Invalid".Equals(id))
				{
					return;
				}

				OverrideCAPA.ChainData.Add(Activator.CreateInstance(Type.GetType(id)) as ISerializationLink);
			});
		}
	}
}
