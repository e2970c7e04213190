// Stand-in for Unity's JsonUtility: Unity's serialization rules (public or [SerializeField] fields of [Serializable]
// classes/structs and of MonoBehaviour/ScriptableObject; primitives, string, enums as ints, arrays, List<T>, nested
// serializable types, Vector2/3/4, Quaternion, Color, Rect; no dictionaries, no properties), over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                if (Serial.IsTopLevel(obj.GetType())) Serial.WriteObject(w, obj, 0);
                else { w.WriteStartObject(); w.WriteEndObject(); }
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (type.IsAbstract || typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = Serial.New(type);
            Serial.Parse(json, root => Serial.Fill(obj, root, null));
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (objectToOverwrite is Object && !(objectToOverwrite is MonoBehaviour || objectToOverwrite is ScriptableObject))
                throw new ArgumentException("Engine types cannot be overwritten from JSON.");
            Serial.Parse(json, root => Serial.Fill(objectToOverwrite, root, null));
        }
    }

    // Unity's serialization rules, shared by JsonUtility, Resources (.asset, .prefab) and AssetBundle.
    // A resolver turns "@..." / "$..." strings into Object references for Object-typed fields (null: "$path" = Resources.Load).
    internal static class Serial
    {
        internal static void Parse(string json, Action<JsonElement> use)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                use(doc.RootElement);
            }
        }

        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // Unity's serializer leaves no serialized string, array, List<T> or [Serializable] class null: "", empty or a new
        // instance (its own fields likewise, a few levels deep). What the class's initialisers set is kept.
        internal static void Defaults(object o, int depth = 0)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t);
                if (depth < 7 && IsComposite(t)) Defaults(v, depth + 1);
                f.SetValue(o, v);
            }
        }

        static bool IsEngineObjectType(Type t) => t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t);

        // Serialized fields in Unity's order: base class first, declaration order; stops at the engine's own classes.
        internal static List<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType) && !IsEngineObjectType(c); c = c.BaseType) chain.Insert(0, c);
            var list = new List<FieldInfo>();
            foreach (Type c in chain)
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && CanSerialize(f.FieldType))
                        list.Add(f);
            return list;
        }

        static Type ElementType(Type t) =>
            t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() :
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool IsScalar(Type t) => (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)) || t == typeof(string) || t.IsEnum;

        // The object given to ToJson needs no [Serializable]; it must only not be a value or a collection.
        internal static bool IsTopLevel(Type t) => !IsScalar(t) && ElementType(t) == null && !(t.Assembly == typeof(object).Assembly);

        internal static bool IsComposite(Type t) =>
            !IsScalar(t) && ElementType(t) == null && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false);

        static bool CanSerialize(Type t)
        {
            if (IsScalar(t) || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = ElementType(t);
            if (e != null) return ElementType(e) == null && CanSerialize(e);
            return IsComposite(t);
        }

        static bool IsRect(Type t) => t.Assembly == typeof(Object).Assembly && t.Name == "Rect";
        static readonly string[] RectParts = { "x", "y", "width", "height" };

        // ---- writing ----

        internal static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            Type t = obj.GetType();
            if (IsRect(t))
            {
                w.WriteString("serializedVersion", "2");
                foreach (string p in RectParts) w.WriteNumber(p, (float)t.GetProperty(p).GetValue(obj));
            }
            else foreach (FieldInfo f in Fields(t)) { w.WritePropertyName(f.Name); WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1); }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(char)) w.WriteNumberValue((char)v);
            else if (t == typeof(float)) WriteFloat(w, (float)v);
            else if (t == typeof(double)) WriteFloat(w, (double)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o != null ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (ElementType(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (object item in (IEnumerable)v) WriteValue(w, item, e, depth);
                w.WriteEndArray();
            }
            else if (v == null && depth > 10) { w.WriteStartObject(); w.WriteEndObject(); }
            else WriteObject(w, v ?? New(t), depth);
        }

        static void WriteFloat(Utf8JsonWriter w, double d)
        {
            if (double.IsFinite(d)) w.WriteNumberValue(d);
            else w.WriteRawValue(double.IsNaN(d) ? "NaN" : d > 0 ? "Infinity" : "-Infinity", true);
        }

        static void WriteFloat(Utf8JsonWriter w, float f)
        {
            if (float.IsFinite(f)) w.WriteNumberValue(f);
            else WriteFloat(w, (double)f);
        }

        // ---- reading ----

        internal static void Fill(object target, JsonElement obj, Func<string, Type, object> resolve)
        {
            Type t = target.GetType();
            if (IsRect(t))
            {
                foreach (string p in RectParts)
                    if (obj.TryGetProperty(p, out JsonElement v)) t.GetProperty(p).SetValue(target, (float)Number(v));
                return;
            }
            foreach (FieldInfo f in Fields(t))
                if (obj.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(target, Read(v, f.FieldType, f.GetValue(target), resolve));
        }

        static double Number(JsonElement e) =>
            e.ValueKind == JsonValueKind.Number ? e.GetDouble() :
            e.ValueKind == JsonValueKind.True ? 1 : e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : 0;

        // The value of JSON element e for a field of type t; 'current' is kept where the JSON does not fit.
        internal static object Read(JsonElement e, Type t, object current, Func<string, Type, object> resolve)
        {
            if (t == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            if (t == typeof(bool))
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String && Enum.TryParse(t, e.GetString(), true, out object named)) return named;
                return Enum.ToObject(t, e.ValueKind == JsonValueKind.Number && e.TryGetInt64(out long n) ? n : (long)Number(e));
            }
            if (t == typeof(char)) return e.ValueKind == JsonValueKind.String ? (e.GetString() + "\0")[0] : (char)Number(e);
            if (t == typeof(float)) return (float)Number(e);
            if (t == typeof(double)) return Number(e);
            if (t == typeof(long) && e.ValueKind == JsonValueKind.Number && e.TryGetInt64(out long l)) return l;
            if (t == typeof(ulong) && e.ValueKind == JsonValueKind.Number && e.TryGetUInt64(out ulong ul)) return ul;
            if (t.IsPrimitive)
            {
                double d = Math.Truncate(Number(e));
                try { return Convert.ChangeType(d, t, System.Globalization.CultureInfo.InvariantCulture); }
                catch (OverflowException) { return current; }
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (e.ValueKind == JsonValueKind.Null) return null;
                if (e.ValueKind != JsonValueKind.String) return current;
                string s = e.GetString();
                if (resolve != null) return resolve(s, t);
                // A string starting with "$" is loaded through Resources.Load with the rest of the
                // string as its path; Unity's own JsonUtility reads no such form. Without a
                // resolver, any other string leaves the field at its current value.
                return s.StartsWith("$") ? Resources.Load(s.Substring(1), t) : current;
            }
            if (ElementType(t) is Type et)
            {
                if (e.ValueKind != JsonValueKind.Array) return e.ValueKind == JsonValueKind.Null ? null : current;
                var items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray()) items.Add(Read(item, et, null, resolve));
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in items) list.Add(item);
                return list;
            }
            // Unity's JsonUtility reads a serializable struct only from a JSON object. This stub
            // also takes an array: items fill the struct's serialized fields in declaration order,
            // and items beyond the field count are dropped.
            if (e.ValueKind == JsonValueKind.Array && t.IsValueType && IsComposite(t))
            {   // hand-written data may give a vector as [x, y, z]
                object box = current ?? New(t);
                List<FieldInfo> fs = Fields(t);
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) if (i < fs.Count) { fs[i].SetValue(box, Read(item, fs[i].FieldType, null, resolve)); i++; }
                return box;
            }
            if (e.ValueKind != JsonValueKind.Object) return e.ValueKind == JsonValueKind.Null && !t.IsValueType ? null : current;
            object target = current ?? New(t);
            Fill(target, e, resolve);
            return target;
        }
    }
}
