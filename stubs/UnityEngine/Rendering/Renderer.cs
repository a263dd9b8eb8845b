// Stand-in for the Unity engine: renderers, materials and shaders (nothing is drawn; state only).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] slots = new Material[0];

        public bool enabled { get; set; } = true;

        // World-space box of the MeshFilter's mesh, or of a unit box without one.
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                return Physics.ToWorld(transform, mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one));
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { return slots.Length > 0 ? slots[0] : null; }
            set
            {
                Material[] next = slots.Length > 0 ? (Material[])slots.Clone() : new Material[1];
                next[0] = value;
                slots = next;
            }
        }

        // The first read gives the renderer its own copies and installs them, so sharedMaterials
        // returns them afterwards; each read returns a new array of the same instances.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++)
                {
                    Own(i);
                }
                return (Material[])slots.Clone();
            }
            set { sharedMaterials = value; }
        }

        public Material material
        {
            get { return slots.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        private Material Own(int i)
        {
            Material m = slots[i];
            if (m != null && !ReferenceEquals(m.owner, this))
            {
                Material copy = new Material(m);
                copy.name = m.name + " (Instance)";
                copy.owner = this;
                Material[] next = (Material[])slots.Clone();
                next[i] = copy;
                slots = next;
                m = copy;
            }
            return m;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Renderer owner;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        // An unset colour reads white, as the shaders' defaults are.
        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : Color.white;
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture t;
            return textures.TryGetValue(name, out t) ? t : null;
        }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public float GetFloat(string name)
        {
            float f;
            return floats.TryGetValue(name, out f) ? f : 0f;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        // The project's shaders declare these; anything set on the material counts too.
        public bool HasProperty(string name)
        {
            return name == "_Color" || name == "_MainTex" || name == "_ColorTex" || name == "_FixedTex"
                || name == "_HighlightColor" || colors.ContainsKey(name) || textures.ContainsKey(name) || floats.ContainsKey(name);
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        // One shader per name, made on first request.
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader s;
            if (!found.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                found[name] = s;
            }
            return s;
        }
    }
}
