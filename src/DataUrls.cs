/*
 * Holds three download addresses and turns them into text and back: the object is written as JSON
 * with JsonUtility, then encoded as UTF-8 Base64, and decoding reverses both steps.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class DataUrls
{
    public string assets;
    public string datagame;
    public string events;

    public DataUrls(){

    }

    public DataUrls(string assets, string datagame, string events)
    {
        this.assets = assets;
        this.datagame = datagame;
        this.events = events;
    }

    public static string ToStringSerialization(DataUrls dataUrls)
    {
        // Only types marked Serializable are encoded; any other type gives null.
        if (!dataUrls.GetType().IsSerializable)
        {
            return null;
        }

        string json = JsonUtility.ToJson(dataUrls);
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
    }

    public static DataUrls FromStringDeserialization(string serializedString)
    {
        // FromBase64String throws on text that is not valid Base64.
        var bytes = Convert.FromBase64String(serializedString);

        return JsonUtility.FromJson<DataUrls>(Encoding.UTF8.GetString(bytes));
    }
}
