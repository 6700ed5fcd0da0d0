/*
 * Registers reader and writer implementation types and builds serializers from them by name. Each
 * public method fixes the context type, reader or writer, and forwards to RegisterHelper keyed on
 * DataSerializerImpl of that context, so readers and writers live in separate registries. Creating
 * a serializer makes a new wrapper and asks the registry to instantiate the implementation
 * matching the serializer name. It then passes the context parameters to the wrapper and, if one
 * is given, replaces its capability object.
 */
using ElmeNex.Core.Data.Serialization.Chain;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Utils;
using System;
using System.Collections.Generic;

namespace ElmeNex.Core.Data.Serialization
{
	/// <summary>
	/// Data serializer factory
	///		Static
	/// </summary>
	public static class DataSerializerFactory
	{
		public static void RegisterReader(Type reader)
		{
			RegisterSerializer<DataContextReader>(reader);
		}
		public static void RegisterWriter(Type writer)
		{
			RegisterSerializer<DataContextWriter>(writer);
		}
		
		/// <summary>
		/// Lets RegisterHelper find and register implementations of both kinds by itself;
		/// UnRegisterAll clears both registries in the same pairing.
		/// </summary>
		public static void RegisterAll()
		{
			AutoRegisterSerializer<DataContextReader>();
			AutoRegisterSerializer<DataContextWriter>();
		}

		public static DataSerializerReader CreateReader(string serializerName, Dictionary<string, object> contextParameters, DataSerializerCapa overrideCAPA)
		{
			return GetDataSerializer<DataSerializerReader, DataContextReader>(serializerName, contextParameters, overrideCAPA);
		}
		public static DataSerializerWriter CreateWriter(string serializerName, Dictionary<string, object> contextParameters, DataSerializerCapa overrideCAPA)
		{
			return GetDataSerializer<DataSerializerWriter, DataContextWriter>(serializerName, contextParameters, overrideCAPA);
		}

		public static void UnRegisterReader(Type reader)
		{
			UnRegisterSerializer<DataContextReader>(reader);
		}
		public static void UnRegisterWriter(Type writer)
		{
			UnRegisterSerializer<DataContextWriter>(writer);
		}

		public static void UnRegisterAll()
		{
			UnRegisterAll<DataContextReader>();
			UnRegisterAll<DataContextWriter>();
		}
		//---------------------------------------------------------------------
		private static void AutoRegisterSerializer<C>() where C : IDataContext
		{
			RegisterHelper<DataSerializerImpl<C>>.AutoRegister();
		}
		private static void RegisterSerializer<C>(Type item) where C : IDataContext
		{
			RegisterHelper<DataSerializerImpl<C>>.Register(item);
		}
		/// <summary>
		/// T is the public reader or writer wrapper and C its context type; they must match, as
		/// CreateReader pairs DataSerializerReader with DataContextReader.
		/// </summary>
		private static T GetDataSerializer<T, C>(string serializerName, Dictionary<string, object> contextParameters,
				DataSerializerCapa overrideCAPA)
			where T : DataSerializer<C>, new()
			where C : IDataContext
		{
			T dataSerializer = new T();

			if (dataSerializer != null)
			{
				// GetRegisterName is passed as the naming delegate the registry uses for this
				// lookup.
				dataSerializer.SetImplementation(
					RegisterHelper<DataSerializerImpl<C>>.Instantiate(serializerName,
						new RegisterHelper<DataSerializerImpl<C>>.GetRegisterName(GetRegisterName)),
					contextParameters);

				//OverrideSerializationChainData
				if (overrideCAPA != null)
				{
					dataSerializer.CAPA = overrideCAPA;
				}
			}
			return dataSerializer;
		}
		//---------------------------------------------------------------------
		private static void UnRegisterSerializer<C>(Type item) where C : IDataContext
		{
			RegisterHelper<DataSerializerImpl<C>>.UnRegister(item);
		}
		private static void UnRegisterAll<C>() where C : IDataContext
		{
			RegisterHelper<DataSerializerImpl<C>>.Clean();
		}

		//---------------------------------------------------------------------
		private static string GetRegisterName(string family, Type serializerType)
		{
			// The reader implementation type gets Read and any other type gets Writ, so family
			// Save yields Save.SerializerReader or Save.SerializerWriter.
			return string.Format("{0}.Serializer{1}er", family,
				serializerType.Equals(typeof(DataSerializerImpl<DataContextReader>)) ? "Read" : "Writ");
		}
	}
}
