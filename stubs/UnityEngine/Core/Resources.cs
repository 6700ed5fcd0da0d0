/* Stand-in for UnityEngine.Resources: assets under <program folder>/Resources/ (or RESOURCES_PATH).
 * Prefabs and ScriptableObjects are JSON files (see AssetLoader), .txt/.json/.bytes files are text
 * assets; art (sprites, textures, sounds, materials, fonts, animations, ...) is a blank placeholder
 * named after its path. A path names a file without its extension, in any letter case. */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        private static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("RESOURCES_PATH");
                return string.IsNullOrEmpty(root) ? Path.Combine(AppContext.BaseDirectory, "Resources") : root;
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            path = path.Replace('\\', '/').Trim('/');
            if (IsArt(type))
            {
                // A non-abstract art type gives a blank object for any path, even one that names
                // no asset. Unity returns null when nothing is at the path.
                return Cached(path + ":" + type.FullName, () => Object.Create(type, path.Substring(path.LastIndexOf('/') + 1)));
            }
            Object found = null;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                found = FromFile(path, ".prefab.json", file => AssetLoader.LoadPrefab(File.ReadAllText(file), Name(path)));
                if (found is GameObject prefab && typeof(Component).IsAssignableFrom(type))
                {
                    found = prefab.GetComponent(type);
                }
            }
            if (found == null && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
            {
                found = FromFile(path, ".asset.json", file => AssetLoader.LoadAsset(File.ReadAllText(file), Name(path)));
            }
            foreach (string extension in new[] { ".txt", ".json", ".bytes" })
            {
                if (found == null && (type == typeof(Object) || type == typeof(TextAsset)))
                {
                    found = FromFile(path, extension, file => new TextAsset(File.ReadAllBytes(file)) { name = Name(path) });
                }
            }
            return type.IsInstanceOfType(found) ? found : null;
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest(path, type);
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(path, typeof(T));
        }

        /// <summary>Assets stay loaded here; a later Load gives the same object.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>
        /// This stub frees nothing, because the cache keeps every loaded asset. Unity unloads
        /// assets that nothing references any longer.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation(op => true);
        }

        internal static void Reset()
        {
            loaded.Clear();
        }

        /// <summary>An engine asset type that has no file here (not a GameObject, component, script asset or text).</summary>
        private static bool IsArt(Type type)
        {
            return type != typeof(Object) && Serialized.IsEngine(type) && typeof(Object).IsAssignableFrom(type)
                && !new[] { typeof(GameObject), typeof(Component), typeof(ScriptableObject), typeof(TextAsset) }.Any(t => t.IsAssignableFrom(type));
        }

        private static string Name(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        private static Object Cached(string key, Func<Object> load)
        {
            if (!loaded.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = load();
                if (asset != null)
                {
                    loaded[key] = asset;
                }
            }
            return asset;
        }

        private static Object FromFile(string path, string extension, Func<string, Object> load)
        {
            string file = FindFile(path + extension);
            return file == null ? null : Cached(file, () => load(file));
        }

        /// <summary>The file for a path under the root, matched without regard to letter case as the engine does.</summary>
        private static string FindFile(string relative)
        {
            string exact = Path.Combine(Root, relative);
            if (File.Exists(exact))
            {
                return exact;
            }
            string current = Root;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length && current != null; i++)
            {
                IEnumerable<string> entries = i == parts.Length - 1
                    ? (Directory.Exists(current) ? Directory.EnumerateFiles(current) : Enumerable.Empty<string>())
                    : (Directory.Exists(current) ? Directory.EnumerateDirectories(current) : Enumerable.Empty<string>());
                current = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
            }
            return current;
        }
    }
}
