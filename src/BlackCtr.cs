/*
 * Drives a full-screen colour overlay that fades in, waits, fades out and then destroys itself,
 * with an optional loading label and cut image with tip. Start sets the overlay colour from
 * ColorCode and zeroes its alpha when a fade-in is wanted. It also sets up the loading and cut
 * widgets. Each Update first counts LifeTime down. Once LifeTime is spent, the overlay fades out,
 * and when it is fully clear the game resumes, the object leaves UIGlobCtr's list, the sound
 * listener comes back on and the close callback runs. While isStart holds, alpha rises instead and
 * onOpenComplated runs once the overlay is opaque.
 */
using System;
using System.IO;
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class BlackCtr : MonoBehaviour
{
    public float LifeTime;
    public bool isShowLoading = false;
    /// <summary>
    /// 自身的UI组件
    /// </summary>
    private UISprite[] fadeSprites;
    /// <summary>
    /// 淡入完成时调用的事件
    /// </summary>
    public Action onOpenComplated;
    private Action OnCloseComplated;
    /// <summary>
    /// UI中的loading进度条
    /// </summary>
    private GameObject loading;
    /// <summary>
    /// 设置loading标题，字体、字号、文字等
    /// </summary>
    public UILabel LoadingText;
    /// <summary>
    /// 是否需要显示场景加载百分比
    /// </summary>
    public bool ShowBFB;
    /// <summary>
    /// 进度条数值
    /// </summary>
    public int BFB;
    /// <summary>
    /// 加载界面的文字
    /// </summary>
    string LoadText;
    /// <summary>
    /// 是否显示切图
    /// </summary>
    public bool ShowCut = false;

    //颜色码
    //白 255 255 255 ;黑 0 0 0;
    public string ColorCode = "0*0*0";
    /// <summary>
    /// 是否是可淡入淡出的画面
    /// </summary>
    public bool isFade = true;
    /// <summary>
    /// Only read when isFade is true; Start then sets alpha to 0 so the overlay fades in from
    /// transparent.
    /// </summary>
    public bool isFadeStart = true;
    /// <summary>
    /// 需要注意的是 在开启时是否需要暂停游戏
    /// </summary>
    public bool isPauseGame = true;
    /// <summary>
    /// True while fading in; it is cleared at full opacity, when LifeTime runs out, or by
    /// SetFinishEvent.
    /// </summary>
    private bool isStart = true;

    void Start()
    {
        if (LMapStatus.InGateChange)
        {
            LWeather.OpenOrCloseSoundListener(false);
        }
        // Kept across scene loads, so the overlay stays alive through a scene change and can fade
        // out afterwards.
        DontDestroyOnLoad(gameObject);
        transform.FindChild("Blacks").gameObject.SetActive(false);
        Transform colorobj = transform.FindChild("Color");
        colorobj.gameObject.SetActive(true);
        // ColorCode holds three 0–255 channels split by '*', e.g. "255*255*255" gives (1,1,1),
        // which is white; fewer than three parts or non-numeric text throws here.
        string[] colorstr = ColorCode.Split('*');
        float r = float.Parse(colorstr[0])/255;
        float g = float.Parse(colorstr[1])/255;
        float b = float.Parse(colorstr[2])/255;
        Color color = new Color(r, g, b);
        colorobj.gameObject.GetComponent<UISprite>().color = color;
        // Only the Color sprite takes part in the fades below.
        fadeSprites = new UISprite[1];
        fadeSprites[0] = colorobj.gameObject.GetComponent<UISprite>();
        if (isFade)
        {
            if (isFadeStart)
            {
                for (int i = 0; i < fadeSprites.Length; i++)
                {
                    fadeSprites[i].alpha = 0f;
                }
            }
        }
        loading = transform.FindChild("Loaging").gameObject;
        LoadingText = loading.GetComponentInChildren<UILabel>();
        loading.SetActive(false);
        // Start reads LoadText only once, so SetLoadText must be called before Start for the text
        // to show.
        if (!string.IsNullOrEmpty(LoadText))
        {
            LoadingText.fontSize = 25;
            LoadingText.text = LoadText;
        }

        UISprite cutSprite = transform.Find("CutImage").GetComponent<UISprite>();
        string cutPng = LCut.GetCutImage();
        cutSprite.atlas = RENNETIXResource.Load<UIAtlas>(cutPng);
        cutSprite.spriteName = Path.GetFileName(cutPng);
        UILabel cutTip = transform.Find("CutTip").GetComponent<UILabel>();
        cutTip.fontSize = 25;
        cutTip.text = LCut.GetCutTip();
        if (!ShowCut)
        {
            cutSprite.gameObject.SetActive(false);
            cutTip.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Unscaled time keeps the countdown and both fades independent of Time.timeScale.
        LifeTime -= Time.unscaledDeltaTime;
        if (LifeTime <= 0)
        {
            isStart = false;
            bool isfinished = true;
            for (int i = 0; i < fadeSprites.Length; i++)
            {
                // Alpha falls by one per second, so a fade-out from full opacity takes about one
                // second.
                fadeSprites[i].alpha -= Time.unscaledDeltaTime;
                if (fadeSprites[i].alpha > 0)
                {
                    isfinished = false;
                }
            }
            if (isShowLoading)
            {
                if (loading.activeSelf)
                {
                    // The loading object hides once the fade-out drops below 0.7 alpha, before the
                    // overlay is fully clear.
                    if (fadeSprites[0].alpha < 0.7f)
                    {
                        loading.SetActive(false);
                    }
                }
            }
            if (isfinished)
            {
                if (isPauseGame)
                {
                    // The game is resumed only when this overlay is set to pause it.
                    LGame.Resume(gameObject, true, false);
                }
                UIGlobCtr ctr = FindObjectOfType<UIGlobCtr>();
                if (ctr != null)
                {
                    if (ctr.UIList.Contains(gameObject))
                    {
                        ctr.UIList.Remove(gameObject);
                    }
                }
                LWeather.OpenOrCloseSoundListener(true);
                // Destroy takes effect at the end of the frame, so the close callback below still
                // runs.
                Destroy(gameObject);
                if (OnCloseComplated != null)
                {
                    OnCloseComplated();
                }
            }
        }
        // This runs after the fade-out branch, which clears isStart, so fade-in and fade-out never
        // both change alpha in the same frame.
        if (isStart)
        {
            bool isfinished = true;
            for (int i = 0; i < fadeSprites.Length; i++)
            {
                fadeSprites[i].alpha += Time.unscaledDeltaTime;
                if (fadeSprites[i].alpha < 1f)
                {
                    isfinished = false;
                }
            }
            // The loading object appears once the fade-in passes half opacity, and only when
            // isShowLoading is set.
            if (!loading.activeSelf && isShowLoading)
            {
                if (fadeSprites[0].alpha > 0.5f)
                {
                    loading.SetActive(true);
                }
            }
            if (isfinished)
            {
                isStart = false;
                if (onOpenComplated != null)
                {
                    onOpenComplated();
                    // Cleared after the call, so the open callback runs at most once.
                    onOpenComplated = null;
                }
            }
        }
        // The label is rewritten every frame from BFB, e.g. BFB 42 shows "42 %".
        if (ShowBFB)
        {
            LoadingText.fontSize = 25;
            LoadingText.text = BFB + " %";
        }
    }

    public void SetLoadText(string loadText)
    {
        this.LoadText = loadText;
    }
    /// <summary>
    /// Stops any fade-in, so onOpenComplated never runs if the overlay was not yet opaque; the
    /// fade-out begins after lazyTime seconds, or on the next Update when lazyTime is zero or less.
    /// </summary>
    public void SetFinishEvent(float lazyTime, Action onCloseComplated)
    {
        isStart = false;
        LifeTime = lazyTime;
        OnCloseComplated = onCloseComplated;
    }
}
