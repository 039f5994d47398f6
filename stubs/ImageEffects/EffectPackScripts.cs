// Stand-in for the effect-pack scripts the scenes carry (GlobalFog, SSAOPro, ImageEffect_RadialBlur, FracturedObject, DynamicBone(Collider), ParticleScaler, Delay, LighteningScript): components that keep the values set on them and render or simulate nothing.
using UnityEngine;

public class GlobalFog : MonoBehaviour
{
    public float startDistance;
}

public class SSAOPro : MonoBehaviour
{
}

public class ImageEffect_RadialBlur : MonoBehaviour
{
    public float SampleDist;
    public float SampleStrength;
    public float CenterOffsetX;
    public float CenterOffsetY;
}

public class FracturedObject : MonoBehaviour
{
    /// <summary>No pieces are simulated: nothing happens.</summary>
    public void Explode(Vector3 position, float force)
    {
    }

    /// <summary>No pieces are simulated: nothing happens.</summary>
    public void Explode(Vector3 position, float force, float radius, bool playSound, bool spawnPrefabs, bool alsoFreePieces, bool checkStructure)
    {
    }
}

public class DynamicBone : MonoBehaviour
{
}

public class DynamicBoneCollider : MonoBehaviour
{
}

public class ParticleScaler : MonoBehaviour
{
    public float particleScale;
    public bool alsoScaleGameobject;
}

public class Delay : MonoBehaviour
{
    public bool IsRoot;
    public bool IsPlayerEffect;

    /// <summary>Nothing is held back here: the effect shows as it is.</summary>
    public void DelayStart()
    {
    }
}

public class LighteningScript : MonoBehaviour
{
    public float lineScale;
    public GameObject target;
}
