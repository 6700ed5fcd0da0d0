/*
 * Saves and restores one member marked as a child, which may hold a DataContainer, a List<> or a
 * Dictionary<,>. SerializeImp and DeserializeImp pick a branch from the member's type. Each branch
 * writes or reads a version byte first, and collections then a count and one entry per index under
 * keys built from Name. DataContainer values, alone or inside a collection, go through
 * SerializeDataContainer and DeserializeDataContainer_0. These write a validity flag, then a chain
 * flag, then the payload through either a SerializationChain or DataContainerFactory. Reads must
 * take keys in the same order the writer produced them, and loading updates the instances already
 * held instead of always building new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Chain;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Debug;

namespace ElmeNex.Core.Data.Attributes
{
    /// <summary>
    /// should decorate the variable (similar to field but considered as container)
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Field | AttributeTargets.Property,
        Inherited = true
        , AllowMultiple = false
    )]
    public sealed class ChildAttribute : PropertyChildAttribute
    {
        /// <summary>
        /// Format versions written as the first byte of each branch; a reader that finds any other
        /// value logs an error and fails instead of guessing the layout.
        /// </summary>
        private const int DATACONTAINER_VERSION = 0;
        private const int DICT_VERSION = 0;
        private const int LIST_VERSION = 0;

        /// <summary>
        /// Every argument is passed straight to PropertyChildAttribute; Name and the Child*
        /// preferences used below come from there.
        /// </summary>
        public ChildAttribute(string name, uint order = 0
            , bool preferBase64 = false
            , bool preferOwnContext = false
            , bool preferCompression = false
            , bool preferCryptography = false
            , bool editorReadOnly = false
            , bool editorShowEvenIfReadOnly = false
            , string editorTooltip = "")
            : base(name, order
                 , preferBase64, preferOwnContext, preferCompression, preferCryptography
                 , editorReadOnly, editorShowEvenIfReadOnly, editorTooltip)
        {
        }

        #region Private Properties

        /// <summary>
        /// Key of the version byte, e.g. Name "Items" gives "Items_Version".
        /// </summary>
        private string Version_Key
        {
            get { return string.Format("{0}_Version", Name); }
        }

        private string Count_Key
        {
            get { return Count_Custom_Key(Name); }
        }

        private string IsBase64_Key
        {
            get { return string.Format("{0} IsBase64", Name); }
        }

        private string IsCompressed_Key
        {
            get { return string.Format("{0} IsCompressed", Name); }
        }

        private string IsEncrypted_Key
        {
            get { return string.Format("{0} IsEncrypted", Name); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Key suffix helpers: an entry name such as "Items (2)" becomes "Items (2) (Count)",
        /// "Items (2) (key)", "Items (2) (value)", "Items (2) (isValid)" or "Items (2)_useChain",
        /// so each flag of an entry gets its own key.
        /// </summary>
        private static string Count_Custom_Key(string key)
        {
            return string.Format("{0} (Count)", key);
        }

        private static string Key_Custom_Key(string key)
        {
            return string.Format("{0} (key)", key);
        }

        private static string Value_Custom_Key(string key)
        {
            return string.Format("{0} (value)", key);
        }

        private static string IsValid_Custom_Key(string key)
        {
            return string.Format("{0} (isValid)", key);
        }

        private static string UseChain_Custom_Key(string key)
        {
            return string.Format("{0}_useChain", key);
        }

        /// <summary>
        /// Checks for DataContainer first, because a container type need not be generic; only
        /// otherwise is the open generic definition compared against List&lt;&gt; and
        /// Dictionary&lt;,&gt;. Any other type logs an error and returns false with a null result.
        /// </summary>
        protected override bool DeserializeImp(DataSerializerReader data, string context,
            object value, Type valueType, out object ret)
        {
            bool success;

            if (IsSameOrSubClass(valueType, typeof(DataContainer)))
            {
                success = DeserializeImp_DataContainer(data, context, value, valueType, out ret);
            }
            else
            {
                var genericType = valueType.IsGenericType ? valueType.GetGenericTypeDefinition() : null;
                if (genericType == typeof(List<>))
                {
                    success = DeserializeImp_List(data, context, value, valueType, out ret);
                }
                else if (genericType == typeof(Dictionary<,>))
                {
                    success = DeserializeImp_Dict(data, context, value, valueType, out ret);
                }
                else
                {
                    Logger.LogError("[ChildAttribute] - DeserializeImp: Do not know how to deserialize {0}", valueType);
                    ret = null;
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Mirrors DeserializeImp with the same type checks in the same order, so a member is
        /// always written and read by the matching pair of branch methods.
        /// </summary>
        protected override void SerializeImp(DataSerializerWriter data, string context,
            object value, Type valueType)
        {
            if (IsSameOrSubClass(valueType, typeof(DataContainer)))
            {
                SerializeImp_DataContainer(data, context, value);
            }
            else
            {
                var genericType = valueType.IsGenericType ? valueType.GetGenericTypeDefinition() : null;
                if (genericType == typeof(List<>))
                {
                    SerializeImp_List(data, context, value, valueType);
                }
                else if (genericType == typeof(Dictionary<,>))
                {
                    SerializeImp_Dict(data, context, value, valueType);
                }
                else
                {
                    Logger.LogError("[ChildAttribute] - SerializeImp: Do not know how to serialize {0}", valueType);
                }
            }
        }

        /// <summary>
        /// Reads one possibly-null container in the order SerializeDataContainer wrote it. item
        /// comes in as the existing instance, if any, so the chain or factory can fill it in place.
        /// On return it holds the loaded object, or null when the saved flag marked it as absent.
        /// Returns false only when the payload could not be read, and item is nulled then as well.
        /// </summary>
        private bool DeserializeDataContainer_0(DataSerializerReader data, string context, string key, ref DataContainer item,
            string nameInParent)
        {
            // A false validity flag means null was saved; nothing more was written for this entry,
            // so reading stops here and success is reported with a null item.
            var isValid = data.ReadBool(IsValid_Custom_Key(nameInParent), context);
            if (!isValid)
            {
                item = null;
                return true;
            }

            // The nested context is opened only for valid entries, matching the writer, which
            // creates it only after writing a true validity flag.
            var finalContext = CheckAndCreateContext<DataContextReader>(data, context, key);

            // The writer decided per entry whether the chain was used, so the reader follows that
            // stored flag rather than its own capabilities.
            var useChain = data.ReadBool(UseChain_Custom_Key(nameInParent), finalContext);
            if (useChain)
            {
                // The chain result is written back into item through ref, which is why item must
                // already be typed as DataContainer.
                var chain = new SerializationChain();
                // item has the implicit type!
                var success = chain.Deserialize(data, nameInParent, finalContext, ref item);
                if (!success)
                {
                    item = null;
                    return false;
                }
            }
            else
            {
                // Without a chain the factory reads the container under the "(value)" key inside
                // the nested context.
                var success = DataContainerFactory.Deserialize(data, finalContext, Value_Custom_Key(nameInParent), ref item);
                if (!success)
                {
                    item = null;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes one container entry: validity flag, then inside a nested context the chain flag
        /// and the payload. Returns true only when content was written and serialized, so a null
        /// item returns false without any error being logged.
        /// </summary>
        private bool SerializeDataContainer(DataSerializerWriter data, string context, string key, DataContainer item,
            string nameInParent)
        {
            // ReferenceEquals avoids any overloaded equality on DataContainer when testing for
            // null.
            var writeContent = !ReferenceEquals(item, null);

            // write if element is null or not
            data.WriteBool(TransformKey(data.CAPA.IsEditor, IsValid_Custom_Key(nameInParent), typeof(bool),
                isTemp: true, editorReadOnly: false, editorTooltip: "Is Object Valid?"), writeContent, context);

            // Null entries stop after the validity flag, which keeps the reader's early return in
            // DeserializeDataContainer_0 aligned with what was written.
            if (writeContent)
            {
                // Each non-null child gets its own context named by key, so equally named fields
                // of different children do not collide.
                var finalContext = CheckAndCreateContext<DataContextWriter>(data, context, key);

                // can I use a chain? e.g. serialization
                var isChainable = data.CAPA.WillUseSerializationChain(ChildPreferBase64Enconde, ChildPreferCompression, ChildPreferCryptography);
                data.WriteBool(TransformKey(data.CAPA.IsEditor, UseChain_Custom_Key(nameInParent), typeof(bool),
                    isTemp: true, editorReadOnly: false, editorTooltip: "Use Chain"), isChainable, finalContext);

                // The chain applies the Base64, compression and encryption preferences the writer
                // capabilities agreed to use, as reported by WillUseSerializationChain.
                if (isChainable)
                {
                    // serialize using the chain
                    var chain = new SerializationChain();
                    // itemValue has the implicit type!
                    var success = chain.Serialize(data, nameInParent, item, finalContext, ChildPreferBase64Enconde,
                        ChildPreferCompression, ChildPreferCryptography);
                    if (!success)
                    {
                        Logger.LogError("<color=red>[ChildAttribute] - SerializeDataContainer</color>: Can´t serialize with chain [{0}]", Name);
                        return false;
                    }
                }
                else
                {
                    // just use the factory
                    var success = DataContainerFactory.Serialize(data, finalContext, Value_Custom_Key(nameInParent), item);
                    if (!success)
                    {
                        Logger.LogError("<color=red>[ChildAttribute] - SerializeDataContainer</color>: Can´t serialize DataContainer [{0}] as [{1}]", Name, nameInParent);
                        return false;
                    }
                }
            }

            // Reaching here with content means the chosen serializer succeeded, so this returns
            // true; a null item returns false.
            return writeContent;
        }

        #region DataContainer

        private bool DeserializeImp_DataContainer(DataSerializerReader data, string context,
            object value, Type valueType, out object ret)
        {
            // The version is read from the parent context, before any nested context is opened.
            var retVersion = data.ReadByte(Version_Key, context);
            if (retVersion == DATACONTAINER_VERSION)
            {
                return DeserializeImp_DataContainer_0(data, context, value, valueType, out ret);
            }

            Logger.LogError("[ChildDictAttribute] - DeserializeImp_DataContainer: Don´t know how to deserialize version {0}",
                            retVersion);
            ret = null;
            return false;
        }

        private bool DeserializeImp_DataContainer_0(DataSerializerReader data, string context,
            object value, Type valueType, out object ret)
        {
            // Nested context name is parent context plus member name, e.g. "root" and "Hero" give
            // "root_Hero"; the writer builds the same string.
            var contextChild = string.Format("{0}_{1}", context, Name);
            // here we can store the key too

            var retValue = value as DataContainer;
            // The current field value is passed in so an existing child object is reused; if value
            // is not a DataContainer, as gives null and a new one depends on the factory or chain.
            if (!DeserializeDataContainer_0(data, context, contextChild, ref retValue, Name))
            {
                ret = null;
                return false;
            }

            // ret may be null here, which is a valid result when the saved flag said the child was
            // absent.
            ret = retValue;
            return true;
        }

        private void SerializeImp_DataContainer(DataSerializerWriter data, string context,
            object value)
        {
            // The version byte must be written before anything else so
            // DeserializeImp_DataContainer can check it first.
            data.WriteByte(TransformKey(data.CAPA.IsEditor, Version_Key, typeof(int), isTemp: true, editorReadOnly: false, editorTooltip: "DataContainer Serialization Version"),
                           DATACONTAINER_VERSION, context);

            var contextChild = string.Format("{0}_{1}", context, Name);
            // here we can store the key too
            if (!SerializeDataContainer(data, context, contextChild, value as DataContainer, Name))
            {
                // A false result with a non-null value means the value was not a DataContainer or
                // its serialization failed; a plain null value is expected and logs nothing.
                if (!ReferenceEquals(value, null))
                {
                    Logger.LogWarning("[ChildAttribute] - SerializeImp_DataContainer: {0} is not child of DataContainer, will not be serialized", value.GetType());
                }
            }
        }

        #endregion DataContainer

        #region Dictionary

        private bool DeserializeImp_Dict(DataSerializerReader data, string context,
            object value, Type valueType, out object ret)
        {
            var retVersion = data.ReadByte(Version_Key, context);
            if (retVersion == DICT_VERSION)
            {
                return DeserializeImp_Dict_0(data, context, value, valueType, out ret);
            }

            Logger.LogError("[ChildDictAttribute] - DeserializeImp_Dict: Don´t know how to deserialize version {0}",
                            retVersion);
            ret = null;
            return false;
        }

        private bool DeserializeImp_Dict_0(DataSerializerReader data, string context,
            object value, Type valueType, out object ret)
        {
            // generics[0] is the key type and generics[1] the value type of the dictionary.
            var generics = valueType.GetGenericArguments();

            var countDict = data.ReadInt(Count_Key, context);

            // The existing dictionary is updated in place when present, otherwise a fresh instance
            // of the exact declared type is created.
            var retValue = (value != null ? value : Activator.CreateInstance(valueType)) as IDictionary;
            IList keysToRemove = null;

            // Existing keys are gathered as removal candidates, but only when the dictionary
            // already holds entries; each key read back is struck from this list below.
            if (retValue.Count > 0)
            {
                keysToRemove = Activator.CreateInstance(typeof(List<>).MakeGenericType(generics[0])) as IList;
                foreach (var key in retValue.Keys)
                {
                    keysToRemove.Add(key);
                }
            }

            // Container values need the nested validity/chain path, while other values are read as
            // plain typed entries.
            var valueIsDataContainer = IsSameOrSubClass(generics[1], typeof(DataContainer));

            for (var index = 0; index < countDict; index++)
            {
                // iterate and read all items
                var key = string.Format("{0} ({1})", Name, index);

                object retKey;
                // Entry i uses "Name (i) (key)", e.g. "Items (0) (key)", which is the key
                // SerializeImp_Dict wrote for index 0.
                var readKeyOk = ReadKeyValue(data, context, Key_Custom_Key(key), generics[0],
                                             out retKey);
                if (!readKeyOk)
                {
                    ret = null;
                    return false;
                }

                // we need to remove if it is in the list
                if (!ReferenceEquals(keysToRemove, null) && keysToRemove.Contains(retKey))
                {
                    // A key present in the saved data is kept, so it must not be deleted in the
                    // clean-up pass.
                    keysToRemove.Remove(retKey);
                }

                object retValueElement;

                if (valueIsDataContainer)
                {
                    // The existing value for this key is handed to the container reader so it can
                    // be refilled instead of replaced.
                    var existent = retValue.Contains(retKey) ? (retValue[retKey] as DataContainer) : null;
                    var success = DeserializeDataContainer_0(data, context, retKey.ToString(),
                        ref existent, key);
                    if (!success)
                    {
                        ret = null;
                        return false;
                    }

                    // A saved null entry still keeps its key in the dictionary, mapped to null,
                    // and skips the shared assignment below.
                    if (ReferenceEquals(existent, null))
                    {
                        if (retValue.Contains(retKey))
                        {
                            retValue[retKey] = null;
                        }
                        else
                        {
                            retValue.Add(retKey, null);
                        }
                        continue;
                    }

                    retValueElement = existent;
                }
                else
                {
                    // read any type
                    var readDataOk = ReadKeyValue(data, context,
                                                  Value_Custom_Key(key), generics[1],
                                                  out retValueElement);
                    if (!readDataOk)
                    {
                        ret = null;
                        return false;
                    }
                }

                // Indexer assignment for existing keys and Add for new ones avoids the
                // duplicate-key error Add would raise.
                if (retValue.Contains(retKey))
                {
                    retValue[retKey] = retValueElement;
                }
                else
                {
                    retValue.Add(retKey, retValueElement);
                }

            }

            // Keys that were in the dictionary before loading but not in the saved data are
            // removed. For example, old keys A, B, C with saved keys A and C leave B in the list,
            // so B is dropped.
            if (!ReferenceEquals(keysToRemove, null))
            {
                // this removed the keys that are not part of the dictionary anymore
                foreach (var key in keysToRemove)
                {
                    if (retValue.Contains(key))
                    {
                        retValue.Remove(key);
                    }
                }
            }

            ret = retValue;
            return true;
        }

        private void SerializeImp_Dict(DataSerializerWriter data, string context,
            object value, Type valueType)
        {
            data.WriteByte(TransformKey(data.CAPA.IsEditor, Version_Key, typeof(int), isTemp: true, editorReadOnly: false, editorTooltip: "Dictionary Serialization Version"),
                DICT_VERSION, context);
            var generics = valueType.GetGenericArguments();
            // Treated as the non-generic IDictionary so keys and values can be handled without
            // knowing the type arguments at compile time.
            var valueAsDict = Convert.ChangeType(value, valueType) as IDictionary;

            var count = valueAsDict != null ? valueAsDict.Count : 0;
            data.WriteInt(TransformKey(data.CAPA.IsEditor, Count_Key, typeof(int), isTemp: true , editorReadOnly: true, editorTooltip: "Number of Items"),
                count, context);

            if (count > 0)
            {
                // Keys and values are copied into typed lists so they can be paired by index;
                // Dictionary enumerates Keys and Values in matching order, so keys[i] belongs with
                // values[i].
                var keys =
                    Activator.CreateInstance(typeof(List<>).MakeGenericType(generics[0])) as IList;
                foreach (var key in valueAsDict.Keys)
                {
                    keys.Add(key);
                }

                var values =
                    Activator.CreateInstance(typeof(List<>).MakeGenericType(generics[1])) as IList;
                foreach (var valueItem in valueAsDict.Values)
                {
                    values.Add(valueItem);
                }

                // Decided once for the whole dictionary, because every value shares the declared
                // value type.
                var valueIsDataContainer = IsSameOrSubClass(generics[1], typeof(DataContainer));

                for (var index = 0; index < count; index++)
                {
                    // Entry names depend only on position, e.g. "Items (3)", so a reader finds
                    // entries by index and recovers the real key from the stored key field.
                    var childName = string.Format("{0} ({1})", Name, index);
                    Logger.LogInfo(LogLevel.VERBOSE, "[ChildDictAttribute] - SerializeImp_Dict: about to serialize {0}",
                                   childName);

                    var key = keys[index];
                    WriteKeyValue(data, context, TransformKey(data.CAPA.IsEditor, Key_Custom_Key(childName), generics[0],
                        isTemp: true, editorReadOnly: true, editorTooltip: "Key"), key, generics[0]);

                    if (valueIsDataContainer)
                    {
                        // The key's string form names the nested context of this value, and
                        // DeserializeImp_Dict_0 uses retKey.ToString() to reach the same context.
                        SerializeDataContainer(data, context, key.ToString(), values[index] as DataContainer,
                            childName);
                    }
                    else
                    {
                        // Plain values are written under the "(value)" key for this index,
                        // matching the read in DeserializeImp_Dict_0.
                        WriteKeyValue(data, context, TransformCustomName(data.CAPA.IsEditor, Value_Custom_Key(childName), generics[1]), values[index],
                            generics[1]);
                    }
                }
            }
        }

        #endregion Dictionary

        #region List

        private bool DeserializeImp_List(DataSerializerReader data, string context,
            object value, Type valueType, out object ret)
        {
            var retVersion = data.ReadByte(Version_Key, context);
            if (retVersion == LIST_VERSION)
            {
                return DeserializeImp_List_0(data, context, value, valueType, out ret);
            }

            Logger.LogError("[ChildDictAttribute] - DeserializeImp_List: Don´t know how to deserialize version {0}",
                            retVersion);
            ret = null;
            return false;
        }

        private bool DeserializeImp_List_0(DataSerializerReader data, string context,
            object value, Type valueType, out object ret)
        {
            // The count is read before the list is touched; it sets how many indexed entries
            // follow.
            var countList = data.ReadInt(Count_Key, context);
            // An existing list is reused so items keep their identity; otherwise a new list of the
            // declared type is created.
            var retValue = (value != null ? value : Activator.CreateInstance(valueType)) as IList;
            var generics = valueType.GetGenericArguments();

            var valueIsDataContainer = IsSameOrSubClass(generics[0], typeof(DataContainer));

            for (var index = 0; index < countList; index++)
            {
                var key = string.Format("{0} ({1})", Name, index);
                object retData;
                if (valueIsDataContainer)
                {

                    // Only positions that already exist have an item to reuse; past the current
                    // end the container reader starts from null.
                    var existent = retValue.Count > index ? (retValue[index] as DataContainer) : null;
                    var success = DeserializeDataContainer_0(data, context, key, ref existent, key);
                    if (!success)
                    {
                        ret = null;
                        return false;
                    }

                    // A saved null stays in the list as a null slot so later indices keep their
                    // positions.
                    if (ReferenceEquals(existent, null))
                    {
                        if (retValue.Count > index)
                        {
                            retValue[index] = null;
                        }
                        else
                        {
                            retValue.Add(null);
                        }
                        continue;
                    }

                    retData = existent;
                }
                else
                {
                    var readDataOk = ReadKeyValue(data, context,
                        Value_Custom_Key(key), generics[0],
                        out retData);

                    if (!readDataOk)
                    {
                        ret = null;
                        return false;
                    }
                }

                // Overwrite in place while the list is long enough, otherwise append, so after the
                // loop the first countList slots hold the loaded data.
                if (retValue.Count > index)
                {
                    retValue[index] = retData;
                }
                else
                {
                    retValue.Add(retData);
                }
            }

            // Surplus old items are cut from the end. For example, an existing list of 5 with a
            // saved count of 3 gets its first 3 slots overwritten and 2 removed; a negative
            // difference removes nothing.
            var toRemove = retValue.Count - countList;
            for (var index = 0; index < toRemove; index++)
            {
                retValue.RemoveAt(retValue.Count - 1);
            }

            ret = retValue;
            return true;
        }

        private void SerializeImp_List(DataSerializerWriter data, string context,
            object value, Type valueType)
        {
            // Written first so DeserializeImp_List can reject layouts it does not know before
            // reading the count.
            data.WriteByte(TransformKey(data.CAPA.IsEditor, Version_Key, typeof(int), isTemp: true, editorReadOnly: false, editorTooltip: "List Serialization Version"), LIST_VERSION, context);
            var generics = valueType.GetGenericArguments();
            var valueAsList = value as IList;

            // The count is written before the entries because the reader loops on it and trims the
            // list against it.
            data.WriteInt(TransformKey(data.CAPA.IsEditor, Count_Key, typeof(int), isTemp: true, editorReadOnly: true, editorTooltip: "Number of Items"), valueAsList != null ? valueAsList.Count : 0, context);

            var valueIsDataContainer = IsSameOrSubClass(generics[0], typeof(DataContainer));

            for (var index = 0; valueAsList != null && index < valueAsList.Count; index++)
            {
                var childName = string.Format("{0} ({1})", Name, index);
                Logger.LogInfo(LogLevel.VERBOSE, "[ChildListAttribute] - SerializeImp_List: about to serialize [{0}]",
                               childName);

                if (valueIsDataContainer)
                {
                    // Container items use their entry name both as the context key and as the key
                    // prefix, matching the two uses of key in DeserializeImp_List_0.
                    SerializeDataContainer(data, context, childName, valueAsList[index] as DataContainer, childName);
                }
                else
                {
                    WriteKeyValue(data, context, TransformCustomName(data.CAPA.IsEditor,
                        Value_Custom_Key(childName), generics[0]), valueAsList[index],
                        generics[0]);
                }
            }
        }

        #endregion List
        #endregion
    }
}
