// Stand-in for Unity's rendering, physics, audio, animation and screen types. Values set on them
// are kept; nothing is drawn or simulated: raycasts hit nothing, colliders never touch, a camera
// only projects points with its transform and field of view, Play() only logs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public static class LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table, whereas Unity reads them from the project's tag
        /// and layer settings.
        /// </summary>
        static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Ball", "OB", "Green", "Hole", "Bunker", "Rough" };

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_layers, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < s_layers.Length ? s_layers[layer] : ""; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity) { return new RaycastHit[0]; }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic, freezeRotation;
        public float mass = 1, drag, angularDrag = 0.05f;
        public RigidbodyInterpolation interpolation;

        public bool IsSleeping() { return velocity == Vector3.zero && angularVelocity == Vector3.zero; }
        public void Sleep() { velocity = angularVelocity = Vector3.zero; }
        public void WakeUp() { }
        public void ResetCenterOfMass() { }
        public void ResetInertiaTensor() { }

        /// <summary>
        /// Velocity changes at once here, while Unity applies added forces during the next physics
        /// step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
        /// <summary>
        /// For Force and Impulse the torque is divided by mass here, where Unity uses the inertia
        /// tensor.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * torque, mode); }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.VelocityChange: return v;
                case ForceMode.Impulse: return v / mass;
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                default: return v * Time.fixedDeltaTime / mass;
            }
        }
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public PhysicMaterial material;
    }

    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class MeshCollider : Collider { public Mesh sharedMesh; }
    public class CapsuleCollider : Collider
    {
        public int direction = 1;
        public float radius = 0.5f, height = 2;
        public Vector3 center;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        public Shader shader;
        public Color color = Color.white;

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public void SetVector(string name, Vector4 value) { m_values[name] = value; }
        public void SetFloat(string name, float value) { m_values[name] = value; }
        public Vector4 GetVector(string name) { return m_values.TryGetValue(name, out object v) ? (Vector4)v : default(Vector4); }
        public float GetFloat(string name) { return m_values.TryGetValue(name, out object v) ? (float)v : 0; }
    }

    public static class RenderSettings
    {
        public static Material skybox = new Material(Shader.Find("Skybox/Panoramic"));
    }

    public class Texture : Object
    {
        public int width = 256, height = 256;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector4[] tangents = new Vector4[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Unity's mesh getter makes and returns an instance copy of the shared mesh; here both
        /// properties reach the same object.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>
        /// Unity's material getter likewise copies the shared material for this renderer, while
        /// this one returns the shared one.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public Material[] sharedMaterials => sharedMaterial == null ? new Material[0] : new[] { sharedMaterial };
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, value); }
        }
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5;
        public int pixelWidth = 1920, pixelHeight = 1080;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this one does not check
        /// whether the camera is enabled.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float Scale => pixelHeight / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(v.z) < 1e-6f) v.z = 1e-6f;
            return new Vector3(pixelWidth / 2f + v.x / v.z * Scale, pixelHeight / 2f + v.y / v.z * Scale, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var dir = new Vector3((position.x - pixelWidth / 2f) / Scale, (position.y - pixelHeight / 2f) / Scale, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }

        public void RenderWithShader(Shader shader, string replacementTag) { }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { Debug.Log(name + " animator: " + stateName); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { Debug.Log(name + " plays " + (clip == null ? "nothing" : clip.name)); }
    }

    public struct DisplayInfo
    {
        public string name;
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed here, while Unity reports the current window size in pixels.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        /// <summary>
        /// This leaves the list as it is, while Unity fills it with the connected displays.
        /// </summary>
        public static void GetDisplayLayout(List<DisplayInfo> displayLayout) { }
        public static void MoveMainWindowTo(ref DisplayInfo display, Vector2Int position) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public GameObject[] GetRootGameObjects()
        {
            return EngineHost.s_objects.Where(g => g.transform.parent == null && !g.m_asset).ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(); }
    }
}
