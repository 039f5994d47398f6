// Stand-in for NGUI's UIButtonColor and UIButton: a button state; the hover state shows the hover sprite.
public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public State state { get; protected set; }

    public virtual void SetState(State state, bool instant)
    {
        this.state = state;
    }
}

public class UIButton : UIButtonColor
{
    public string hoverSprite;

    string mNormalSprite;

    /// <summary>Hover swaps the object's UISprite to hoverSprite; another state puts the normal sprite back.</summary>
    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        UISprite sprite = GetComponent<UISprite>();
        if (sprite == null || string.IsNullOrEmpty(hoverSprite))
        {
            return;
        }
        if (state == State.Hover)
        {
            if (sprite.spriteName != hoverSprite) mNormalSprite = sprite.spriteName;
            sprite.spriteName = hoverSprite;
        }
        else if (mNormalSprite != null)
        {
            sprite.spriteName = mNormalSprite;
        }
    }
}
