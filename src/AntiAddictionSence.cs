using UnityEngine;
using DG.Tweening;

public class AntiAddictionSence : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnComplated()
    {
        // Loads the "GateLoading" scene by name, so it must be in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene("GateLoading");
    }
}
