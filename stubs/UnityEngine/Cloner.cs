// Stands in for the copying behind Object.Instantiate: the whole hierarchy with its components, their
// fields copied, and references that point inside the original pointed at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone (Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull (original)) throw new ArgumentException ("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneAsset ();

            var map = new Dictionary<Object, Object> ();
            var pairs = new List<(Component from, Component to)> ();
            GameObject copy = CopyTree (source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields (from, to, map);

            // Placed asleep, then woken once fully in place.
            Transform t = copy.m_Transform;
            if (parent != null) {
                t.m_Parent = parent;
                parent.m_Children.Add (t);
                if (worldPositionStays && position == null) {
                    t.position = source.m_Transform.position;
                    t.rotation = source.m_Transform.rotation;
                }
            } else {
                World.PlaceRoot (copy);
            }
            if (position != null) {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            if (World.IsLive (copy) && copy.activeInHierarchy) World.Activate (copy);
            return map [original];
        }

        static GameObject CopyTree (GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject (source.name, source.m_Transform.GetType (), false);
            go.m_Active = source.m_Active;
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_Transform.CopyFrom (source.m_Transform);
            map [source] = go;
            map [source.m_Transform] = go.m_Transform;
            foreach (Component c in source.m_Components) {
                if (c is Transform || c.m_Destroyed) continue;
                Component cc = World.CreateComponent (c.GetType ());
                cc.m_GameObject = go;
                go.m_Components.Add (cc);
                map [c] = cc;
                pairs.Add ((c, cc));
            }
            foreach (Transform child in source.m_Transform.m_Children) {
                if (child.m_Destroyed) continue;
                GameObject cc = CopyTree (child.m_GameObject, map, pairs);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add (cc.m_Transform);
            }
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>> ();

        // The fields an inspector would hold: values, Unity objects, arrays and lists of them, and
        // [Serializable] classes; not delegates, events, dictionaries or the engine's own bookkeeping.
        static List<FieldInfo> Fields (Type type)
        {
            if (fieldCache.TryGetValue (type, out var list)) return list;
            list = new List<FieldInfo> ();
            // Every instance field is copied, public or private, unless it is readonly or
            // [NonSerialized]. Unity copies a private field only when it carries [SerializeField],
            // so a private field that a Unity clone would reset keeps its value here.
            for (Type t = type; t != null && t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component) && t != typeof (Object) && t != typeof (object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly || f.IsDefined (typeof (NonSerializedAttribute), false)) continue;
                    if (Copyable (f.FieldType)) list.Add (f);
                }
            }
            fieldCache [type] = list;
            return list;
        }

        static bool Copyable (Type type)
        {
            // Any struct is copied whole. Unity serializes only its own structs and those marked
            // [Serializable], so a field of any other struct type would come out default on a
            // Unity clone.
            if (type.IsValueType || type == typeof (string) || typeof (Object).IsAssignableFrom (type)) return true;
            if (type.IsArray) return Copyable (type.GetElementType ());
            if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof (List<>)) return Copyable (type.GetGenericArguments () [0]);
            return type.IsClass && type.IsDefined (typeof (SerializableAttribute), false) && !typeof (Delegate).IsAssignableFrom (type);
        }

        static void CopyFields (object from, object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).m_Enabled = b.m_Enabled;
            foreach (FieldInfo f in Fields (from.GetType ()))
                f.SetValue (to, CopyValue (f.GetValue (from), map));
        }

        static object CopyValue (object value, Dictionary<Object, Object> map)
        {
            // A null field of a [Serializable] class stays null on the clone, whereas Unity's
            // serializer fills such a field with a new instance.
            if (value == null || value is string || value.GetType ().IsValueType) return value;
            if (value is Object o) return map.TryGetValue (o, out Object mapped) ? mapped : o;
            if (value is Array array) {
                var copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue (CopyValue (array.GetValue (i), map), i);
                return copy;
            }
            if (value is IList list) {
                var copy = (IList)Activator.CreateInstance (value.GetType ());
                foreach (object item in list) copy.Add (CopyValue (item, map));
                return copy;
            }
            // As Unity's serializer, without needing a parameterless constructor.
            Type type = value.GetType ();
            object instance = type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance (type, true) : RuntimeHelpers.GetUninitializedObject (type);
            CopyFields (value, instance, map);
            return instance;
        }
    }
}
