// Stand-in for NGUI's UISpriteAnimation: steps the UISprite through the atlas sprites named namePrefix*.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public bool loop = true;

    int mFPS = 30;
    string mPrefix = "";
    bool mActive = true;
    int mIndex;
    float mDelta;
    UISprite mSprite;
    List<string> mSpriteNames = new List<string>();

    public int framesPerSecond
    {
        get { return mFPS; }
        set { mFPS = value; }
    }

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
            }
        }
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0)
        {
            return;
        }
        mDelta += RealTime.deltaTime;
        float rate = 1f / mFPS;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                mIndex = 0;
                mActive = loop;
            }
            if (mActive)
            {
                mSprite.spriteName = mSpriteNames[mIndex];
            }
        }
    }

    /// <summary>The atlas sprites starting with the prefix, sorted by name.</summary>
    void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite != null && mSprite.atlas != null)
        {
            foreach (UISpriteData sp in mSprite.atlas.spriteList)
            {
                if (string.IsNullOrEmpty(mPrefix) || sp.name.StartsWith(mPrefix))
                {
                    mSpriteNames.Add(sp.name);
                }
            }
            mSpriteNames.Sort(string.CompareOrdinal);
        }
    }

    /// <summary>Plays on from the current frame (the sprite list is taken again, as the atlas may have changed).</summary>
    public void Play()
    {
        RebuildSpriteList();
        mActive = true;
    }

    public void Pause()
    {
        mActive = false;
    }
}
