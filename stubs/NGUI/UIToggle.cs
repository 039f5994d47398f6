// Stand-in for NGUI's UIToggle: an on/off value; turning one on turns off the others of its group.
using System.Collections.Generic;

public class UIToggle : UIWidgetContainer
{
    static List<UIToggle> list = new List<UIToggle>();

    /// <summary>The toggle whose onChange is running.</summary>
    public static UIToggle current;

    /// <summary>Toggles of the same non-zero group are exclusive.</summary>
    public int group;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value)
            {
                return;
            }
            if (value && group != 0)
            {
                foreach (UIToggle other in list.ToArray())
                {
                    if (other != null && other != this && other.group == group)
                    {
                        other.value = false;
                    }
                }
            }
            mIsActive = value;
            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    void OnEnable()
    {
        list.RemoveAll(t => t == null);
        if (!list.Contains(this)) list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
