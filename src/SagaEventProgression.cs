/*
 * Save record pairing a saga event key with its list of chapter progressions. Static helpers write
 * a list of these records as a Base64 BinaryFormatter string and read it back through
 * SaveDataSerializationBinder.
 */
using ElmeNex.Core.Data.Attributes;
using ElmeNex.CustomizationSoccer.Assets;
using ElmeNex.Core.Utils;
using ElmeNex.CustomizationSoccer;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;

[System.Serializable]
public class SagaEventProgression
{
	public string Key;
	public List<ChapterProgression> Progression;

    /// <summary>
    /// Starts with an empty key and an empty list, so neither field begins as null.
    /// </summary>
    public SagaEventProgression(){
        this.Key = string.Empty;
        this.Progression = new List<ChapterProgression>();
    }

	/// <summary>
	/// Keeps the given list instance, so later changes made by the caller show up here.
	/// </summary>
	public SagaEventProgression(string key, List<ChapterProgression> progression){
        this.Key = key;
        this.Progression = progression;
    }

    public static string ToStringSerialization(List<SagaEventProgression> sagaEventsProgression)
    {
        if (!sagaEventsProgression.GetType().IsSerializable)
            return null;
        
        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(ms, sagaEventsProgression);
            return System.Convert.ToBase64String(ms.ToArray());
        }
    }

    /// <summary>
    /// Returns null when the decoded root is not a List&lt;SagaEventProgression&gt;; the binder
    /// throws on any disallowed type.
    /// </summary>
    public static List<SagaEventProgression> FromStringDeserialization(string serializedString)
    {
        var toBytes = System.Convert.FromBase64String(serializedString);
        using (MemoryStream ms = new MemoryStream(toBytes))
        {
            List<SagaEventProgression> sagaEventsProgression = new BinaryFormatter { Binder = new SaveDataSerializationBinder() }.Deserialize(ms) as List<SagaEventProgression>;
            return sagaEventsProgression;
        }
    }
}
