// Stands in for the Framework package's pooling: Spawn takes an idle copy of a prefab from its pool (or
// instantiates one) and activates it; Recycle deactivates a spawned object back into its pool.
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public static class Pools
    {
        static readonly Dictionary<GameObject, List<GameObject>> idle = new Dictionary<GameObject, List<GameObject>> ();
        static readonly Dictionary<GameObject, GameObject> spawnedFrom = new Dictionary<GameObject, GameObject> ();

        internal static void Reset () { idle.Clear (); spawnedFrom.Clear (); }

        internal static GameObject Spawn (GameObject prefab)
        {
            GameObject obj = null;
            if (idle.TryGetValue (prefab, out List<GameObject> list)) {
                while (list.Count > 0 && obj == null) {
                    obj = list [list.Count - 1];
                    list.RemoveAt (list.Count - 1);
                }
            }
            if (obj == null) {
                obj = Object.Instantiate (prefab);
            }
            spawnedFrom [obj] = prefab;
            obj.SetActive (true);
            return obj;
        }

        internal static void Recycle (GameObject obj)
        {
            if (obj == null) return;
            if (!spawnedFrom.TryGetValue (obj, out GameObject prefab)) {
                Object.Destroy (obj);
                return;
            }
            spawnedFrom.Remove (obj);
            obj.SetActive (false);
            if (!idle.TryGetValue (prefab, out List<GameObject> list)) idle [prefab] = list = new List<GameObject> ();
            list.Add (obj);
        }
    }

}

// The extension methods are called without a using of Framework, so they sit in the global namespace.
public static class PoolExtensions
{
    public static GameObject Spawn (this GameObject prefab) { return Framework.Pools.Spawn (prefab); }
    public static T Spawn<T> (this T prefab) where T : Component { return Framework.Pools.Spawn (prefab.gameObject).GetComponent<T> (); }
    public static void Recycle (this GameObject obj) { Framework.Pools.Recycle (obj); }
    public static void Recycle<T> (this T obj) where T : Component { Framework.Pools.Recycle (obj.gameObject); }
}
