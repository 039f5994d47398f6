// Stand-in for NGUI's UISprite: a widget that shows a named sprite of an atlas.
public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }

    public string spriteName { get; set; }

    /// <summary>Takes the size of the sprite's data in the atlas, when the atlas has it.</summary>
    public override void MakePixelPerfect()
    {
        UISpriteData sp = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (sp != null)
        {
            width = sp.width;
            height = sp.height;
        }
    }
}
