/*
 * Drives a loading screen that runs three preparation stages one after another and then loads the
 * StartScenUI scene. Each stage reports progress p from 0 to 100 through a callback, which is
 * mapped into its own slice of the shared loadingPercent: 0–50, then 50–80, then 80–100. Update
 * redraws that value every frame. A stage reaching p == 100 starts the next stage. Start also
 * shows a cut image and a tip supplied by LCut.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using System;
using Lemon;
using Assets.Scripts;

public class GateLoadingCtr : MonoBehaviour
{
    public UILabel text;

    public GameObject effectManager;
    public GameObject skillAreaManager;

    [SerializeField]
    public UISprite CutImage;

    [SerializeField]
    public UILabel CutTip;

    private int loadingPercent;

    AsyncOperation async;
    // Use this for initialization
    void Start()
    {
        loadingPercent = 0;
        BeginInitAllIndex();

        var path = LCut.GetCutImage();

        // The same path is loaded as the atlas, and its file-name part selects the sprite inside
        // that atlas.
        CutImage.atlas = RENNETIXResource.Load<UIAtlas>(path);
        CutImage.spriteName = System.IO.Path.GetFileName(path);

        CutTip.fontSize = 25;
        CutTip.text = LCut.GetCutTip();
    }

    // Update is called once per frame
    void Update()
    {
        text.fontSize = 25;
        text.text = loadingPercent+" %";
    }

    private void BeginInitAllIndex()
    {
        StartCoroutine(Assets.Scripts.Model.Logic.LObjectIndex.InitAllIndex(p =>
        {
            // Integer math: p = 33 gives 50*33/100 = 16, and p = 100 gives 50.
            loadingPercent = 50 * p / 100;
            if (p == 100)
            {
                BeginCreateEffectAndSkillArea();
            }
        }));
    }

    /// <summary>
    /// 创建effet和Skillarea
    /// </summary>
    private void BeginCreateEffectAndSkillArea()
    {
        skillAreaManager = SkillAreaPoolManager.CreateAllSourceManager();
        effectManager = EffectPoolManager.CreateShareEffectSource(this, p =>
                    {
                        // For example, p = 40 gives 50 + 1200/100 = 62.
                        loadingPercent = 50 + 30 * p / 100;
                        if (p == 100)
                        {
                            // The method is invoked by name after a 1.5 second delay, so renaming
                            // BeginLoadScene would break this call without a compile error.
                            // BeginLoadScene depends on effectManager and skillAreaManager being
                            // assigned above first.
                            Invoke("BeginLoadScene", 1.5f);
                        }
                    });
    }
    private void BeginLoadScene()
    {
        EffectPoolManager.CreateSharePool(effectManager.transform);
        SkillAreaPoolManager.LoadToPool(skillAreaManager.transform);
        UIPoolManager.LoadPoolManager();
        // p = 50 gives 80 + 1000/100 = 90, and the scene load starts only at 100.
        StartCoroutine(SoundPoolManager.Instance.LoadPools(p =>
        {
            loadingPercent = 80 + 20 * p / 100;
            if (p == 100)
            {
                StartCoroutine(LoadScene());
            }

        }));
    }

    IEnumerator LoadScene()
    {
        //加载场景前清理内存
        Resources.UnloadUnusedAssets();
        GC.Collect();
        async = SceneManager.LoadSceneAsync("StartScenUI");
        yield return async;
    }
}
