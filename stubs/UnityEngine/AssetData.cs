// Stand-in for Unity's asset import: turns the plain asset files that Resources and AssetBundle hold into objects.
//   .json .txt .bytes .xml .csv      -> TextAsset
//   .asset                           -> ScriptableObject: JSON of its serialized fields; its class from an optional
//                                       "m_Script":"ClassName" key, else a class named like the file, else the type asked for
//   .prefab                          -> GameObject tree (asset, not in the scene), JSON:
//      {"name":"Root","tag":"Untagged","layer":0,"active":true,"position":[x,y,z],"rotation":[x,y,z],"scale":[x,y,z],
//       "components":[{"type":"UILabel","enabled":true,"fields":{"text":"Hi","target":"@Child/Sub","img":"@Child:UISprite","art":"$tex/name"}}],
//       "children":[ ...same shape... ]}
//      field values as JsonUtility reads them; "@path[:Type]" = an object inside the prefab ("@" = the root),
//      "$path" = another asset (Resources.Load, or the bundle's own asset first).
//   .png .jpg .wav .mp3 .ogg .mat .shader .ttf .controller .fbx ... -> blank placeholder of the matching art type
//                                       (a texture: 256x256 opaque white, named after the file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class AssetData
    {
        static readonly string[] TextExts = { ".json", ".txt", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, string> ArtExts = new Dictionary<string, string>
        {
            [".png"] = "Texture2D", [".jpg"] = "Texture2D", [".jpeg"] = "Texture2D", [".psd"] = "Texture2D", [".tga"] = "Texture2D",
            [".wav"] = "AudioClip", [".mp3"] = "AudioClip", [".ogg"] = "AudioClip", [".aif"] = "AudioClip",
            [".mat"] = "Material", [".shader"] = "Shader", [".ttf"] = "Font", [".otf"] = "Font",
            [".controller"] = "RuntimeAnimatorController", [".fbx"] = "Mesh", [".obj"] = "Mesh",
        };

        internal static string Ext(string path) => Path.GetExtension(path).ToLowerInvariant();
        internal static bool Known(string ext) => ext == ".prefab" || ext == ".asset" || TextExts.Contains(ext) || ArtExts.ContainsKey(ext);
        // Order in which files of the same name answer an untyped load.
        internal static int Rank(string path) { string e = Ext(path); return e == ".prefab" ? 0 : e == ".asset" ? 1 : TextExts.Contains(e) ? 2 : 3; }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();   // misses too; cleared by HostReset
        internal static void HostReset() => types.Clear();

        // A class by full or simple name in any loaded assembly (the engine's own first).
        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (types.TryGetValue(name, out Type t)) return t;
            var asms = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a == typeof(Object).Assembly ? 0 : 1).ToList();
            t = asms.Select(a => a.GetType(name, false)).FirstOrDefault(x => x != null)
                ?? asms.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                       .FirstOrDefault(x => x.Name == name || x.FullName == name || x.FullName?.Replace('+', '.') == name);
            return types[name] = t;
        }

        // Art/sound types: any engine Object that is not a GameObject, component, ScriptableObject or TextAsset.
        internal static bool IsArt(Type t) =>
            typeof(Object).IsAssignableFrom(t) && !typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)
            && !typeof(ScriptableObject).IsAssignableFrom(t) && !typeof(TextAsset).IsAssignableFrom(t);

        // The class made for a placeholder of type t (a request for Object or Texture gets a Texture2D, as an image would).
        internal static Type ArtClass(Type t) => FindType("UnityEngine.Texture2D") is Type t2 && t.IsAssignableFrom(t2) ? t2 : t;

        internal static Object Placeholder(Type t, string name)
        {
            t = ArtClass(t);
            var ctor = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length).First();
            // A constructor with arguments (e.g. Texture2D(width, height)) gets 256 for each number; a texture is opaque white.
            object[] args = ctor.GetParameters().Select(p => p.ParameterType == typeof(int) || p.ParameterType == typeof(float) ? Convert.ChangeType(256, p.ParameterType)
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            var o = (Object)ctor.Invoke(args);
            if (o is Texture2D tex) tex.SetPixels(Enumerable.Repeat(Color.white, tex.width * tex.height).ToArray());
            o.name = name;
            return o;
        }

        internal static Object Cached(Dictionary<string, Object> cache, string key, Func<Object> make)
        {
            if (cache.TryGetValue(key, out Object o) && o != null) return o;
            o = make();
            if (o != null) cache[key] = o;
            else cache.Remove(key);
            return o;
        }

        // The asset in file 'path' as type 'want', or null if the file does not hold one. 'outer' resolves "$path" references.
        internal static Object Load(string path, Func<byte[]> bytes, Type want, Dictionary<string, Object> cache, Func<string, Type, Object> outer)
        {
            string ext = Ext(path), name = Path.GetFileNameWithoutExtension(path);
            if (ext == ".prefab")
            {
                bool component = typeof(Component).IsAssignableFrom(want);
                if (!component && !want.IsAssignableFrom(typeof(GameObject))) return null;
                var go = (GameObject)Cached(cache, path, () => BuildPrefab(TextAsset.DecodeText(bytes()), name, outer));
                return component ? go.GetComponent(want) : go;
            }
            if (ext == ".asset")
            {
                if (!want.IsAssignableFrom(typeof(ScriptableObject)) && !typeof(ScriptableObject).IsAssignableFrom(want)) return null;
                Object so = Cached(cache, path, () => BuildScriptable(TextAsset.DecodeText(bytes()), name, want, outer));
                return want.IsInstanceOfType(so) ? so : null;
            }
            if (TextExts.Contains(ext))
                return want.IsAssignableFrom(typeof(TextAsset)) ? Cached(cache, path, () => new TextAsset(name, bytes())) : null;
            if (ArtExts.TryGetValue(ext, out string artName))
            {
                Type art = FindType("UnityEngine." + artName);
                if (art != null && want.IsAssignableFrom(art)) return Cached(cache, path + "|" + art.Name, () => Placeholder(art, name));
                if (artName == "Texture2D" && want.Name == "Sprite") return Cached(cache, path + "|Sprite", () => Placeholder(want, name));
            }
            return null;
        }

        static Object BuildScriptable(string json, string name, Type want, Func<string, Type, Object> outer)
        {
            Type type = null;
            Serial.Parse(json, root => { if (root.TryGetProperty("m_Script", out JsonElement s) && s.ValueKind == JsonValueKind.String) type = FindType(s.GetString()); });
            if (type == null && FindType(name) is Type named && typeof(ScriptableObject).IsAssignableFrom(named)) type = named;
            if (type == null && typeof(ScriptableObject).IsAssignableFrom(want) && !want.IsAbstract) type = want;
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
            return ScriptableObject.HostLoad(type, name, so => Serial.Parse(json, root => Serial.Fill(so, root, (s, t) => Ref(s, t, null, outer))));
        }

        // "$path" -> another asset; "@path[:Type]" -> an object inside the prefab being built (root given).
        static Object Ref(string s, Type t, GameObject root, Func<string, Type, Object> outer)
        {
            if (s.StartsWith("$")) return outer(s.Substring(1), t);
            if (!s.StartsWith("@") || root == null) return null;
            string spec = s.Substring(1), comp = null;
            int colon = spec.IndexOf(':');
            if (colon >= 0) { comp = spec.Substring(colon + 1); spec = spec.Substring(0, colon); }
            Transform tr = spec == "" ? root.transform : root.transform.Find(spec);
            if (tr == null) return null;
            Object o = comp != null ? tr.gameObject.GetComponent(FindType(comp)) : typeof(Component).IsAssignableFrom(t) ? tr.gameObject.GetComponent(t) : tr.gameObject;
            if (o is Component c && t == typeof(GameObject)) return c.gameObject;
            if (o is Component c2 && t == typeof(Transform)) return c2.transform;
            return t.IsInstanceOfType(o) ? o : null;
        }

        internal static GameObject BuildPrefab(string json, string fileName, Func<string, Type, Object> outer)
        {
            GameObject root = null;
            Serial.Parse(json, top =>
            {
                var pending = new List<(Component, JsonElement)>();
                root = Node(top, null, fileName, pending);
                foreach (var (c, fields) in pending) SetFields(c, fields, (s, t) => Ref(s, t, root, outer));
            });
            return root;
        }

        static GameObject Node(JsonElement n, Transform parent, string defaultName, List<(Component, JsonElement)> pending)
        {
            string S(string key, string def) => n.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : def;
            GameObject go = GameObject.NewAsset(S("name", defaultName));
            if (parent != null) go.transform.SetParent(parent, false);
            go.tag = S("tag", "Untagged");
            if (n.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (n.TryGetProperty("position", out JsonElement p)) go.transform.localPosition = (Vector3)Serial.Read(p, typeof(Vector3), Vector3.zero, null);
            if (n.TryGetProperty("rotation", out JsonElement r)) go.transform.localEulerAngles = (Vector3)Serial.Read(r, typeof(Vector3), Vector3.zero, null);
            if (n.TryGetProperty("scale", out JsonElement sc)) go.transform.localScale = (Vector3)Serial.Read(sc, typeof(Vector3), Vector3.one, null);
            if (n.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement ce in comps.EnumerateArray())
                {
                    string typeName = ce.TryGetProperty("type", out JsonElement tn) ? tn.GetString() : null;
                    Type type = FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogWarning("Prefab " + defaultName + ": no component class " + typeName); continue; }
                    Component c = type.IsInstanceOfType(go.transform) ? go.transform : go.AddComponent(type);
                    if (ce.TryGetProperty("enabled", out JsonElement en) && en.ValueKind == JsonValueKind.False && c is Behaviour b) b.enabled = false;
                    if (ce.TryGetProperty("fields", out JsonElement fields)) pending.Add((c, fields));
                }
            if (n.TryGetProperty("children", out JsonElement kids))
                foreach (JsonElement k in kids.EnumerateArray()) Node(k, go.transform, "GameObject", pending);
            if (n.TryGetProperty("active", out JsonElement act) && act.ValueKind == JsonValueKind.False) go.SetActive(false);
            return go;
        }

        // Inspector values: a field of that name anywhere in the class chain (any access), else a settable property.
        static void SetFields(Component c, JsonElement fields, Func<string, Type, object> resolve)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (JsonProperty fp in fields.EnumerateObject())
            {
                FieldInfo f = null;
                for (Type t = c.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(fp.Name, all | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(c, Serial.Read(fp.Value, f.FieldType, f.GetValue(c), resolve)); continue; }
                PropertyInfo pr = c.GetType().GetProperty(fp.Name, all);
                if (pr != null && pr.CanWrite) pr.SetValue(c, Serial.Read(fp.Value, pr.PropertyType, pr.CanRead ? pr.GetValue(c) : null, resolve));
                else Debug.LogWarning("Prefab field " + c.GetType().Name + "." + fp.Name + " not found");
            }
        }
    }
}
