/*
 * Saves and loads a game data record by looking up its tagged fields and properties at run time
 * and handing each one to its attributes. A save writes the class token, the class's current
 * version, every tagged member and then any custom data. A load checks the token and reads the
 * stored version. For an older version it reads the members that already existed, fills in the
 * ones added since, and gives subclasses a hook for each step. Data stored with a newer version
 * than the class knows is refused with an exception.
 */
using System;
using System.Linq;
using System.Reflection;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Debug;

namespace ElmeNex.Core.Data
{
    /// <summary>
    /// Subclasses tag members with PropertyAttribute-derived attributes and may override the hooks
    /// below. Each attribute does the actual init, read, write and upgrade for its member.
    /// </summary>
    public abstract class DataContainer : DataContainerFactory
    {
        /// <summary>
        /// FlattenHierarchy only affects static members, so this set yields the instance members
        /// the runtime type exposes, including inherited public and protected ones; private fields
        /// declared in a base class are not among them.
        /// </summary>
        private const BindingFlags BINDING_FLAGS = BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        private const string VERSION_TOKEN = "ver";

        /// <summary>
        /// Runs before the subclass constructor body, after subclass field initialisers, so
        /// attribute defaults overwrite initialiser values and the virtual pre/post hooks run on a
        /// not yet constructed subclass.
        /// </summary>
        protected DataContainer()
        {
            DefaultInitWithProperties();
        }

