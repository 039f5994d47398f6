// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer): each keeps its own materials; nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Holds one materials array (a single blank Material until set). material/sharedMaterial are
    /// its first entry; materials/sharedMaterials hand out a copy of the array, as Unity does.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] materialArray = { new Material() };

        public bool enabled { get; set; } = true;

        public Material material
        {
            get { return materialArray.Length > 0 ? materialArray[0] : null; }
            set { SetFirst(value); }
        }

        public Material sharedMaterial
        {
            get { return material; }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get { return (Material[])materialArray.Clone(); }
            set { materialArray = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        public Material[] sharedMaterials
        {
            get { return materials; }
            set { materials = value; }
        }

        private void SetFirst(Material value)
        {
            if (materialArray.Length == 0)
            {
                materialArray = new Material[1];
            }
            materialArray[0] = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>A line through points; keeps its widths (the points are only drawn, so nothing keeps them).</summary>
    public class LineRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetPosition(int index, Vector3 position)
        {
        }
    }
}
