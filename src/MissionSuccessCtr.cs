/*
 * Waits on the mission-success screen until any key is pressed. Two seconds after that press, it
 * starts loading StartScenUI asynchronously and calls LGame.DestorySomething.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Assets.Scripts.Model.Logic;

/// <summary>
/// 通关成功场景
/// </summary>
public class MissionSuccessCtr : MonoBehaviour
{
    private float time;
    private bool  timego;
    private bool  loading;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (timego)
        {
            time += Time.deltaTime;
        }

        if (Input.anyKeyDown)
        {
            timego = true;
        }
        // The loading flag makes the load start only once instead of on every later frame.
        if (time > 2.0f && !loading)
        {
            loading = true;
            SceneManager.LoadSceneAsync("StartScenUI");
            LGame.DestorySomething();
        }
    }
}
