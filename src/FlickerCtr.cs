/*
 * Drives a full-screen flicker overlay and a Blur on the UI camera. OpenFlicker finds the object
 * named "FlickerPic", restarts its TweenAlpha with the given delay and duration, and adds a Blur
 * whose iterations start at the truncated fade time. While the overlay is active, Update lowers
 * those iterations by one per real-time second during the fade. Once alpha reaches 0, or the
 * player has the InvalidFlicker status, Update hides the sprite, sets alpha back to 1 and removes
 * the Blur. CloseFlicker does the same hiding at once.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using UnityStandardAssets.ImageEffects;
public class FlickerCtr : MonoBehaviour {
    private float AlphaNum;
    private GameObject Player, UICamera;  //主角
    /// <summary>
    /// Accumulates real time between iteration decrements and is reset to 0 after each full second.
    /// </summary>
    private float time=0;
	// Use this for initialization
	void Start () {
        // The UI camera object is reached by hierarchy position: the first child of the parent's
        // first child. OpenFlicker and CloseFlicker use the same path starting from FlickerPic.
        UICamera = gameObject.transform.parent.GetChild(0).GetChild(0).gameObject;
    }
    void Update()
    {
        if(this.gameObject.activeInHierarchy)
        {
            Player = LPlayerStatus.GetCurrentPlayer();
            if (Player==null)
            {
                return;
            }
            // TweenAlpha drives this alpha. A value of 0 ends the effect, and any value between 0
            // and 1 means the fade is under way.
            AlphaNum = gameObject.GetComponent<UISprite>().alpha;

            if (AlphaNum == 0)
            {
                gameObject.GetComponent<UISprite>().enabled = false;
                gameObject.GetComponent<UISprite>().alpha = 1;

                Destroy(UICamera.GetComponent<Blur>());
            }
            else if (AlphaNum < 1)
            {
                Blur blurer = UICamera.GetComponent<Blur>();
                if (blurer==null)
                {
                    return;
                }
                // Example: with fadeTime 3, the blur starts at 3 iterations and drops to 2, 1 and
                // then 0 after each full second of real time while alpha is below 1.
                time += RealTime.deltaTime;
                if (time>=1)
                {
                    time = 0;
                    blurer.iterations--;
                }
            }

            if (Player.GetComponent<CharInstanceModel>() != null&&Player.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.InvalidFlicker))
            {
                gameObject.GetComponent<UISprite>().enabled = false;
                gameObject.GetComponent<UISprite>().alpha = 1;
                Destroy(UICamera.GetComponent<Blur>());
            }
        }
    }
    /// <summary>
    /// 开启闪烁
    /// </summary>
    /// <param name="delayTime">开启效果的延迟时间</param>
    /// <param name="fadeTime">渐变时间</param>
    public static void OpenFlicker(float delayTime, float fadeTime)
    {
        var imageObject = GameObject.Find("FlickerPic");
        if (imageObject == null)
        {
            return;
        }
        // Both branches restart the tween, and the branch for an already enabled sprite first
        // forces alpha back to 1.
        if (!imageObject.GetComponent<UISprite>().enabled)
        {
            imageObject.GetComponent<UISprite>().enabled = true;
            var tween = imageObject.GetComponent<TweenAlpha>();
            tween.delay = delayTime;//延迟开启时间
            tween.duration = fadeTime;//渐变时间
            tween.enabled = true;
            tween.ResetToBeginning();
        }
        else
        {
            imageObject.GetComponent<UISprite>().alpha = 1;//重置状态
            var tween = imageObject.GetComponent<TweenAlpha>();
            tween.delay = delayTime;//延迟开启时间
            tween.duration = fadeTime;//渐变时间
            tween.enabled = true;
            tween.ResetToBeginning();
        }

        var target = imageObject.transform.parent.GetChild(0).GetChild(0).gameObject;
        var blur = target.GetComponent<Blur>();
        // Blur is added only if none exists. On a repeated open, the existing blur keeps its
        // current iterations and is not reset to fadeTime.
        if (blur==null)
        {
            blur=target.AddComponent<Blur>();
            // The cast truncates, so a fade time of 2.7 gives 2 iterations.
            blur.iterations=(int)fadeTime;
            blur.enabled=true;
            // The shader is copied from the Blur on the second child of the camera object's
            // parent.
            blur.blurShader=target.transform.parent.GetChild(1).GetComponent<Blur>().blurShader;
        }
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public static void CloseFlicker()
    {
        var imageObject = GameObject.Find("FlickerPic");
        if (imageObject == null)
        {
            return;
        }
        imageObject.GetComponent<UISprite>().enabled = false;
        imageObject.GetComponent<UISprite>().alpha = 1;

        var target = imageObject.transform.parent.GetChild(0).GetChild(0).gameObject;
        Destroy(target.GetComponent<Blur>());
    }
}
