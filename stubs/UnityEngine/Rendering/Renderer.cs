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

        // The first read gives the renderer its own copies and installs them, so sharedMaterials
        // returns them afterwards; each read returns a new array of the same instances.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++)
                {
                    Material m = slots[i];
                    if (m != null && !ReferenceEquals(m.owner, this))
                    {
                        slots[i] = new Material(m) { name = m.name + " (Instance)", owner = this };
                    }
                }
                return (Material[])slots.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Renderer owner;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        internal Material(Material source)
        {
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Shader shader { get; set; }

        public Color color { set { SetColor("_Color", value); } }

        // The main texture is not kept: nothing reads it back.
        public Texture mainTexture { set { } }

        // An unset colour reads white, as the shaders' defaults are.
        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : Color.white;
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture t;
            return textures.TryGetValue(name, out t) ? t : null;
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
