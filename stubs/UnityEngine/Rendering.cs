// Stands in for Unity's rendering and animation components as plain data: Camera, Renderer, Material,
// Mesh, MeshFilter, ParticleSystem, Animator (with OnAnimatorIK), Sprite, Projector, Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public int cullingMask { get; set; } = -1;

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main {
            get {
                foreach (Camera cam in World.Tracked<Camera> ()) {
                    // Only the camera's enabled flag is read, not whether its object is active in
                    // the hierarchy; Unity's Camera.main also skips cameras on inactive objects.
                    if (cam.m_Enabled && cam.m_GameObject.tag == "MainCamera") return cam;
                }
                return null;
            }
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, unlike Unity, which returns null when no shader has
        /// that name.
        /// </summary>
        public static Shader Find (string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float> ();

        public Material (Material source)
        {
            name = source.name;
            color = source.color;
            floats = new Dictionary<string, float> (source.floats);
        }
        /// <summary>
        /// The shader argument is ignored and the color starts as white, while Unity builds the
        /// material from that shader.
        /// </summary>
        public Material (Shader shader) { }

        public Color color { get; set; } = Color.white;
        public void SetFloat (string name, float value) { floats [name] = value; }
        public float GetFloat (string name) { return floats.TryGetValue (name, out float v) ? v : 0f; }
        public void CopyPropertiesFromMaterial (Material mat)
        {
            color = mat.color;
            floats = new Dictionary<string, float> (mat.floats);
        }

        internal override Object CloneAsset ()
        {
            var copy = new Material (this);
            copy.name = name + "(Clone)";
            return copy;
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material [0];
        bool m_Instanced;
        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials {
            get { return (Material[])m_Materials.Clone (); }
            set { m_Materials = (Material[])value.Clone (); m_Instanced = false; }
        }
        // The first use gives this renderer its own copies, named "<name> (Instance)".
        public Material[] materials {
            get { Instance (); return (Material[])m_Materials.Clone (); }
            set { m_Materials = (Material[])value.Clone (); m_Instanced = true; }
        }
        public Material material {
            get { Instance (); return m_Materials.Length > 0 ? m_Materials [0] : null; }
            set { m_Materials = new[] { value }; m_Instanced = true; }
        }
        void Instance ()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++) {
                if (m_Materials [i] == null) continue;
                m_Materials [i] = new Material (m_Materials [i]) { name = m_Materials [i].name + " (Instance)" };
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        bool m_Instanced;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }
        // The first read gives this filter its own copy of the mesh, as Unity does.
        public Mesh mesh {
            get {
                if (!m_Instanced && m_Mesh != null) {
                    m_Mesh = (Mesh)m_Mesh.CloneAsset ();
                    m_Mesh.name = m_Mesh.name.Replace ("(Clone)", " Instance");
                    m_Instanced = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }

    public class Sprite : Object { }

    public class ParticleSystem : Component
    {
        bool m_Playing;
        public bool isEmitting { get { return m_Playing; } }
        public void Play () { Play (true); }
        public void Play (bool withChildren)
        {
            m_Playing = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem> (true)) p.m_Playing = true;
        }
        public void Stop () { Stop (true); }
        public void Stop (bool withChildren)
        {
            m_Playing = false;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem> (true)) p.m_Playing = false;
        }

    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float> ();
        readonly Dictionary<AvatarIKGoal, float> positionWeights = new Dictionary<AvatarIKGoal, float> ();
        readonly Dictionary<AvatarIKGoal, float> rotationWeights = new Dictionary<AvatarIKGoal, float> ();
        readonly Dictionary<AvatarIKGoal, Vector3> positions = new Dictionary<AvatarIKGoal, Vector3> ();
        readonly Dictionary<AvatarIKGoal, Quaternion> rotations = new Dictionary<AvatarIKGoal, Quaternion> ();

        /// <summary>
        /// Values are stored under any name and drive no animation, while Unity's Animator warns
        /// about parameters that its controller does not define.
        /// </summary>
        public void SetFloat (string name, float value) { floats [name] = value; }
        public float GetFloat (string name) { return floats.TryGetValue (name, out float v) ? v : 0f; }
        public void SetIKPositionWeight (AvatarIKGoal goal, float value) { positionWeights [goal] = Mathf.Clamp01 (value); }
        public void SetIKRotationWeight (AvatarIKGoal goal, float value) { rotationWeights [goal] = Mathf.Clamp01 (value); }
        public void SetIKPosition (AvatarIKGoal goal, Vector3 goalPosition) { positions [goal] = goalPosition; }
        public void SetIKRotation (AvatarIKGoal goal, Quaternion goalRotation) { rotations [goal] = goalRotation; }

        // Each frame every enabled Animator on an active object sends OnAnimatorIK to its object's scripts.
        internal static void RunIK ()
        {
            // OnAnimatorIK is sent once per frame with layer 0, while Unity sends it once for each
            // controller layer that has IK Pass on, with that layer's index.
            foreach (Animator animator in World.Tracked<Animator> ()) {
                if (!animator.m_EnabledState || animator.m_Destroyed) continue;
                foreach (Component c in animator.m_GameObject.m_Components.ToArray ())
                    if (c is MonoBehaviour mb && mb.m_EnabledState && !mb.m_Destroyed) Messages.Send (mb, Messages.OnAnimatorIK, 0);
            }
        }
    }

    public class Projector : Behaviour { }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Nothing is drawn, while Unity draws the sphere in the Scene view.
        /// </summary>
        public static void DrawSphere (Vector3 center, float radius) { }
    }
}
