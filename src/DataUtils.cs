/*
 * Persists strings as encrypted files under Unity's persistentDataPath, naming each file after a
 * key with a .json extension, and adds a list shuffle extension. Store encrypts through
 * StringCipher before writing. Retrieve reads and decrypts, re-saves any file it finds in plain
 * form, and leaves the last result in the static ObjectTray. Update and Delete resolve paths
 * through the same GetPath, which creates the folder when it is missing.
 */
using DebugTools;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class DataUtils
{ 
    /// <summary>
    /// Shared across calls: holds the last text Retrieve produced, or null after a missing file.
    /// </summary>
    public static string ObjectTray
    {
        get;
        private set;
    }

    private static string currentFilePath = Application.persistentDataPath + "/";

    public static void Store(string objectToStore, string fileName)
    {
        string filePath = GetPath(fileName);

        // File.CreateText overwrites an existing file at the path.
        using (TextWriter textWriter = File.CreateText(filePath))
        {
            string encryptedText = StringCipher.Encrypt(objectToStore);
            textWriter.Write(encryptedText);
        }
    }

    public static string Retrieve(string _fileName)
    {
        Debugger.LogDebug(string.Format("Load from: {0}", _fileName));
        string filePath = GetPath(_fileName);
        FileInfo fileExists = new FileInfo(filePath);

        if (fileExists.Exists)
        {
            using (TextReader textReader = new StreamReader(filePath))
            {
                ObjectTray = textReader.ReadToEnd();
            }
        }
        else
        {
            ObjectTray = null;
            Debugger.LogDebug(filePath + " not found");
        }

        if (ObjectTray != null)
        {
            // Text not shaped like Base64 is treated as a plain save. It is encrypted back to disk
            // and returned as read.
            if (!StringCipher.IsEncrypted(ObjectTray))
            {
                Store(ObjectTray, _fileName);
            }
            else
            {
                ObjectTray = StringCipher.Decrypt(ObjectTray);
            }
        }
        return ObjectTray;
    }

    public static void Update(string objectToUpdate, string fileName)
    {
        string filePath = GetPath(fileName);
        FileInfo fileSaveExists = new FileInfo(filePath);

        if (fileSaveExists.Exists)
        {
            Delete(fileName);
        }
        Store(objectToUpdate, fileName);
    }

    public static void Delete(string fileName)
    {
        string filePath = GetPath(fileName);
        FileInfo fileSaveExists = new FileInfo(filePath);

        if (fileSaveExists.Exists)
        {
            fileSaveExists.Delete();
        }
        else
        {
            // A missing file is only logged; no exception is thrown.
            Debugger.LogError("You can not delete " + filePath + " because it does not exist.");
        }
    }

    private static string GetPath(string objectId)
    {
        string path = currentFilePath + objectId + ".json";
        DirectoryInfo dir = new DirectoryInfo(currentFilePath);

        if (!dir.Exists)
        {
            dir.Create();
        }

        return path;
    }

    /// <summary>
    /// Returns a new list and leaves the input unchanged. The int overload of Random.Range excludes
    /// its upper bound, so each pick is a valid index. Example: [a,b,c] draws one of three, then
    /// one of two, then the last.
    /// </summary>
    public static List<T> ShuffleList<T>(this List<T> input)
	{
        List<T> baseList = new List<T>(input);
        List<T> shuffledList = new List<T>();
		int randomIndex;

		while (baseList.Count > 0)
		{
			// shuffling position
			randomIndex = UnityEngine.Random.Range(0, baseList.Count);
			shuffledList.Add(baseList[randomIndex]);
			baseList.RemoveAt(randomIndex);

        }
		return shuffledList;
	}
}
