/*
 * Start instantiates the start-scene UI prefab for LGame.CurrentLanguage and logs a message if
 * that gives no GameObject. It then shows AniEN only when the language is EN, and AniCH for any
 * other value.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
public class StartScenUILoad : MonoBehaviour
{
    public GameObject AniCH;
    public GameObject AniEN;
    void Start()
    {
        GameObject obj = Instantiate(GameResource.Load("Prefabs/UI/StartScenUI_" + LGame.CurrentLanguage)) as GameObject;
        if (obj == null)
        {
            Debug.Log("StartScenUI can not null!");
           
        }
        if (LGame.CurrentLanguage == "EN")
        {
            AniCH.gameObject.SetActive(false);
            AniEN.gameObject.SetActive(true);
        }
        else {
            AniCH.gameObject.SetActive(true);
            AniEN.gameObject.SetActive(false);
        }

    }

    void Update()
    {
    }
}
