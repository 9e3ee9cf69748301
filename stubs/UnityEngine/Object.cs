// Stands in for UnityEngine.Object, GameObject, Component and Behaviour: the object model, Unity's null
// semantics for destroyed objects, Destroy, Instantiate (whole hierarchies, references remapped) and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int m_Id;
        internal bool m_Destroyed;
        internal bool m_DestroyPending;
        string m_Name;

        public Object () { InitObject (); }

        // Also run for components made without a constructor.
        internal void InitObject ()
        {
            if (m_Id == 0) m_Id = ++nextId;
            if (m_Name == null) m_Name = "";
        }

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
        public int GetInstanceID () { return m_Id; }

        internal static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.m_Destroyed; }
        public static bool operator == (Object a, Object b)
        {
            bool an = IsNull (a), bn = IsNull (b);
            if (an || bn) return an && bn;
            return ReferenceEquals (a, b);
        }
        public static bool operator != (Object a, Object b) { return !(a == b); }
        public static implicit operator bool (Object o) { return !IsNull (o); }
        public override bool Equals (object other) { return other is Object ? this == (Object)other : other == null && IsNull (this); }
        public override int GetHashCode () { return m_Id; }
        public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

        public static void Destroy (Object obj) { Destroy (obj, 0f); }
        public static void Destroy (Object obj, float t)
        {
            if (IsNull (obj)) return;
            World.QueueDestroy (obj, t);
        }
        public static void DontDestroyOnLoad (Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull (go)) return;
            World.KeepOnLoad (go);
        }

        // Non-GameObject assets (materials, meshes) are copied field for field.
        internal virtual Object CloneAsset ()
        {
            Object copy = (Object)MemberwiseClone ();
            copy.m_Id = ++nextId;
            copy.m_Name = m_Name + "(Clone)";
            return copy;
        }

        public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate ((Object)original); }
        public static T Instantiate<T> (T original, Transform parent) where T : Object { return (T)Instantiate ((Object)original, parent); }
        public static T Instantiate<T> (T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate ((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate ((Object)original, position, rotation); }
        public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate ((Object)original, position, rotation, parent); }
        public static Object Instantiate (Object original) { return Cloner.Clone (original, null, false, null, null); }
        public static Object Instantiate (Object original, Transform parent) { return Cloner.Clone (original, parent, false, null, null); }
        public static Object Instantiate (Object original, Transform parent, bool worldPositionStays) { return Cloner.Clone (original, parent, worldPositionStays, null, null); }
        public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone (original, null, true, position, rotation); }
        public static Object Instantiate (Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone (original, parent, true, position, rotation); }

        public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
        public static Object FindObjectOfType (Type type)
        {
            foreach (Object o in World.LiveObjects (type)) return o;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component> ();
        internal bool m_Active = true;
        internal World.SceneData m_Scene;      // set on roots only; null on a root means a prefab asset
        string m_Tag = "Untagged";

        public GameObject () : this ("New Game Object") { }
        public GameObject (string name) : this (name, null, true) { }
        public GameObject (string name, params Type[] components) : this (name, null, true)
        {
            foreach (Type t in components) AddComponent (t);
        }

        internal GameObject (string name, Type transformType, bool placeAsRoot)
        {
            this.name = name;
            // A new object always gets a RectTransform here, while Unity gives a plain Transform
            // to any GameObject made in code and adds a RectTransform only for UI.
            m_Transform = (Transform)World.CreateComponent (transformType ?? typeof (RectTransform));
            m_Transform.m_GameObject = this;
            m_Components.Add (m_Transform);
            if (placeAsRoot) World.PlaceRoot (this);
        }

        public Transform transform { get { return m_Transform; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted, including tags that were never defined, whereas Unity throws a
        /// UnityException when the tag is not defined in the project.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy {
            get {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_Active) return false;
                return true;
            }
        }

        public void SetActive (bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            World.HierarchyActivityChanged (this, was);
        }

        public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
        public Component AddComponent (Type componentType)
        {
            // Every object here carries a RectTransform (a Transform for 3D use), so UI objects need nothing more.
            if (typeof (Transform).IsAssignableFrom (componentType)) return m_Transform;
            Component c = World.CreateComponent (componentType);
            c.m_GameObject = this;
            m_Components.Add (c);
            World.ComponentAdded (c);
            return c;
        }

        public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
        public Component GetComponent (Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType (c)) return c;
            return null;
        }
        public T[] GetComponents<T> () { return World.Cast<T> (GetComponents (typeof (T))); }
        public Component[] GetComponents (Type type)
        {
            var list = new List<Component> ();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType (c)) list.Add (c);
            return list.ToArray ();
        }
        public T GetComponentInChildren<T> () { return GetComponentInChildren<T> (false); }
        public T GetComponentInChildren<T> (bool includeInactive) { return (T)(object)GetComponentInChildren (typeof (T), includeInactive); }
        public Component GetComponentInChildren (Type type) { return GetComponentInChildren (type, false); }
        public Component GetComponentInChildren (Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent (type);
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children) {
                c = child.m_GameObject.GetComponentInChildren (type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }
        public T[] GetComponentsInChildren<T> (bool includeInactive) { return World.Cast<T> (GetComponentsInChildren (typeof (T), includeInactive)); }
        public Component[] GetComponentsInChildren (Type type) { return GetComponentsInChildren (type, false); }
        public Component[] GetComponentsInChildren (Type type, bool includeInactive)
        {
            var list = new List<Component> ();
            CollectInChildren (type, includeInactive, list);
            return list.ToArray ();
        }
        void CollectInChildren (Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType (c)) list.Add (c);
            foreach (Transform child in m_Transform.m_Children)
                child.m_GameObject.CollectInChildren (type, includeInactive, list);
        }
        public T GetComponentInParent<T> (bool includeInactive) { return (T)(object)GetComponentInParent (typeof (T), includeInactive); }
        public Component GetComponentInParent (Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent) {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent (type);
                if (c != null) return c;
            }
            return null;
        }

        // An active object by name, or by path from a scene root when the name has a '/'.
        public static GameObject Find (string name) { return World.Find (name, false); }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }
        public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public T GetComponent<T> () { return m_GameObject.GetComponent<T> (); }
        public Component GetComponent (Type type) { return m_GameObject.GetComponent (type); }
        public T GetComponentInChildren<T> () { return m_GameObject.GetComponentInChildren<T> (false); }
        public T GetComponentInChildren<T> (bool includeInactive) { return m_GameObject.GetComponentInChildren<T> (includeInactive); }
        public Component GetComponentInChildren (Type type) { return m_GameObject.GetComponentInChildren (type, false); }
        public Component GetComponentInChildren (Type type, bool includeInactive) { return m_GameObject.GetComponentInChildren (type, includeInactive); }
        public T[] GetComponentsInChildren<T> () { return m_GameObject.GetComponentsInChildren<T> (false); }
        public T[] GetComponentsInChildren<T> (bool includeInactive) { return m_GameObject.GetComponentsInChildren<T> (includeInactive); }
        public Component[] GetComponentsInChildren (Type type) { return m_GameObject.GetComponentsInChildren (type, false); }
        public Component[] GetComponentsInChildren (Type type, bool includeInactive) { return m_GameObject.GetComponentsInChildren (type, includeInactive); }
        public T GetComponentInParent<T> () { return m_GameObject.GetComponentInParent<T> (false); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_EnabledState;   // between OnEnable and OnDisable

        public bool enabled {
            get { return m_Enabled; }
            set {
                if (m_Enabled == value) return;
                m_Enabled = value;
                World.BehaviourEnabledChanged (this);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }


    [AttributeUsage (AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The constructor drops its text, while Unity's TooltipAttribute keeps it in a public tooltip
    /// field.
    /// </summary>
    [AttributeUsage (AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute (string tooltip) { } }
    /// <summary>
    /// The header text is dropped, while Unity's HeaderAttribute keeps it in a public header field.
    /// </summary>
    [AttributeUsage (AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
    [AttributeUsage (AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute () { } public SpaceAttribute (float height) { } }
}
