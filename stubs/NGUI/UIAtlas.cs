// Stand-in for NGUI's UIAtlas and UISpriteData: an atlas is a list of named sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList { get; set; } = new List<UISpriteData>();

    /// <summary>The sprite of that name, or null.</summary>
    public UISpriteData GetSprite(string name)
    {
        foreach (UISpriteData sp in spriteList)
        {
            if (sp != null && sp.name == name)
            {
                return sp;
            }
        }
        return null;
    }
}

public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}
