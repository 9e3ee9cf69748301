// Stands in for Unity's physics without a solver: colliders as world-space boxes, trigger and collision
// enter messages for pairs that begin to overlap, Physics.Raycast with a layer mask, and Rigidbody data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return m_GameObject.GetComponentInParent<Rigidbody> (true); } }

        // The world box around the collider's local box, from the transform's position, rotation and scale.
        public Bounds bounds {
            get {
                Vector3 c = LocalCenter, e = LocalSize * 0.5f;
                Transform t = transform;
                Vector3 center = t.TransformPoint (c);
                Vector3 dx = t.TransformPoint (c + new Vector3 (e.x, 0f, 0f)) - center;
                Vector3 dy = t.TransformPoint (c + new Vector3 (0f, e.y, 0f)) - center;
                Vector3 dz = t.TransformPoint (c + new Vector3 (0f, 0f, e.z)) - center;
                var extents = new Vector3 (Mathf.Abs (dx.x) + Mathf.Abs (dy.x) + Mathf.Abs (dz.x),
                    Mathf.Abs (dx.y) + Mathf.Abs (dy.y) + Mathf.Abs (dz.y), Mathf.Abs (dx.z) + Mathf.Abs (dy.z) + Mathf.Abs (dz.z));
                return new Bounds (center, extents * 2f);
            }
        }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing in this stub reads isKinematic, and no body is moved by forces or gravity,
        /// unlike Unity, where kinematic bodies ignore forces and are moved only by the transform.
        /// </summary>
        public bool isKinematic { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)> ();

        internal static void Reset () { touching.Clear (); }

        static List<(Collider col, Bounds box)> Colliders ()
        {
            var list = new List<(Collider, Bounds)> ();
            foreach (Collider col in World.Tracked<Collider> ())
                if (col.m_Enabled) list.Add ((col, col.bounds));
            return list;
        }

        static bool Overlap (Bounds a, Bounds b)
        {
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            return a0.x < b1.x && a1.x > b0.x && a0.y < b1.y && a1.y > b0.y && a0.z < b1.z && a1.z > b0.z;
        }

        // One physics step: pairs that begin to overlap get OnTriggerEnter or OnCollisionEnter. The boxes are
        // swept along z (the road), so only neighbours there are compared.
        internal static void Step ()
        {
            var cols = Colliders ();
            cols.Sort ((a, b) => a.box.min.z.CompareTo (b.box.min.z));
            var rigidbodies = new Rigidbody [cols.Count];
            for (int i = 0; i < cols.Count; i++) rigidbodies [i] = cols [i].col.attachedRigidbody;
            var now = new HashSet<(int, int)> ();
            var entered = new List<(Collider, Collider)> ();
            for (int i = 0; i < cols.Count; i++) {
                float maxZ = cols [i].box.max.z;
                for (int j = i + 1; j < cols.Count && cols [j].box.min.z < maxZ; j++) {
                    Collider a = cols [i].col, b = cols [j].col;
                    if (a.m_GameObject == b.m_GameObject) continue;
                    if (rigidbodies [i] != null && rigidbodies [i] == rigidbodies [j]) continue;
                    if (!Overlap (cols [i].box, cols [j].box)) continue;
                    var key = a.m_Id < b.m_Id ? (a.m_Id, b.m_Id) : (b.m_Id, a.m_Id);
                    now.Add (key);
                    if (!touching.Contains (key)) entered.Add (a.m_Id < b.m_Id ? (a, b) : (b, a));
                }
            }
            // Pairs that stop overlapping are dropped without any OnTriggerExit or
            // OnCollisionExit, and no Stay messages are sent. Pairs with no Rigidbody on either
            // side still get Enter messages, unlike Unity, which reports contacts only when at
            // least one side has a Rigidbody.
            touching.Clear ();
            touching.UnionWith (now);
            foreach (var (a, b) in entered) {
                bool trigger = a.isTrigger || b.isTrigger;
                Deliver (a, b, trigger);
                Deliver (b, a, trigger);
            }
        }

        static void Deliver (Collider self, Collider other, bool trigger)
        {
            if (self.m_Destroyed || other.m_Destroyed) return;
            object arg = trigger ? (object)other : new Collision { collider = other };
            int message = trigger ? Messages.OnTriggerEnter : Messages.OnCollisionEnter;
            Send (self.m_GameObject, message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.m_GameObject != self.m_GameObject) Send (body.m_GameObject, message, arg);
        }

        static void Send (GameObject go, int message, object arg)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray ())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Messages.Send (mb, message, arg);
        }

        // The nearest enabled collider on a layer of the mask that the ray enters within maxDistance;
        // a collider around the origin is not hit, as in Unity.
        public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default (RaycastHit);
            if (direction.sqrMagnitude < 1e-12f) return false;
            var ray = new Ray (origin, direction);
            float best = float.PositiveInfinity;
            foreach (var (col, box) in Colliders ()) {
                if ((layerMask & (1 << col.m_GameObject.layer)) == 0) continue;
                if (box.Contains (origin)) continue;
                if (!box.IntersectRay (ray, out float d) || d > maxDistance || d >= best) continue;
                best = d;
                hitInfo = new RaycastHit { collider = col, distance = d };
            }
            return hitInfo.collider != null;
        }
    }
}
