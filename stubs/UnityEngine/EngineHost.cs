// Stands in for what the Unity player and its build settings do from outside (not Unity API): the host's
// and the tests' handle to register scenes and prefabs, load the first scene, step frames, tap buttons,
// press and release pointers, set axes, press keys, quit, and reset everything.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameTime { get; set; } = 1f / 30f;

        // True once the application has quit (Application.Quit or Quit below).
        public static bool HasQuit { get { return World.quit; } }

        public static void Reset ()
        {
            World.Reset ();
            Time.Reset ();
            Input.Reset ();
            PlayerPrefs.Reset ();
            Resources.Reset ();
            SceneManagement.SceneManager.Reset ();
            SimpleTween.SimpleTweener.Reset ();
            Framework.Pools.Reset ();
            AkSoundEngine.Reset ();
            FrameTime = 1f / 30f;
        }

        public static string PrefsFile {
            get { return PlayerPrefs.File; }
            set { PlayerPrefs.File = value; }
        }

        public static void Seed (int seed) { Random.InitState (seed); }

        public static void RegisterScene (string name, Action build) { World.sceneBuilders [name] = build; }
        public static void RegisterPrefab (string path, Func<GameObject> build) { Resources.builders [path] = build; }

        // An asset hierarchy: no messages, in no scene, found by no Find.
        public static GameObject Prefab (Func<GameObject> build)
        {
            World.assetDepth++;
            try {
                return build ();
            } finally {
                World.assetDepth--;
            }
        }

        public static void LoadScene (string name)
        {
            if (!World.LoadSceneNow (name)) throw new ArgumentException ("No scene registered as '" + name + "'.");
        }

        public static void Step () { World.Frame (); }

        public static void Wait (float seconds)
        {
            int frames = (int)Math.Ceiling (seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames && !World.quit; i++) World.Frame ();
        }

        public static GameObject FindAny (string path) { return World.Find (path, true); }

        static GameObject Require (string path)
        {
            GameObject go = FindAny (path);
            if (go == null) throw new InvalidOperationException ("No object at " + path + ".");
            if (!go.activeInHierarchy) throw new InvalidOperationException (path + " is not active.");
            return go;
        }

        public static void Click (string path)
        {
            GameObject go = Require (path);
            Button button = go.GetComponent<Button> ();
            if (button == null) throw new InvalidOperationException ("No Button at " + path + ".");
            if (!button.enabled || !button.interactable) throw new InvalidOperationException ("The Button at " + path + " is not interactable.");
            Dispatch (() => button.onClick.Invoke ());
        }

        // As Unity's event system does, an exception in a handler is logged and the frame goes on.
        static void Dispatch (Action handler)
        {
            try {
                handler ();
            } catch (Exception e) {
                Debug.LogException (e);
            }
        }

        public static void PointerDown (string path)
        {
            GameObject go = Require (path);
            var data = new PointerEventData ();
            foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler> ()) Dispatch (() => handler.OnPointerDown (data));
        }

        public static void PointerUp (string path)
        {
            GameObject go = Require (path);
            var data = new PointerEventData ();
            foreach (IPointerUpHandler handler in go.GetComponents<IPointerUpHandler> ()) Dispatch (() => handler.OnPointerUp (data));
        }

        public static void SetAxis (string name, float value) { Input.axes [name] = value; }
        public static void PressKey (KeyCode key) { Input.queuedKeys.Add (key); }
        public static void Quit () { World.Quit (); }
    }
}
