// Stand-in for NGUI's UIButtonColor and UIButton: SetState(Hover) shows the button's hover sprite (src/ sets no other state).
public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Hover = 1,
    }

    public virtual void SetState(State state, bool instant)
    {
    }
}

public class UIButton : UIButtonColor
{
    public string hoverSprite;

    /// <summary>Hover swaps the object's UISprite to hoverSprite.</summary>
    public override void SetState(State state, bool instant)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (state == State.Hover && sprite != null && !string.IsNullOrEmpty(hoverSprite))
        {
            sprite.spriteName = hoverSprite;
        }
    }
}
