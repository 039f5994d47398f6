/*
 * Each frame, rewrites the parent UIInput's value into a key name. Space variants become "Space",
 * punctuation typed into the child UILabel becomes its name from KeyString, and other text is
 * upper-cased with a one-character limit. Old holds the last accepted value: an emptied input is
 * restored from it, and any change updates it. Both cases deselect and reselect the input.
 */
using System;
using UnityEngine;

/// <summary>
/// NGUI中input字符串输入做了处理[不能使用]
/// </summary>
public class NguiLableToUpper : MonoBehaviour
{
    public string now;
    string Old;

    UIInput uiInput;

    // Use this for initialization
    void Start()
    {
        // Old is seeded here before any Update, which relies on it being non-null when the value
        // is emptied.
        Old = gameObject.transform.parent.GetComponent<UIInput>().value;
    }

    // Update is called once per frame
    void Update()
    {
        if (uiInput == null)
        {
            uiInput = gameObject.transform.parent.GetComponent<UIInput>();
        }

        if (uiInput.onValidate == null)
        {
            // KeyValidate is installed only when no other validator is already set.
            uiInput.onValidate = new UIInput.OnValidate(KeyValidate);
        }

        // All three spellings of space collapse to "Space", with the limit set to its five
        // characters.
        if(gameObject.transform.parent.GetComponent<UIInput>().value == " " || gameObject.transform.parent.GetComponent<UIInput>().value == "Space" || gameObject.transform.parent.GetComponent<UIInput>().value == "SPACE")
        {
            gameObject.transform.parent.GetComponent<UIInput>().characterLimit = 5;
            gameObject.transform.parent.GetComponent<UIInput>().value = "Space";
        }
        else if (IsKeyName(gameObject.transform.parent.GetComponent<UIInput>().value))
        {
            // A value that is already a key name, such as "Semicolon", gets a limit equal to its
            // length so it stays whole.
            gameObject.transform.parent.GetComponent<UIInput>().characterLimit = gameObject.transform.parent.GetComponent<UIInput>().value.Length;
        }
        else
        {

            // KeyString is empty for anything outside its table, so "a" typed in the label becomes
            // "A" with a limit of 1.
            if (string.IsNullOrEmpty(KeyString(gameObject.transform.parent.GetComponent<UIInput>().value)))
            {
                now = gameObject.GetComponent<UILabel>().text.ToUpper();
                gameObject.transform.parent.GetComponent<UIInput>().value = now;
                gameObject.transform.parent.GetComponent<UIInput>().characterLimit = 1;
            }
            else
            {
                // Mapped punctuation is read from the label text, e.g. ";" gives "Semicolon" with
                // a limit of 9.
                gameObject.transform.parent.GetComponent<UIInput>().characterLimit = KeyString(gameObject.GetComponent<UILabel>().text).Length;
                gameObject.transform.parent.GetComponent<UIInput>().value = KeyString(gameObject.GetComponent<UILabel>().text);
            }
        }

        if (string.IsNullOrEmpty(uiInput.value))
        {
            uiInput.characterLimit = Old.Length;
            uiInput.value = Old;
            uiInput.isSelected = false;
            uiInput.isSelected = true;
        }
        else
        {
            if (Old != uiInput.value)
            {
                Old = uiInput.value;
                uiInput.isSelected = false;
                uiInput.isSelected = true;
            }
        }
    }

    /// <summary>
    /// Shifted and unshifted symbols share one name ("{" and "[" give "LeftBracket"); any other
    /// input returns an empty string.
    /// </summary>
    public string KeyString(string key)
    { 
        string Result = string.Empty;
        if (key == "[" || key == "{") { Result = "LeftBracket"; }
        if (key == "]" || key == "}") { Result = "RightBracket"; }
        if (key == ";" || key == ":") { Result = "Semicolon"; }
        if (key == "'") { Result = "Quote"; }
        if (key == "," || key == "<") { Result = "Comma"; }
        if (key == "." || key == ">") { Result = "Period"; }
        if (key == "/" || key == "?") { Result = "Slash"; }
        if (key == "-" || key == "_") { Result = "Minus"; }
        if (key == "+" || key == "=") { Result = "Plus"; }

        return Result;
    }

    private bool IsKeyName(string value)
    {
        // Exact comparison, so "semicolon" in lower case is not treated as a key name.
        foreach (string key in new[] { "[", "]", ";", "'", ",", ".", "/", "-", "+" })
        {
            if (KeyString(key) == value) return true;
        }
        return false;
    }


    /// <summary>
    /// Letters, the digits 1 to 9 and space pass through, and every other character, including '0',
    /// becomes '\0'.
    /// </summary>
    public char KeyValidate(string text, int charIndex, char ch)
    {
        if (ch >= 'A' && ch <= 'Z') return ch;
        if (ch >= 'a' && ch <= 'z') return ch;
        if (ch >= '1' && ch <= '9') return ch;
        if (ch == ' ') return ch;

        return '\0';
    }
}
