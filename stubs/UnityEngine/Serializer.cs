// Stand-in for the Unity engine's serialisation: Instantiate clones a hierarchy with its serialised
// fields (public or [SerializeField]), and Resources.Load reads the game's assets from Resources/
// beside the program: .prefab and .asset files as JSON, .png as sprites, .wav as audio clips.
// Not the engine's file formats.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (!s_Loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                asset = File.Exists(file + ".prefab") ? Serializer.LoadPrefab(file + ".prefab")
                    : File.Exists(file + ".asset") ? Serializer.LoadAsset(file + ".asset")
                    : File.Exists(file + ".png") ? new Sprite { name = Path.GetFileName(path) }
                    : File.Exists(file + ".wav") ? Serializer.LoadClip(file + ".wav")
                    : null;
                s_Loaded[path] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    internal static class Serializer
    {
        private static readonly Dictionary<string, Type> s_Types = typeof(Object).Assembly.GetTypes()
            .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        internal static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned here: a component or a ScriptableObject throws
            // InvalidCastException. The engine's Instantiate copies any object and, for a
            // component, returns the matching component of the cloned hierarchy.
            var clone = CloneTree(((GameObject)original).transform, map).gameObject;
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
                else if (pair.Value is GameObject go)
                {
                    go.m_InScene = true;
                }
            }
            Engine.s_Roots.Add(clone.transform);
            Engine.Sync(clone);
            return clone;
        }

        private static Transform CloneTree(Transform source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.gameObject.name, false, source is RectTransform);
            go.m_ActiveSelf = source.gameObject.m_ActiveSelf;
            var t = go.transform;
            t.localPosition = source.localPosition;
            t.localScale = source.localScale;
            t.localEulerAngles = source.localEulerAngles;
            if (source is RectTransform rect)
            {
                ((RectTransform)t).sizeDelta = rect.sizeDelta;
            }
            map[source.gameObject] = go;
            map[source] = t;
            foreach (var c in source.gameObject.m_Components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.m_Children)
            {
                var ct = CloneTree(child, map);
                ct.m_Parent = t;
                t.m_Children.Add(ct);
            }
            return t;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && IsSerializable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
                   (t.IsValueType || t.IsSerializable) && t.Assembly == typeof(Object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), map));
            }
        }

        /// <summary>Copies a serialised value: objects of the clone are remapped, lists and classes copied.</summary>
        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is IList list)
            {
                var copy = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    if (value is Array)
                        copy[i] = Copy(list[i], map);
                    else
                        copy.Add(Copy(list[i], map));
                }
                return copy;
            }
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            // A class value is copied as its runtime type, and a null one stays null, whereas the
            // engine's serialiser stores the field's declared type and gives a new instance in
            // place of null.
            var obj = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, obj, map);
            return obj;
        }

        /// <summary>A prefab: {"name", "active", "pos": [x, y], "size": [w, h], "components": [{"type", fields}], "children"}.</summary>
        internal static GameObject LoadPrefab(string file)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var fields = new List<(object, JsonElement)>();
                var root = LoadNode(doc.RootElement, null, fields);
                foreach (var (component, json) in fields)
                {
                    Fill(component, json, root.transform);
                }
                return root;
            }
        }

        private static GameObject LoadNode(JsonElement json, Transform parent, List<(object, JsonElement)> fields)
        {
            bool rect = json.TryGetProperty("size", out JsonElement size);
            var go = new GameObject(json.GetProperty("name").GetString(), false, rect);
            if (rect)
            {
                ((RectTransform)go.transform).sizeDelta = (Vector2)Read(size, typeof(Vector2), null);
            }
            if (json.TryGetProperty("pos", out JsonElement pos))
            {
                go.transform.localPosition = (Vector2)Read(pos, typeof(Vector2), null);
            }
            if (json.TryGetProperty("active", out JsonElement active))
            {
                go.m_ActiveSelf = active.GetBoolean();
            }
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            if (json.TryGetProperty("components", out JsonElement components))
            {
                foreach (var c in components.EnumerateArray())
                {
                    fields.Add((go.AddComponent(s_Types[c.GetProperty("type").GetString()]), c));
                }
            }
            if (json.TryGetProperty("children", out JsonElement children))
            {
                foreach (var child in children.EnumerateArray())
                {
                    LoadNode(child, go.transform, fields);
                }
            }
            return go;
        }

        /// <summary>A scriptable object: {"m_Script": class name, fields}.</summary>
        internal static Object LoadAsset(string file)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var asset = (Object)Activator.CreateInstance(s_Types[doc.RootElement.GetProperty("m_Script").GetString()], true);
                Fill(asset, doc.RootElement, null);
                return asset;
            }
        }

        internal static AudioClip LoadClip(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            int channels = 1, rate = 1, bits = 8, size = 0;
            for (int at = 12; at + 8 <= data.Length; at += 8 + BitConverter.ToInt32(data, at + 4))
            {
                string chunk = System.Text.Encoding.ASCII.GetString(data, at, 4);
                if (chunk == "fmt ")
                {
                    channels = BitConverter.ToInt16(data, at + 10);
                    rate = BitConverter.ToInt32(data, at + 12);
                    bits = BitConverter.ToInt16(data, at + 22);
                }
                else if (chunk == "data")
                {
                    size = BitConverter.ToInt32(data, at + 4);
                }
            }
            // Only the name and a length in seconds are set; no sample data is read, unlike an
            // engine AudioClip.
            return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = (float)size / (rate * channels * bits / 8) };
        }

        private static void Fill(object target, JsonElement json, Transform root)
        {
            var fields = SerializedFields(target.GetType()).ToList();
            foreach (var p in json.EnumerateObject())
            {
                var f = fields.Find(x => x.Name == p.Name);
                if (f != null)
                {
                    f.SetValue(target, Read(p.Value, f.FieldType, root));
                }
                else if (p.Name != "type" && p.Name != "m_Script")
                {
                    Debug.LogWarning(target.GetType().Name + " has no serialised field " + p.Name);
                }
            }
        }

        /// <summary>Reads a JSON value as a field's type; an engine object is named by its path in the prefab.</summary>
        private static object Read(JsonElement json, Type type, Transform root)
        {
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type == typeof(int)) return json.GetInt32();
            if (type == typeof(float)) return json.GetSingle();
            if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt32());
            if (type == typeof(Vector2)) return new Vector2(json[0].GetSingle(), json[1].GetSingle());
            if (typeof(Object).IsAssignableFrom(type))
            {
                var found = json.GetString() == "" ? root : root.Find(json.GetString());
                return found == null ? null : type == typeof(GameObject) ? found.gameObject : (object)found.gameObject.GetComponent(type);
            }
            if (type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in json.EnumerateArray())
                {
                    list.Add(Read(item, type.GetGenericArguments()[0], root));
                }
                return list;
            }
            var obj = Activator.CreateInstance(type, true);
            Fill(obj, json, root);
            return obj;
        }
    }
}