        /// <summary>
        /// A token mismatch or a newer version throws instead of returning false, so callers must
        /// handle NoDataException and FutureDataException as well as a false result.
        /// </summary>
        protected override bool Deserialize(DataSerializerReader data, string context, string dataToken)
        {
            var classData = GetClassData(GetType());

            // Validate Token
            if (!dataToken.Contains(classData.Token))
            {
                // The check is containment, not equality, so a dataToken that holds the class
                // token inside longer text still passes.
                throw new NoDataException($"<color=red>[DataContainer] - Deserialize</color>: Unable to read the TOKEN on context {context}");
            }

            // Get version and try to upgrade the data if necessary
            var version = data.ReadUInt(VERSION_TOKEN, 0, context);

            // Example: stored version 2 with InheritedCurrentVersion 3 loads here; stored version
            // 4 falls to the FutureDataException branch.
            if (version <= classData.InheritedCurrentVersion)
            {
                Logger.LogInfo( LogLevel.VERBOSE, "[DataContainer] - Deserialize: Loading version {0}", version );

                // Reading stops at the first failing step; members already read keep their loaded
                // values and the rest keep their defaults.
                if (!DeserializeWithProperties(data, version, context))
                {
                    Logger.LogError("<color=red>[DataContainer] - Deserialize</color>: Unable to read the properties");
                    return false;
                }

                if (!DeserializeCustom(data, version, context))
                {
                    Logger.LogError("<color=red>[DataContainer] - Deserialize</color>: Unable to read the custom");
                    return false;
                }

                // Upgrades run after all reads, so upgrade code for a newly added member can rely
                // on the older members already being loaded.
                if (!UpgradeWithProperties(data, version))
                {
                    Logger.LogError("<color=red>[DataContainer] - Deserialize</color>: Unable to upgrade the properties");
                    return false;
                }

                if (!UpgradeCustom(data, version))
                {
                    Logger.LogError("<color=red>[DataContainer] - Deserialize</color>: Unable to upgrade the custom");
                    return false;
                }
            }
            else if (version > classData.InheritedCurrentVersion)
            {
                // Refusing newer data keeps an older app from dropping members it does not know
                // about.
                throw new FutureDataException("<color=red>[DataContainer] - Deserialize</color>: Do not know how to read version {0} of the data, please update your App!", version);
            }
            else
            {
                Logger.LogError("<color=red>[DataContainer] - Deserialize</color>: Unable to read the VERSION");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any exception thrown while writing is caught and reported as false, and only its message
        /// is logged, so the stack trace is lost.
        /// </summary>
        protected override bool Serialize(DataSerializerWriter data, string context, string nameInParent)
        {
            try
            {
                var classData = GetClassData(GetType());

                // Start Container
                data.BeginWrite(context, nameInParent);

                // Add token to verify that we are loading the right file
                data.WriteString(TOKEN_TOKEN, classData.Token, context);

                // Add version
                data.WriteUInt(VERSION_TOKEN, classData.InheritedCurrentVersion, context);

                // Write data
                SerializeWithProperties(data, context);
                // Custom data is written after the tagged members, the same order
                // DeserializeCustom is called in.
                SerializeCustom(data, context);

                // End Container
                data.EndWrite(context, nameInParent);

                // Flush
                data.Flush(context);

                return true;
            }
            catch (Exception e)
            {
                // BeginWrite may already have run, so a failed save can leave a partly written
                // container in the writer.
                Logger.LogError("[DataContainer] - Serialize: Unable to Save!\n {0}", e.Message);
                return false;
            }
        }

        // ---------------------------------------------------------------------
        // PROPERTIES
        // ---------------------------------------------------------------------
        protected void DefaultInitWithProperties()
        {
            // The pre hook runs before any attribute Init, and the post hook after all of them, so
            // a subclass can prepare state that the attributes use and then adjust their results.
            DefaultPreInitWithPropertiesCustom();

            var type = GetType();

            // Skips the hidden backing fields of auto-properties, so those members are handled
            // only through the property loop below.
            foreach (var field in type.GetFields(BINDING_FLAGS).Where(fi => !fi.Name.EndsWith(">k__BackingField")))
            {
                InitMember(field);
            }

            foreach (var property in type.GetProperties(BINDING_FLAGS).Where(pi => !pi.Name.EndsWith(">k__BackingField")))
            {
                InitMember(property);
            }

            DefaultPostInitWithPropertiesCustom();
        }

        /// <summary>
        /// Fields are read before properties, the same order SerializeWithProperties writes them
        /// in.
        /// </summary>
        protected bool DeserializeWithProperties(DataSerializerReader data, uint dataVersion, string context)
        {
            var type = GetType();

            foreach (var field in type.GetFields(BINDING_FLAGS).Where(fi => !fi.Name.EndsWith(">k__BackingField")))
            {
                if (!DeserializeMember(field, data, dataVersion, context))
                {
                    return false;
                }
            }

            foreach (var property in type.GetProperties(BINDING_FLAGS).Where(pi => !pi.Name.EndsWith(">k__BackingField")))
            {
                if (!DeserializeMember(property, data, dataVersion, context))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Visits every tagged member, but only the attributes added after dataVersion act, so a
        /// record already at the current version upgrades nothing.
        /// </summary>
        protected bool UpgradeWithProperties(DataSerializerReader data, uint dataVersion)
        {
            var type = GetType();

            foreach (var field in type.GetFields(BINDING_FLAGS).Where(fi => !fi.Name.EndsWith(">k__BackingField")))
            {
                if (!UpgradeMember(field, data, dataVersion))
                {
                    return false;
                }
            }

            foreach (var property in type.GetProperties(BINDING_FLAGS).Where(pi => !pi.Name.EndsWith(">k__BackingField")))
            {
                if (!UpgradeMember(property, data, dataVersion))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes every tagged member whatever its AddedOnVersion, since the saved version is
        /// always the current one.
        /// </summary>
        protected void SerializeWithProperties(DataSerializerWriter data, string context)
        {
            var type = GetType();

            foreach (var field in type.GetFields(BINDING_FLAGS).Where(fi => !fi.Name.EndsWith(">k__BackingField")))
            {
                SerializeMember(field, data, context);
            }

            foreach (var property in type.GetProperties(BINDING_FLAGS).Where(pi => !pi.Name.EndsWith(">k__BackingField")))
            {
                SerializeMember(property, data, context);
            }
        }

        protected virtual void DefaultPreInitWithPropertiesCustom()
        { }

        protected virtual void DefaultPostInitWithPropertiesCustom()
        { }

        /// <summary>
        /// The default hooks do nothing and report success, so a subclass without custom data never
        /// fails these steps.
        /// </summary>
        protected virtual bool DeserializeCustom(DataSerializerReader data, uint dataVersion, string context) => true;

        protected virtual bool UpgradeCustom(DataSerializerReader data, uint dataVersion) => true;

        protected virtual void SerializeCustom(DataSerializerWriter data, string context)
        { }

        // ---------------------------------------------------------------------
        // Serialize/Deserialize Members - Private Methods
        // ---------------------------------------------------------------------
        // FIELDS
        private void InitMember(FieldInfo field)
        {
            foreach (var attribute in field.GetCustomAttributes(true).OfType<PropertyAttribute>())
            {
                attribute.Init(this, field);
            }
        }

        private bool DeserializeMember(FieldInfo field, DataSerializerReader data, uint version, string context)
        {
            // Only attributes whose member already existed in the stored version are read.
            // Example: with version 2, an attribute added on 2 is read and one added on 3 is
            // skipped here and upgraded instead.
            foreach (var attribute in field.GetCustomAttributes(true).OfType<PropertyAttribute>().Where(attr => attr.AddedOnVersion <= version))
            {
                if (!attribute.Deserialize(this, field, data, context))
                {
                    Logger.LogError("[DataContainer] - DeserializeMember: Do not know how to deserialize {0}", field.FieldType);
                    return false;
                }
            }

            return true;
        }

        private bool UpgradeMember(FieldInfo field, DataSerializerReader data, uint version)
        {
            // This is the complement of the read filter: with version 2, only attributes added on
            // 3 or later call Upgrade, which sets the member without reading the stored data.
            foreach (var attribute in field.GetCustomAttributes(true).OfType<PropertyAttribute>().Where(attr => attr.AddedOnVersion > version))
            {
                Logger.LogInfo( LogLevel.VERBOSE, "[DataContainer] - UpgradeMember: About to upgrade field [{0}]", attribute.Name );
                
                if (!attribute.Upgrade(this, field))
                {
                    Logger.LogError("[DataContainer] - UpgradeMember: Do not know how to upgrade {0}", field.FieldType);
                    return false;
                }
            }

            return true;
        }

        private void SerializeMember(FieldInfo field, DataSerializerWriter data, string context)
        {
            // Any exception from an attribute propagates to Serialize's catch.
            foreach (var attribute in field.GetCustomAttributes(true).OfType<PropertyAttribute>())
            {
                attribute.Serialize(this, field, data, context);
            }
        }

        // PROPERTIES
        private void InitMember(PropertyInfo property)
        {
            foreach (var attribute in property.GetCustomAttributes(true).OfType<PropertyAttribute>())
            {
                attribute.Init(this, property);
            }
        }

        private bool DeserializeMember(PropertyInfo property, DataSerializerReader data, uint version, string context)
        {
            // Same version rule as the field overload: only attributes added at or before the
            // stored version are read.
            foreach (var attribute in property.GetCustomAttributes(true).OfType<PropertyAttribute>().Where(attr => attr.AddedOnVersion <= version))
            {
                if (!attribute.Deserialize(this, property, data, context))
                {
                    Logger.LogError("[DataContainer] - DeserializeMember: Do not know how to deserialize {0}", property.PropertyType);
                    return false;
                }
            }

            return true;
        }

        private bool UpgradeMember(PropertyInfo property, DataSerializerReader data, uint version)
        {
            // Same rule as for fields: attributes added after the stored version are upgraded
            // instead of read.
            foreach (var attribute in property.GetCustomAttributes(true).OfType<PropertyAttribute>().Where(attr => attr.AddedOnVersion > version))
            {
                Logger.LogInfo( LogLevel.VERBOSE, "[DataContainer] - UpgradeMember: About to upgrade field [{0}]", attribute.Name );
                
                if (!attribute.Upgrade(this, property))
                {
                    Logger.LogError("[DataContainer] - UpgradeMember: Do not know how to upgrade {0}", property.PropertyType);
                    return false;
                }
            }

            return true;
        }

        private void SerializeMember(PropertyInfo property, DataSerializerWriter data, string context)
        {
            foreach (var attribute in property.GetCustomAttributes(true).OfType<PropertyAttribute>())
            {
                attribute.Serialize(this, property, data, context);
            }
        }
    }
}
