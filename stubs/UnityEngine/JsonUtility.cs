// Stand-in for UnityEngine.JsonUtility and Unity's serializer rules: public fields and [SerializeField] private
// fields, no properties; lists, arrays, enums (as numbers), [Serializable] classes and structs; a reference to
// an asset is written as its name and read back through Resources. Built on System.Text.Json's nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return Write(obj, obj.GetType()).ToJsonString(); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type) { return Read(JsonNode.Parse(json), type, null); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { Read(JsonNode.Parse(json), objectToOverwrite.GetType(), objectToOverwrite); }

        static JsonNode Write(object value, Type type)
        {
            if (value == null) return null;
            if (value is Object asset) return asset ? JsonValue.Create(asset.name) : null;
            if (type.IsEnum) value = Convert.ToInt32(value);
            if (value is string || value is bool || value.GetType().IsPrimitive) return JsonSerializer.SerializeToNode(value);
            // A bare list or array is written and read at the top level as a JSON array here.
            // Unity's JsonUtility only handles an object at the top level.
            if (value is IList list) return new JsonArray(list.Cast<object>().Select(e => Write(e, Element(type))).ToArray());
            // Any class or struct is written field by field here, whether it is marked
            // [Serializable] or not. Unity leaves out fields whose custom type lacks that
            // attribute.
            var node = new JsonObject();
            foreach (FieldInfo f in Serializer.Fields(type, false)) node[f.Name] = Write(f.GetValue(value), f.FieldType);
            return node;
        }

        static object Read(JsonNode node, Type type, object existing)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type) && existing == null) return Resources.Load((string)node, type);
            if (type == typeof(string)) return (string)node;
            if (type == typeof(bool)) return (bool)node;
            if (type.IsEnum) return Enum.ToObject(type, (int)node);
            if (type.IsPrimitive) return Convert.ChangeType((double)node, type);
            if (typeof(IList).IsAssignableFrom(type))
            {
                object[] items = node.AsArray().Select(e => Read(e, Element(type), null)).ToArray();
                IList list = type.IsArray ? Array.CreateInstance(Element(type), items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                    if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            object obj = existing ?? (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));
            JsonObject fields = node.AsObject();
            foreach (FieldInfo f in Serializer.Fields(type, false))
                if (fields.ContainsKey(f.Name)) f.SetValue(obj, Read(fields[f.Name], f.FieldType, null));
            return obj;
        }

        static Type Element(Type listType) { return listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments()[0]; }
    }

    static class Serializer
    {
        internal static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (all || (f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        internal static void FillDefaults(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType(), false))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) == null && (typeof(Events.UnityEventBase).IsAssignableFrom(t) || t == typeof(AnimationCurve)
                    || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }
    }
}
