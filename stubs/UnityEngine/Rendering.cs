// Stand-in for the Unity engine API: rendering, animation and particles only hold their values
// (nothing is drawn); Camera projects world points with a plain perspective.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; }

        /// <summary>Host side: a blank placeholder sprite with a name (no art).</summary>
        public static Sprite Blank(string name) { return new Sprite { name = name }; }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader in this stub, created on first request and cached by name,
        /// unlike Unity, which returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader { name = name };
                shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (KeyValuePair<string, object> p in source.properties)
            {
                properties[p.Key] = p.Value;
            }
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string n, Color c) { properties[n] = c; }
        public Color GetColor(string n) { object v; return properties.TryGetValue(n, out v) ? (Color)v : Color.white; }
        public void SetTexture(string n, Texture t) { properties[n] = t; }
        public Texture GetTexture(string n) { object v; return properties.TryGetValue(n, out v) ? (Texture)v : null; }
        public void SetFloat(string n, float f) { properties[n] = f; }
        public float GetFloat(string n) { object v; return properties.TryGetValue(n, out v) ? (float)v : 0f; }
        public void SetInt(string n, int i) { properties[n] = i; }
        public void SetVector(string n, Vector4 v) { properties[n] = v; }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private Material[] m_Materials = new Material[0];
        private bool instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// The box here is centered on the transform position and sized by its lossy scale, unlike
        /// Unity, which gives the world-space box around the rendered geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { m_Materials = new[] { value }; instanced = false; }
        }

        /// <summary>As in Unity: reading it gives this renderer its own copies of the materials.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; instanced = true; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); instanced = true; }
        }

        private void Instance()
        {
            if (instanced)
            {
                return;
            }
            if (m_Materials.Length == 0)
            {
                m_Materials = new[] { new Material(Shader.Find("Standard")) };
            }
            for (int i = 0; i < m_Materials.Length; i++)
            {
                m_Materials[i] = m_Materials[i] == null ? null : new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            }
            instanced = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which removes all points of the trail.
        /// </summary>
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField]
        private Vector3[] m_Positions = new Vector3[0];

        public Color startColor { get; set; }
        public Color endColor { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public int positionCount { get { return m_Positions.Length; } set { Array.Resize(ref m_Positions, value); } }

        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 p) { m_Positions[index] = p; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Light : Behaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public float range { get; set; }
    }

    public class Camera : Behaviour
    {
        [SerializeField]
        private Rect m_Rect = new Rect(0, 0, 1, 1);
        [SerializeField]
        private float m_FieldOfView = 60;

        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float depth { get; set; }
        public float pixelWidth { get { return m_Rect.width * Screen.width; } }
        public float pixelHeight { get { return m_Rect.height * Screen.height; } }
        public Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, pixelWidth, pixelHeight); } }

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>Plain perspective projection into this camera's pixel rectangle (z = depth in front).</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = transform.InverseTransformDirection(p - transform.position);
            float f = 0.5f * pixelHeight / (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Math.Abs(v.z) < 1e-5f ? 1e-5f : v.z;
            Rect r = pixelRect;
            return new Vector3(r.x + r.width / 2 + v.x * f / z, r.y + r.height / 2 + v.y * f / z, v.z);
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; }

        public void SetTrigger(string n) { triggers.Add(n); }
        public void SetBool(string n, bool v) { parameters[n] = v; }
        public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && (bool)v; }
        public void SetFloat(string n, float v) { parameters[n] = v; }
        /// <summary>
        /// The damping arguments are ignored and the value is set at once, unlike Unity, which
        /// moves the parameter toward it over the damp time.
        /// </summary>
        public void SetFloat(string n, float v, float dampTime, float deltaTime) { parameters[n] = v; }
        public float GetFloat(string n) { object v; return parameters.TryGetValue(n, out v) ? (float)v : 0f; }
        public void Play(string state) { parameters["state"] = state; }
        public void Play(string state, int layer, float time) { parameters["state"] = state; }
    }

    public class ParticleSystem : Component
    {
        [SerializeField]
        private float m_Duration = 1;
        [SerializeField]
        private bool m_Loop;
        private float stopAt = -1;
        private bool playing;

        public Color startColor { get; set; }
        public float duration { get { return m_Duration; } set { m_Duration = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get; set; }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which gives the playback position of the system.
        /// </summary>
        public float time { get { return 0; } }
        public bool isPlaying { get { return playing && (m_Loop || Time.time < stopAt); } }
        public bool isStopped { get { return !isPlaying; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            playing = true;
            stopAt = Time.time + m_Duration;
            if (withChildren)
            {
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
                {
                    if (ps != this)
                    {
                        ps.Play(false);
                    }
                }
            }
        }
        public void Stop() { playing = false; }
        /// <summary>
        /// The argument is ignored and child systems keep playing, unlike Unity, which also stops
        /// the children when it is true.
        /// </summary>
        public void Stop(bool withChildren) { playing = false; }
        public void Pause() { playing = false; }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which removes all live particles.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }
        /// <summary>
        /// Only mirrors isPlaying here, unlike Unity, which stays true after Stop while emitted
        /// particles are still alive.
        /// </summary>
        public bool IsAlive() { return isPlaying; }
        public bool IsAlive(bool withChildren) { return isPlaying; }

        [SerializeField]
        private float m_ShapeRadius = 1;
        [SerializeField]
        private ParticleSystem m_Birth0;

        public ShapeModule shape { get { return new ShapeModule(this); } }
        public SubEmittersModule subEmitters { get { return new SubEmittersModule(this); } }

        public struct ShapeModule
        {
            private readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public float radius { get { return ps.m_ShapeRadius; } set { ps.m_ShapeRadius = value; } }
        }

        public struct SubEmittersModule
        {
            private readonly ParticleSystem ps;
            internal SubEmittersModule(ParticleSystem ps) { this.ps = ps; }
            public ParticleSystem birth0 { get { return ps.m_Birth0; } set { ps.m_Birth0 = value; } }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        [SerializeField]
        private float m_VelocityScale;

        public float velocityScale { get { return m_VelocityScale; } set { m_VelocityScale = value; } }
    }
}
