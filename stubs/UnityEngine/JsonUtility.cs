// Stands in for UnityEngine.JsonUtility.FromJson: public fields (and [SerializeField] private ones) from JSON;
// fields missing from the text keep the values the constructor gave them.
using System;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T> (string json)
        {
            object target = Activator.CreateInstance (typeof (T), true);
            // Malformed text throws JsonException here; Unity throws ArgumentException.
            using (JsonDocument doc = JsonDocument.Parse (json)) Fill (target, doc.RootElement);
            return (T)target;
        }


        static void Fill (object target, JsonElement element)
        {
            if (element.ValueKind != JsonValueKind.Object) throw new ArgumentException ("JSON parse error: the text is not an object.");
            foreach (FieldInfo f in Fields (target.GetType ()))
                if (element.TryGetProperty (f.Name, out JsonElement value)) f.SetValue (target, Read (value, f.FieldType));
        }

        static object Read (JsonElement value, Type type)
        {
            // Class elements of arrays and lists get only public fields, unlike Unity, which fills
            // [SerializeField] ones too.
            if (type.IsClass && type != typeof (string) && !type.IsArray && !type.IsGenericType) {
                object nested = Activator.CreateInstance (type, true);
                Fill (nested, value);
                return nested;
            }
            return value.Deserialize (type, Options);
        }

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        static FieldInfo[] Fields (Type type)
        {
            return Array.FindAll (type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
                f => (f.IsPublic || f.IsDefined (typeof (SerializeField), false)) && !f.IsDefined (typeof (NonSerializedAttribute), false));
        }

    }
}
