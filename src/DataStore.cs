/*
 * Keeps one object of type T as JSON in an encrypted data file (through DataUtils). Retrieve falls
 * back to a text asset of the same name among the resources when there is no file yet.
 */
using DebugTools;
using LitJson;
using UnityEngine;

public class DataStore<T> where T : class
{
    /// <summary>
    /// Returns null when neither the file nor the resource exists.
    /// </summary>
    public T Retrieve(string name)
    {
        string text = DataUtils.Retrieve(name);
        if (text == null)
        {
            TextAsset asset = Resources.Load<TextAsset>(name);
            if (asset != null)
            {
                Debugger.LogDebug(string.Format("{0} loaded from resources", name));
                text = asset.text;
            }
        }

        return RetrieveDirecltyFormTextFile(text);
    }

    public void Store(T data, string name)
    {
        DataUtils.Store(JsonMapper.ToJson(data), name);
    }

    /// <summary>
    /// Returns null for empty text; malformed JSON throws.
    /// </summary>
    public T RetrieveDirecltyFormTextFile(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        return JsonMapper.ToObject<T>(text);
    }
}
