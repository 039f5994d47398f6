/*
 * Sets this object's sprite name to the lookup result for KeyName wrapped in braces, at start and
 * again on every enable; an empty name or missing sprite leaves it unchanged.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class KeyMappingIconCtr : MonoBehaviour {

    public string KeyName = string.Empty;

    // Use this for initialization
    void Start()
    {
        if (!string.IsNullOrEmpty(KeyName) && GetComponent<UISprite>() != null)
        {
            GetComponent<UISprite>().spriteName = UIGlobCtr.ReturnKeyCodeString("{" + KeyName + "}");
        }
    }

    void OnEnable()
    {
        if (!string.IsNullOrEmpty(KeyName) && GetComponent<UISprite>() != null)
        {
            GetComponent<UISprite>().spriteName = UIGlobCtr.ReturnKeyCodeString("{" + KeyName + "}");
        }
    }
}
