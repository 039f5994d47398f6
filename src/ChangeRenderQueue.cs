using UnityEngine;

//坐骑icon特效
[ExecuteInEditMode]
public class ChangeRenderQueue : MonoBehaviour
{
    public bool runOnlyOnce;

    /// <summary>
    /// 3000 is Unity's default Transparent queue.
    /// </summary>
    public int renderQueue = 3000;

    // Use this for initialization
    void Start()
    {
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // This changes sharedMaterial, so every renderer using that material gets the new queue,
        // and in edit mode the change is saved into the material asset.
        if (gameObject.GetComponent<Renderer>() != null && gameObject.GetComponent<Renderer>().sharedMaterial != null)
            gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
        // The component is only disabled in play mode, so in the editor it keeps applying the
        // queue on every update.
        if (runOnlyOnce && Application.isPlaying) this.enabled = false;
    }
}
