/*
 * Loads the GateLoading scene when OnComplated is called; Start does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoUGScene : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
    public void OnComplated()
    {
        SceneManager.LoadScene("GateLoading");
    }
}
