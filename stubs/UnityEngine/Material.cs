// Stand-in for Unity's Material, Shader and Graphics: a material is a bag of named colours, floats, textures and offsets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shader asset; only its name matters here.</summary>
    public class Shader : Object
    {
    }

    /// <summary>
    /// Keeps the properties set on it. HasProperty is true for a property set on this material
    /// (or copied from the one it was made from); an unset colour reads white, an unset float 0.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        /// <summary>A blank material on a shader named "Standard".</summary>
        public Material()
        {
            shader = new Shader();
            shader.name = "Standard";
        }

        /// <summary>A copy of source: its shader, render queue and properties.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        /// <summary>The "_Color" property.</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>The "_MainTex" property.</summary>
        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public bool HasProperty(string name)
        {
            return colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name) || offsets.ContainsKey(name);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : new Color(1f, 1f, 1f, 1f);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return textures.TryGetValue(name, out value) ? value : null;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }
    }

    /// <summary>Draw calls: nothing is drawn.</summary>
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
        }
    }
}
