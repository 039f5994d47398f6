/*
 * Start instantiates the StartScene UI prefab and logs a message when the result is not a
 * GameObject.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

public class StartSceneLoad : MonoBehaviour
{

    private GameObject SaveGameWindow;
    void Start()
    {
        GameObject obj = Instantiate(GameResource.Load("Prefabs/UI/StartScene")) as GameObject;
        if (obj == null)
        {
            Debug.Log("StartScenUI can not null!");
            return;
        }
    }

    void Update()
    {
    }
}
