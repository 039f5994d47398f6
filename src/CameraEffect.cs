/*
 * Loads a material at start and, once one is loaded, draws each rendered camera image through it;
 * a screen-sized texture made at start is released when the component is disabled.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour {

    public Material mat;
    public Camera cam;
    RenderTexture texture;

	// Use this for initialization
	void Start () {
        mat = RENNETIXResource.Load("Materials/Mat") as Material;
        texture = new RenderTexture(Screen.width, Screen.height, 24);
    }

    /// <summary>
    /// エフェクトを施す
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (mat)
        {
            // Pass index 0 selects the material's first shader pass.
            Graphics.Blit(source, destination, mat, 0);
        }
    }

    /// <summary>
    /// 無効時の処理
    /// </summary>
    void OnDisable()
    {
        if (texture != null)
        {
            texture.Release();
        }
    }
}
