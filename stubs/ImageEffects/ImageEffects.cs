// Stand-in for the image-effect scripts of Colorful and Unity's Standard Assets (UnityStandardAssets.ImageEffects/.Effects): components that keep the values set on them and render nothing.
using UnityEngine;

namespace Colorful
{
    public class Negative : MonoBehaviour
    {
        public float Amount;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
        public int iterations;
        public float blurSpread;
        public Shader blurShader;
    }

    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation;
    }
}

namespace UnityStandardAssets.Effects
{
    /// <summary>Present so that NewUICtr.DnaMoveUp.cs's `using UnityStandardAssets.Effects;` names an existing namespace; src/ uses no member.</summary>
    public class ParticleSystemMultiplier : MonoBehaviour
    {
    }
}
