/*
 * BindToType resolves each type named in the stream and throws SerializationException for any type
 * IsAllowed rejects, so a load stops at the first disallowed type. IsAllowed checks array element
 * types and generic arguments recursively before judging the type itself.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// Restricts binary deserialization of save data to the game's own types,
/// primitives and generic collections.
/// </summary>
public sealed class SaveDataSerializationBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        // Type.GetType returns null for a name it cannot resolve, and IsAllowed rejects null.
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (!IsAllowed(type))
            throw new SerializationException("Type not allowed in save data: " + typeName);
        return type;
    }

    private static bool IsAllowed(Type type)
    {
        if (type == null)
            return false;
        if (type.IsArray)
            return IsAllowed(type.GetElementType());
        if (typeof(Delegate).IsAssignableFrom(type))
            return false;
        if (type.IsGenericType)
        {
            foreach (Type argument in type.GetGenericArguments())
            {
                if (!IsAllowed(argument))
                    return false;
            }
            // Once its arguments pass, the open definition is judged. For example, List<string>
            // passes because both string and List`1 from the core library's
            // System.Collections.Generic namespace are admitted.
            type = type.GetGenericTypeDefinition();
        }

        string assembly = type.Assembly.GetName().Name;
        // Admits Unity's default script assemblies, whose names start with Assembly-CSharp.
        if (assembly.StartsWith("Assembly-CSharp", StringComparison.Ordinal))
            return true;

        // From the core library only these value-like types and generic collections are admitted;
        // types from any other assembly are rejected.
        if (type.Assembly == typeof(object).Assembly)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                   type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) ||
                   type.Namespace == "System.Collections.Generic";
        }

        return false;
    }
}
