/*
 * Text files named "<name>.<ext>" in the persistent data folder, optionally kept encrypted with
 * StringCipher.
 */
using System.IO;
using UnityEngine;

namespace ElmeNex.Core.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// Checks the same path that Load, Save and Delete use. For example, name "save" and ext
        /// "json" give "save.json" in the persistent data folder.
        /// </summary>
        public static bool Exists(string name, string ext)
        {
            return File.Exists(GetPath(name, ext));
        }

        /// <summary>
        /// Returns null when the file does not exist.
        /// </summary>
        public static string Load(string name, string ext, bool encrypted = false)
        {
            // The encrypted flag must match the one used to Save, because the text goes through
            // StringCipher.Decrypt only when the flag is set.
            string path = GetPath(name, ext);
            if (!File.Exists(path))
            {
                return null;
            }

            string text = File.ReadAllText(path);
            return encrypted ? StringCipher.Decrypt(text) : text;
        }

        public static void Save(string content, string name, string ext, bool encrypted = false)
        {
            // Creates the folder first so a first save on a fresh install doesn't fail; this does
            // nothing when the folder exists. The file is overwritten whole.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(GetPath(name, ext), encrypted ? StringCipher.Encrypt(content) : content);
        }

        public static void Delete(string name, string ext)
        {
            // File.Delete does not throw when the file is missing.
            File.Delete(GetPath(name, ext));
        }

        private static string GetPath(string name, string ext)
        {
            return Path.Combine(Application.persistentDataPath, string.Format("{0}.{1}", name, ext));
        }
    }
}
