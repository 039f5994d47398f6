/*
 * Shows the logo sprite named after the current language, for example logo_EN. Loads Logo_ug when
 * OnComplated is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Model.Logic;

public class LogoScene : MonoBehaviour
{
    public UISprite Logo;

    // Use this for initialization
    void Start()
    {
        Logo.spriteName = "logo_" + LGame.CurrentLanguage;
    }
    public void OnComplated()
    {
        SceneManager.LoadScene("Logo_ug");
    }
}
