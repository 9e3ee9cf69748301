// Stands in for the Unity player loop: scenes, the frame (Start, FixedUpdate, physics, Update, coroutines,
// tweens, animation IK, end of frame, destruction, scene swap) and object activation/deactivation.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Runs one static imitation of Unity's player loop. LoadSceneNow destroys the old scene's
    /// roots, builds the new one while it is not yet awake, then activates its roots and raises
    /// sceneLoaded. Each Frame runs pending Starts, fixed steps with physics, Update, coroutines,
    /// tweens, IK, end-of-frame coroutines, due destructions and a queued scene swap, in that
    /// order. An object is live only when its root sits in a scene that is awake and loaded, so
    /// prefab assets built while assetDepth is above zero have no scene and get no Awake or
    /// OnEnable.
    /// </summary>
    internal static class World
    {
        internal sealed class SceneData
        {
            public readonly string name;
            public bool awake;
            public bool loaded = true;
            public readonly List<GameObject> roots = new List<GameObject> ();
            public SceneData (string name, bool awake) { this.name = name; this.awake = awake; }
        }

        internal static SceneData activeScene = new SceneData ("", true);
        internal static SceneData keepScene = new SceneData ("DontDestroyOnLoad", true);
        internal static int assetDepth;                // > 0 while building a prefab asset
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action> ();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour> ();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)> ();
        internal static AsyncOperation pendingOperation;
        internal static bool quit;

        internal static void Reset ()
        {
            foreach (SceneData s in new[] { activeScene, keepScene })
                foreach (GameObject go in s.roots.ToArray ()) MarkDestroyed (go);
            activeScene = new SceneData ("", true);
            keepScene = new SceneData ("DontDestroyOnLoad", true);
            assetDepth = 0;
            sceneBuilders.Clear ();
            behaviours.Clear ();
            tracked.Clear ();
            pendingStart.Clear ();
            pendingDestroy.Clear ();
            pendingOperation = null;
            quit = false;
            Coroutines.Reset ();
            Physics.Reset ();
        }

        // ---- hierarchy and liveness ----

        internal static SceneData SceneOf (GameObject go)
        {
            Transform t = go.m_Transform;
            while (t.m_Parent != null) t = t.m_Parent;
            return t.m_GameObject.m_Scene;
        }
        internal static bool IsLive (GameObject go)
        {
            if (Object.IsNull (go)) return false;
            SceneData s = SceneOf (go);
            return s != null && s.awake && s.loaded;
        }

        internal static void PlaceRoot (GameObject go)
        {
            AddRoot (go, assetDepth > 0 ? null : activeScene);
        }
        internal static void AddRoot (GameObject go, SceneData scene)
        {
            go.m_Scene = scene;
            if (scene != null) scene.roots.Add (go);
        }
        internal static void RemoveRoot (GameObject go)
        {
            if (go.m_Scene != null) go.m_Scene.roots.Remove (go);
            go.m_Scene = null;
        }
        internal static void KeepOnLoad (GameObject go)
        {
            if (go.m_Transform.m_Parent != null) {
                Debug.LogWarning ("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (go.m_Scene == null || go.m_Scene == keepScene) return;
            RemoveRoot (go);
            AddRoot (go, keepScene);
        }

        internal static IEnumerable<GameObject> LiveRoots ()
        {
            var list = new List<GameObject> ();
            if (activeScene.awake) list.AddRange (activeScene.roots);
            list.AddRange (keepScene.roots);
            return list;
        }
        internal static IEnumerable<GameObject> LiveGameObjects (bool includeInactive)
        {
            var stack = new Stack<GameObject> ();
            var roots = new List<GameObject> (LiveRoots ());
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push (roots [i]);
            while (stack.Count > 0) {
                GameObject go = stack.Pop ();
                if (go.m_Destroyed || !includeInactive && !go.m_Active) continue;
                yield return go;
                var children = go.m_Transform.m_Children;
                for (int i = children.Count - 1; i >= 0; i--) stack.Push (children [i].m_GameObject);
            }
        }
        internal static IEnumerable<Object> LiveObjects (Type type)
        {
            foreach (GameObject go in LiveGameObjects (false)) {
                if (type.IsInstanceOfType (go)) yield return go;
                foreach (Component c in go.m_Components.ToArray ())
                    if (!c.m_Destroyed && type.IsInstanceOfType (c)) yield return c;
            }
        }

        internal static GameObject Find (string name, bool includeInactive)
        {
            if (name.Contains ("/")) {
                string path = name.TrimStart ('/');
                int slash = path.IndexOf ('/');
                string rootName = slash < 0 ? path : path.Substring (0, slash);
                foreach (GameObject root in LiveRoots ()) {
                    if (root.m_Destroyed || root.name != rootName) continue;
                    Transform t = slash < 0 ? root.m_Transform : root.m_Transform.Find (path.Substring (slash + 1));
                    if (t == null) continue;
                    if (includeInactive || t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            foreach (GameObject go in LiveGameObjects (includeInactive))
                if (go.name == name) return go;
            return null;
        }

        internal static T[] Cast<T> (Component[] components)
        {
            var result = new T [components.Length];
            for (int i = 0; i < components.Length; i++) result [i] = (T)(object)components [i];
            return result;
        }

        // ---- components ----

        internal static Component CreateComponent (Type type)
        {
            ConstructorInfo ctor = type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            Component c = ctor != null ? (Component)ctor.Invoke (null) : (Component)RuntimeHelpers.GetUninitializedObject (type);
            c.InitObject ();
            if (c is Collider || c is Animator || c is Camera) tracked.Add (c);
            if (ctor == null) {
                if (c is Behaviour b) b.m_Enabled = true;
                if (c is Transform t) t.CopyFrom (new Transform ());
            }
            return c;
        }

        // Colliders, animators and cameras, looked for every frame, are kept in one list.
        static readonly List<Component> tracked = new List<Component> ();
        internal static List<T> Tracked<T> () where T : Component
        {
            var list = new List<T> ();
            for (int i = 0; i < tracked.Count; i++) {
                Component c = tracked [i];
                if (c.m_Destroyed) { tracked.RemoveAt (i--); continue; }
                if (c is T t && c.m_GameObject.activeInHierarchy && IsLive (c.m_GameObject)) list.Add (t);
            }
            return list;
        }

        internal static void ComponentAdded (Component c)
        {
            GameObject go = c.m_GameObject;
            if (IsLive (go) && go.activeInHierarchy) WakeAndEnable (c);
        }

        // ---- activation ----

        internal static void WakeAndEnable (Component c)
        {
            if (c.m_Destroyed) return;
            GameObject go = c.m_GameObject;
            if (c is MonoBehaviour mb && !mb.m_Awoken) {
                mb.m_Awoken = true;
                behaviours.Add (mb);
                Messages.Send (mb, Messages.Awake);
            }
            if (c is Behaviour b && b.m_Enabled && !b.m_EnabledState && !b.m_Destroyed && go.activeInHierarchy) {
                b.m_EnabledState = true;
                if (b is MonoBehaviour m) {
                    Messages.Send (m, Messages.OnEnable);
                    if (!m.m_Started) pendingStart.Add (m);
                }
            }
        }

        // Awake and OnEnable, component by component, parents before children, for what is active.
        internal static void Activate (GameObject go)
        {
            if (!go.activeInHierarchy || !IsLive (go)) return;
            foreach (Component c in go.m_Components.ToArray ()) {
                if (!go.activeInHierarchy) return;
                WakeAndEnable (c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray ())
                if (child.m_GameObject.m_Active) Activate (child.m_GameObject);
        }

        internal static void Deactivate (GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray ()) {
                if (c is MonoBehaviour mb) Coroutines.StopAll (mb);
                if (c is Behaviour b && b.m_EnabledState) {
                    b.m_EnabledState = false;
                    if (b is MonoBehaviour m) Messages.Send (m, Messages.OnDisable);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray ())
                if (child.m_GameObject.m_Active) Deactivate (child.m_GameObject);
        }

        internal static void HierarchyActivityChanged (GameObject go, bool wasActive)
        {
            if (!IsLive (go)) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate (go);
            else if (!now && wasActive) Deactivate (go);
        }

        internal static void ParentChanged (GameObject go, bool wasActive, bool wasLive)
        {
            bool live = IsLive (go);
            bool now = go.activeInHierarchy;
            if (wasLive && wasActive && !(live && now)) Deactivate (go);
            else if (live && now && !(wasLive && wasActive)) Activate (go);
        }

        internal static void BehaviourEnabledChanged (Behaviour b)
        {
            GameObject go = b.m_GameObject;
            if (go == null || !IsLive (go) || !go.activeInHierarchy) return;
            if (b.m_Enabled) WakeAndEnable (b);
            else if (b.m_EnabledState) {
                b.m_EnabledState = false;
                if (b is MonoBehaviour m) Messages.Send (m, Messages.OnDisable);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy (Object obj, float delay)
        {
            if (obj is Transform) {
                Debug.LogError ("Destroying the transform component is not permitted.");
                return;
            }
            if (obj.m_DestroyPending && delay <= 0f) return;
            obj.m_DestroyPending = true;
            pendingDestroy.Add ((obj, Time.time + delay));
        }

        internal static void DestroyNow (Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go) {
                bool live = IsLive (go);
                if (live && go.activeInHierarchy) Deactivate (go);
                if (live) SendDestroy (go);
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove (go.m_Transform);
                else RemoveRoot (go);
                MarkDestroyed (go);
            } else if (obj is Component c && !(obj is Transform)) {
                GameObject owner = c.m_GameObject;
                if (c is MonoBehaviour mb) Coroutines.StopAll (mb);
                if (c is Behaviour b && b.m_EnabledState) {
                    b.m_EnabledState = false;
                    if (b is MonoBehaviour m) Messages.Send (m, Messages.OnDisable);
                }
                if (c is MonoBehaviour mb2 && mb2.m_Awoken) Messages.Send (mb2, Messages.OnDestroy);
                owner.m_Components.Remove (c);
                c.m_Destroyed = true;
            } else {
                obj.m_Destroyed = true;
            }
        }

        static void SendDestroy (GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray ())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Messages.Send (mb, Messages.OnDestroy);
            foreach (Transform child in go.m_Transform.m_Children.ToArray ()) SendDestroy (child.m_GameObject);
        }

        static void MarkDestroyed (GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) {
                if (c is MonoBehaviour mb) Coroutines.StopAll (mb);
                if (c is Behaviour b) b.m_EnabledState = false;
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray ()) MarkDestroyed (child.m_GameObject);
        }

        static void ProcessDestroyQueue ()
        {
            for (int i = 0; i < pendingDestroy.Count; i++) {
                var (obj, at) = pendingDestroy [i];
                if (at > Time.time) continue;
                pendingDestroy.RemoveAt (i--);
                obj.m_DestroyPending = false;
                DestroyNow (obj);
            }
        }

        // ---- scenes ----

        internal static bool LoadSceneNow (string name)
        {
            if (!sceneBuilders.TryGetValue (name, out Action build)) {
                Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            SceneData old = activeScene;
            foreach (GameObject root in old.roots.ToArray ()) DestroyNow (root);
            old.loaded = false;
            var scene = new SceneData (name, false);
            activeScene = scene;
            build ();
            scene.awake = true;
            foreach (GameObject root in scene.roots.ToArray ()) Activate (root);
            SceneManagement.SceneManager.RaiseSceneLoaded (new SceneManagement.Scene (scene));
            return true;
        }

        static void ProcessSceneSwap ()
        {
            if (pendingOperation != null) {
                AsyncOperation op = pendingOperation;
                pendingOperation = null;
                LoadSceneNow (op.m_Scene);
                op.m_Done = true;
            }
        }

        // ---- the frame ----

        internal static void Frame ()
        {
            if (quit) return;
            Time.BeginFrame ();
            Input.BeginFrame ();

            RunStarts ();

            int steps = 0;
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f) {
                // Unity bounds catch-up through Time.maximumDeltaTime, but here at most three
                // fixed steps run in one frame, and the rest of the backlog is dropped by moving
                // fixedTime up to time. Example: with a 0.02 s step, a 0.1 s frame runs three
                // FixedUpdates, not five.
                if (steps++ == 3) { Time.fixedTime = Time.time; break; }
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                ForEachRunning (Messages.FixedUpdate);
                Time.inFixedStep = false;
                Physics.Step ();
            }

            ForEachRunning (Messages.Update);
            Coroutines.ResumeFrame ();
            SimpleTween.SimpleTweener.Advance (Time.unscaledDeltaTime);
            Animator.RunIK ();
            Coroutines.ResumeEndOfFrame ();
            ProcessDestroyQueue ();
            ProcessSceneSwap ();
            Input.EndFrame ();
        }

        internal static void RunStarts ()
        {
            while (pendingStart.Count > 0) {
                var batch = pendingStart.ToArray ();
                pendingStart.Clear ();
                foreach (MonoBehaviour mb in batch) {
                    if (mb.m_Started || mb.m_Destroyed || !mb.m_EnabledState) continue;
                    mb.m_Started = true;
                    object result = Messages.Send (mb, Messages.Start);
                    if (result is System.Collections.IEnumerator routine) mb.StartCoroutine (routine);
                }
            }
        }

        static void ForEachRunning (int message)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count && i < behaviours.Count; i++) {
                MonoBehaviour mb = behaviours [i];
                if (mb.m_Destroyed) {
                    behaviours.RemoveAt (i);
                    i--;
                    count--;
                    continue;
                }
                if (mb.m_EnabledState && mb.m_Started) Messages.Send (mb, message);
            }
        }

        internal static void Quit ()
        {
            if (quit) return;
            foreach (GameObject go in new List<GameObject> (LiveGameObjects (false)))
                foreach (Component c in go.m_Components.ToArray ())
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Messages.Send (mb, Messages.OnApplicationQuit);
            quit = true;
        }
    }
}
