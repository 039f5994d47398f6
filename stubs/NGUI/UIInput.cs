// Stand-in for NGUI's UIInput: a text field that keeps its value, selection, character limit and validator.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    /// <summary>Filters a typed character: returns it, another one, or '\0' to drop it.</summary>
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    static UIInput selection;

    public int characterLimit;

    public OnValidate onValidate;

    string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; }
    }

    /// <summary>Only one input is selected at a time.</summary>
    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value)
            {
                selection = this;
            }
            else if (selection == this)
            {
                selection = null;
            }
        }
    }
}
