// Stand-in for the engine's rendering (renderers, materials, textures, lights, UnityEngine.Rendering, post-processing): nothing is drawn; they keep the values they are given.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly HashSet<string> keywords = new HashSet<string>();
        internal Renderer owner;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            keywords = new HashSet<string>(source.keywords);
            mainTextureOffset = source.mainTextureOffset;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Vector2 mainTextureOffset { get; set; }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture value) ? value : null;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
    }

    public class MaterialPropertyBlock
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public MaterialPropertyBlock() { }
        internal MaterialPropertyBlock(MaterialPropertyBlock source) => CopyFrom(source);

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture value) ? value : null;
        internal void CopyFrom(MaterialPropertyBlock source)
        {
            textures.Clear();
            foreach (var pair in source.textures) textures[pair.Key] = pair.Value;
        }
    }

    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();

        public bool enabled { get; set; } = true;

        // As in the engine, reading material(s) first gives this renderer its own copies, so changing them leaves other renderers alone.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                return Own(0);
            }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        // A copy of the array, as in the engine: changes take effect when the array is assigned back.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Own(i);
                return (Material[])m_Materials.Clone();
            }
            set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
        }

        private Material Own(int index)
        {
            Material current = m_Materials[index];
            if (current is null || !ReferenceEquals(current.owner, this))
                m_Materials[index] = current = new Material(current ?? new Material()) { owner = this };
            return current;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) => propertyBlock = new MaterialPropertyBlock(properties);
        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.CopyFrom(propertyBlock);
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component { }

    public class Light : Behaviour { }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
    }

    public class FloatParameter : ParameterOverride<float> { }

    public class PostProcessEffectSettings : Object { }

    public class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter postExposure = new FloatParameter();
    }

    public class PostProcessProfile : Object
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            // Unlike the post-processing package, which takes only a setting of exactly type T,
            // this stub also returns the first setting whose type derives from T.
            outSetting = settings.Find(s => s is T) as T;
            return outSetting != null;
        }
    }

    public class PostProcessVolume : MonoBehaviour
    {
        /// <summary>
        /// Here the profile starts empty and keeps whatever is set. The package's volume instead
        /// makes its own copy of the shared profile on the first read.
        /// </summary>
        public PostProcessProfile profile { get; set; } = new PostProcessProfile();
    }
}
