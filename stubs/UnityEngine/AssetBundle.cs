// Stand-in for Unity's AssetBundle (+ AssetBundleCreateRequest, AssetBundleRequest): a bundle file is a zip of entries in
// the plain forms Resources reads (see AssetData); art entries (e.g. an empty "tex.png") give placeholders. Assets are
// found as Unity finds them: by full path in the bundle, or by file name with or without extension, ignoring case.
// A bundle already loaded (and not unloaded) can't be loaded again, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>();

        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();   // path in the zip -> bytes
        readonly List<string> order = new List<string>();                                 // the paths, zip order
        readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        string source;

        AssetBundle() { }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return Open(Path.GetFullPath(path), Path.GetFileName(path), () => File.OpenRead(path));
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest(LoadFromFile(path));

        public static AssetBundle LoadFromMemory(byte[] binary) => Open(null, "", () => new MemoryStream(binary ?? new byte[0]));

        static AssetBundle Open(string source, string name, Func<Stream> open)
        {
            if (source != null && loaded.ContainsKey(source))
            {
                Debug.LogError("The AssetBundle '" + source + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var b = new AssetBundle { source = source, name = name };
            try
            {
                using var zip = new ZipArchive(open(), ZipArchiveMode.Read);
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    if (e.FullName.EndsWith("/")) continue;
                    using var s = e.Open();
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    string key = e.FullName.Replace('\\', '/');
                    if (!b.entries.ContainsKey(key)) b.order.Add(key);
                    b.entries[key] = ms.ToArray();
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + name + "'.");
                return null;
            }
            if (source != null) loaded[source] = b;
            return b;
        }

        IEnumerable<string> Matches(string name)
        {
            string n = (name ?? "").Replace('\\', '/').ToLowerInvariant();
            return order.Where(e => { e = e.ToLowerInvariant(); return e == n || Path.GetFileName(e) == n || Path.GetFileNameWithoutExtension(e) == n; });
        }

        Object LoadEntry(string entry, Type type) =>
            AssetData.Load(entry, () => entries[entry], type ?? typeof(Object), cache, (p, t) => LoadAsset(p, t) ?? Resources.Load(p, t));

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type) => Matches(name).Select(e => LoadEntry(e, type)).FirstOrDefault(o => o != null);

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest(LoadAsset(name, type));

        public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets(typeof(T)).Cast<T>().ToArray();
        public Object[] LoadAllAssets(Type type) => order.Select(e => LoadEntry(e, type)).Where(o => o != null).Distinct().ToArray();

        // Frees the bundle so it can be loaded again; with true, the assets taken from it are destroyed as well.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (source != null && loaded.TryGetValue(source, out AssetBundle b) && b == this) loaded.Remove(source);
            if (unloadAllLoadedObjects)
                foreach (Object o in cache.Values.Distinct()) if (o != null) DestroyImmediate(o, true);
            cache.Clear();
        }

        internal static void HostReset() => loaded.Clear();
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; }
        internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; HostCompleteNextFrame(); }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; }
        internal AssetBundleRequest(Object asset) { this.asset = asset; HostCompleteNextFrame(); }
    }
}
