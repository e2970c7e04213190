// Stand-in for Unity's Resources: assets from the files under <AppContext.BaseDirectory>/Resources (Unity's
// Assets/Resources), looked up case-insensitively by path without extension. TextAsset from .json/.txt/.bytes/.xml/.csv,
// ScriptableObject from .asset (JSON of its serialized fields), GameObject (or one of its components) from .prefab
// (JSON tree, see AssetData.BuildPrefab); art and sound are blank placeholders, with or without a file (see Load).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, List<string>> index;                   // lower-case path without extension -> files
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        static Dictionary<string, List<string>> Index
        {
            get
            {
                if (index != null) return index;
                index = new Dictionary<string, List<string>>();
                if (!Directory.Exists(Root)) return index;
                foreach (string file in Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                {
                    if (!AssetData.Known(AssetData.Ext(file))) continue;
                    string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
                    string key = Key(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                    if (!index.TryGetValue(key, out var list)) index[key] = list = new List<string>();
                    list.Add(file);
                }
                foreach (var list in index.Values) list.Sort((a, b) => AssetData.Rank(a).CompareTo(AssetData.Rank(b)));
                return index;
            }
        }

        static string Key(string path) => (path ?? "").Replace('\\', '/').Trim().Trim('/').ToLowerInvariant();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type want = systemTypeInstance ?? typeof(Object);
            string key = Key(path);
            if (Index.TryGetValue(key, out var files))
                foreach (string file in files)
                {
                    Object o = LoadFile(file, want);
                    if (o != null) return o;
                }
            // Art and sound need no file: a blank placeholder named after the asset, for a typed load or an untyped one
            // under Textures/ (where the code loads textures untyped); any other untyped load of no file is null.
            return AssetData.IsArt(want) && (want != typeof(Object) || key.StartsWith("textures/")) ? AssetData.Cached(cache, key + "|" + AssetData.ArtClass(want).FullName, () => AssetData.Placeholder(want, Path.GetFileName(path.Trim().Trim('/')))) : null;
        }

        static Object LoadFile(string file, Type want) =>
            AssetData.Load(file, () => File.ReadAllBytes(file), want, cache, (p, t) => Load(p, t));

        // Every asset of the type in the folder and its subfolders (or the one asset the path names), ordered by path.
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Type want = systemTypeInstance ?? typeof(Object);
            string key = Key(path);
            var found = new List<Object>();
            foreach (var kv in Index.OrderBy(kv => kv.Key, StringComparer.Ordinal))
                if (key == "" || kv.Key == key || kv.Key.StartsWith(key + "/"))
                    foreach (string file in kv.Value)
                    {
                        Object o = LoadFile(file, want);
                        if (o != null && !found.Contains(o)) found.Add(o);
                    }
            return found.ToArray();
        }

        // Nothing the game can still reach is unloaded, so loaded assets stay as they are.
        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.HostDone();

        // The asset is dropped; the next Load reads it again.
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string k in cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToList()) cache.Remove(k);
        }

        internal static void HostReset() { index = null; cache.Clear(); AssetData.HostReset(); }
    }
}
