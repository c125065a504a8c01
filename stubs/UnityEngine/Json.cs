// Stand-in for Unity's JsonUtility: System.Text.Json read into public instance fields; plain, only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    // As Unity: public fields only (case-sensitive names), missing keys keep initialisers, properties ignored,
    // JSON null into a string gives "".
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json);
            }
            catch (JsonException ex)
            {
                throw new ArgumentException("JSON parse error: " + ex.Message, ex);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                return Read(doc.RootElement, type, null);
            }
        }

        private static object Create(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        private static void Fill(object target, JsonElement obj)
        {
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                JsonElement e;
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !obj.TryGetProperty(f.Name, out e))
                {
                    continue;
                }
                f.SetValue(target, Read(e, f.FieldType, f.GetValue(target)));
            }
        }

        // Converts e to type; on a null or a mismatching kind the current value stays.
        private static object Read(JsonElement e, Type type, object current)
        {
            JsonValueKind kind = e.ValueKind;
            if (kind == JsonValueKind.Null)
            {
                return type == typeof(string) ? string.Empty : current;
            }
            if (type == typeof(string))
            {
                return kind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            }
            if (type == typeof(bool))
            {
                if (kind == JsonValueKind.True || kind == JsonValueKind.False)
                {
                    return e.GetBoolean();
                }
                return kind == JsonValueKind.Number ? e.GetDouble() != 0.0 : current;
            }
            if (type.IsEnum || type.IsPrimitive || type == typeof(decimal))
            {
                if (kind != JsonValueKind.Number && kind != JsonValueKind.String)
                {
                    return current;
                }
                string raw = kind == JsonValueKind.String ? e.GetString() : e.GetRawText();
                try
                {
                    if (type.IsEnum)
                    {
                        return Enum.Parse(type, raw);
                    }
                    long l;
                    if (type != typeof(float) && type != typeof(double) && type != typeof(decimal)
                        && long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                    {
                        return Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
                    }
                    return Convert.ChangeType(double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
                {
                    return current;
                }
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (kind != JsonValueKind.Array)
                {
                    return current;
                }
                Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                foreach (JsonElement item in e.EnumerateArray())
                {
                    object init = elem == typeof(string) || elem.IsPrimitive || elem.IsEnum || elem.IsAbstract ? null : Create(elem);
                    object v = Read(item, elem, init);
                    list.Add(v ?? (elem.IsValueType ? Activator.CreateInstance(elem) : null));
                }
                if (!type.IsArray)
                {
                    return list;
                }
                Array arr = Array.CreateInstance(elem, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (kind != JsonValueKind.Object || type.IsAbstract || type.IsInterface)
            {
                return current;
            }
            object target = current ?? Create(type);
            Fill(target, e);
            return target;
        }
    }
}
