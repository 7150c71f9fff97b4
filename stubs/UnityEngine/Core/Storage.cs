// Part of the plain stand-in for Unity: PlayerPrefs (a file under persistentDataPath) and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityStandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unesc(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        static Dictionary<string, object> Data
        {
            get
            {
                var path = FilePath;
                if (data != null && loadedFrom == path) return data;
                data = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string k = Unesc(p[1]), v = Unesc(p[2]);
                        data[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return data;
            }
        }
        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in Data)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                sb.Append(t).Append('\t').Append(Esc(kv.Key)).Append('\t').Append(Esc(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, sb.ToString());
        }
        static void Set(string key, object v) { Data[key] = v; Write(); }
        static T Get<T>(string key, T def) => Data.TryGetValue(key, out var v) && v is T t ? t : def;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Write(); }
        public static void DeleteAll() { Data.Clear(); Write(); }
        /// <summary>
        /// Save is empty because every Set, DeleteKey and DeleteAll already rewrote the whole file;
        /// Unity instead holds changes in memory until Save is called or the application quits.
        /// </summary>
        public static void Save() { }
    }

    public static class JsonUtility
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var r)) return r;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
                 && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            var list = new List<FieldInfo>();
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Engine.Serializable(f.FieldType)
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            return cache[type] = list.ToArray();
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObj(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }
        static void Indent(StringBuilder sb, bool pretty, int level) { if (pretty) sb.Append('\n').Append(' ', level * 4); }
        static void WriteObj(StringBuilder sb, object obj, bool pretty, int level)
        {
            var fs = Fields(obj.GetType());
            sb.Append('{');
            for (int i = 0; i < fs.Length; i++)
            {
                if (i > 0) sb.Append(',');
                Indent(sb, pretty, level + 1);
                sb.Append('"').Append(fs[i].Name).Append(pretty ? "\": " : "\":");
                WriteVal(sb, fs[i].GetValue(obj), fs[i].FieldType, pretty, level + 1);
            }
            if (fs.Length > 0) Indent(sb, pretty, level);
            sb.Append('}');
        }
        static void WriteVal(StringBuilder sb, object v, Type t, bool pretty, int level)
        {
            if (t == typeof(string)) { WriteStr(sb, (string)v ?? ""); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (t == typeof(float)) { sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(double)) { sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (typeof(Object).IsAssignableFrom(t)) { sb.Append("{\"instanceID\":").Append(v is Object o && o ? o.GetInstanceID() : 0).Append('}'); return; }
            Type et = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (et != null)
            {
                var list = (IList)v;
                sb.Append('[');
                int n = list?.Count ?? 0;
                for (int i = 0; i < n; i++)
                {
                    if (i > 0) sb.Append(',');
                    Indent(sb, pretty, level + 1);
                    WriteVal(sb, list[i], et, pretty, level + 1);
                }
                if (n > 0) Indent(sb, pretty, level);
                sb.Append(']');
                return;
            }
            WriteObj(sb, v ?? Activator.CreateInstance(t, true), pretty, level);
        }
        static void WriteStr(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default: if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
                }
            sb.Append('"');
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Any type is built with Activator.CreateInstance here, including MonoBehaviour and
            // ScriptableObject subclasses, which Unity's FromJson refuses with an exception.
            object o = Activator.CreateInstance(type, true);
            using (var doc = JsonDocument.Parse(json)) Fill(o, doc.RootElement);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json);
            Fill(objectToOverwrite, doc.RootElement);
        }
        static void Fill(object o, JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Fields(o.GetType()))
                if (e.TryGetProperty(f.Name, out var p)) f.SetValue(o, Read(p, f.FieldType, f.GetValue(o)));
        }
        static object Read(JsonElement e, Type t, object current)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False ? e.GetBoolean() : current;
            if (t.IsEnum) return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, e.GetInt64()) : current;
            if (t.IsPrimitive) return e.ValueKind == JsonValueKind.Number ? Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture) : current;
            if (typeof(Object).IsAssignableFrom(t)) return current;
            bool isArr = t.IsArray, isList = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            if (isArr || isList)
            {
                if (e.ValueKind != JsonValueKind.Array) return current;
                var et = isArr ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (var x in e.EnumerateArray()) items.Add(Read(x, et, Default(et)));
                if (isList) { var l = (IList)Activator.CreateInstance(t); foreach (var x in items) l.Add(x); return l; }
                var a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            var obj = current ?? Activator.CreateInstance(t, true);
            Fill(obj, e);
            return obj;
        }
        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) || typeof(Object).IsAssignableFrom(t) ? null : Activator.CreateInstance(t, true);
    }
}
