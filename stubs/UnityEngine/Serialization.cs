// Stand-in for Unity's serializer and the data it backs: JsonUtility, Resources, PlayerPrefs and
// the editor's AssetDatabase. An asset is one object written as JSON under the data folder;
// PlayerPrefs are one JSON file, where the host names it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serializer
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public or [SerializeField] instance fields of serializable types, as Unity picks them.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields))
                return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(field.FieldType))
                        continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                        list.Add(field);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        private static bool IsSerializable(Type type)
        {
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsPointer)
                return false;
            // Arrays and lists recurse to any depth here, while Unity does not serialize nested
            // arrays or lists.
            if (type.IsArray)
                return IsSerializable(type.GetElementType());
            if (IsList(type))
                return IsSerializable(type.GetGenericArguments()[0]);
            // Any struct outside the System namespace counts here; Unity needs [Serializable] on a
            // user struct.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && type.Namespace != "System") || IsPlainSerializable(type);
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsPlainSerializable(Type type)
        {
            return type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Unity never leaves a serialized string, list, array or [Serializable] class null.</summary>
        internal static void FillEmpty(object target, int depth = 0)
        {
            // Filling stops below depth 6, while Unity's serialization depth limit is 10.
            if (depth > 6)
                return;
            foreach (var field in Fields(target.GetType()))
            {
                var type = field.FieldType;
                var value = field.GetValue(target);
                if (value == null)
                {
                    if (type == typeof(string))
                        value = string.Empty;
                    else if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (IsList(type) || IsPlainSerializable(type))
                        value = New(type);
                    field.SetValue(target, value);
                }
                if (value != null && IsPlainSerializable(type))
                    FillEmpty(value, depth + 1);
            }
        }

        /// <summary>Copies the serialized fields, deep, mapping references found in the map.</summary>
        internal static void Copy(object from, object to, Dictionary<object, object> map)
        {
            foreach (var field in Fields(from.GetType()))
                field.SetValue(to, CopyValue(field.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            if (value is Object obj)
                return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value.GetType().IsValueType)
                return value;
            var instance = New(value.GetType());
            Copy(value, instance, map);
            return instance;
        }

        internal static JsonNode ToNode(object value, Type type)
        {
            // Object references are left out of the JSON; Unity's JsonUtility writes them as an
            // instanceID.
            if (value == null || value is Object)
                return null;
            if (type.IsEnum)
                return JsonValue.Create(Convert.ToInt32(value));
            if (type.IsPrimitive || value is string)
                return JsonValue.Create(JsonSerializer.SerializeToElement(value, type));
            if (value is IList list)
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var array = new JsonArray();
                foreach (var item in list)
                    array.Add(ToNode(item, elementType));
                return array;
            }
            return ToObjectNode(value);
        }

        internal static JsonObject ToObjectNode(object value)
        {
            var node = new JsonObject();
            foreach (var field in Fields(value.GetType()))
            {
                var child = ToNode(field.GetValue(value), field.FieldType);
                if (child != null)
                    node[field.Name] = child;
            }
            return node;
        }

        internal static object FromNode(JsonNode node, Type type, object existing)
        {
            if (node == null)
                return existing;
            if (type.IsEnum)
                return Enum.ToObject(type, node.GetValue<int>());
            if (type.IsPrimitive || type == typeof(string))
                return node.AsValue().Deserialize(type);
            if (type.IsArray || IsList(type))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = node.AsArray().Select(n => FromNode(n, elementType, null)).ToList();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(elementType, items.Count);
                    for (var i = 0; i < items.Count; i++)
                        array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items)
                    list.Add(item);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type) && existing == null)
                return null;
            var target = existing ?? New(type);
            Overwrite(node.AsObject(), target);
            return target;
        }

        internal static void Overwrite(JsonObject node, object target)
        {
            foreach (var field in Fields(target.GetType()))
            {
                if (node.TryGetPropertyValue(field.Name, out var child) && child != null)
                {
                    var existing = field.FieldType.IsValueType ? field.GetValue(target) : null;
                    field.SetValue(target, FromNode(child, field.FieldType, existing));
                }
            }
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return Serializer.ToObjectNode(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json)
        {
            // ScriptableObject types are built here; Unity's FromJson refuses types derived from
            // UnityEngine.Object and needs FromJsonOverwrite for them.
            object target = typeof(ScriptableObject).IsAssignableFrom(typeof(T))
                ? Activator.CreateInstance(typeof(T), true)
                : Serializer.New(typeof(T));
            FromJsonOverwrite(json, target);
            return (T)target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Serializer.Overwrite(JsonNode.Parse(json).AsObject(), objectToOverwrite);
            Serializer.FillEmpty(objectToOverwrite);
        }
    }

    public static class Resources
    {
        /// <summary>Host-side: the folder that holds Assets/. Found from the working folder upward.</summary>
        public static string dataPath = FindDataPath();

        private static string FindDataPath()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "Assets")))
                        return dir.FullName;
                }
            }
            return Directory.GetCurrentDirectory();
        }

        /// <summary>Reads Assets/Resources/PATH.asset; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(dataPath, "Assets", "Resources", path + ".asset");
            if (!File.Exists(file))
                return null;
            // Each call parses the file again and returns a new object, while Unity returns the
            // same instance once the asset is loaded.
            var asset = JsonUtility.FromJson<T>(File.ReadAllText(file));
            asset.name = Path.GetFileName(path);
            UnityEditor.AssetDatabase.assets[Path.GetFullPath(file)] = asset;
            return asset;
        }
    }

    /// <summary>Kept in memory; read from a file at first use and written to it by Save when the host names one.</summary>
    public static class PlayerPrefs
    {
        private static string path;
        private static Dictionary<string, string> loaded;

        /// <summary>Host-side: the file of plain JSON the values are kept in; null (a fresh device) keeps them in memory only.</summary>
        public static string file
        {
            get { return path; }
            set
            {
                path = value;
                loaded = null;
            }
        }

        private static Dictionary<string, string> values
        {
            get
            {
                if (loaded == null)
                    loaded = path != null && File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                return loaded;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void Save()
        {
            if (path != null)
                File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }
}

namespace UnityEditor
{
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// Stand-in for the editor's asset database: an asset is written as JSON. The object last
    /// created as, or read by Resources.Load from, each file is that file's asset, which
    /// SaveAssets writes back.
    /// </summary>
    public static class AssetDatabase
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void CreateAsset(Object asset, string path)
        {
            var file = Path.GetFullPath(Path.Combine(Resources.dataPath, path));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonUtility.ToJson(asset));
            asset.name = Path.GetFileNameWithoutExtension(path);
            assets[file] = asset;
        }

        /// <summary>
        /// Every tracked asset is rewritten; Unity saves only assets with unsaved changes.
        /// </summary>
        public static void SaveAssets()
        {
            foreach (var asset in assets)
                File.WriteAllText(asset.Key, JsonUtility.ToJson(asset.Value));
        }
    }
}
