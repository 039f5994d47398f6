/*
 * Shows a thanks screen that pauses the game and then returns to the start scene. OpenThanksPlay
 * reuses or instantiates the object named ThanksObj and sets Open. Update counts real time, and
 * after at least 2 s any key calls CloseThanksPlay. That call unpauses, closes the gate, loads the
 * start scene and destroys the object.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using UnityEngine.SceneManagement;

public class ThanksPlayCtr : MonoBehaviour
{
    public bool Open = false;
    private float time = 0;

	// Use this for initialization
	void Start ()
	{
	}

    // Update is called once per frame
    void Update()
    {
        if (Open)
        {
            time += RealTime.deltaTime;
            
            if (Input.anyKeyDown)
            {
                // A key pressed before 2 s is ignored and not remembered; another press is needed
                // after that.
                if (time >= 2f)
                {
                    Open = false;
                    time = 0;
                    CloseThanksPlay();
                }
            }
        }
    }

    public static void OpenThanksPlay()
    {
        var transition = GameObject.Find("ThanksObj");
        if (transition == null)
        {
            transition = GameObject.Instantiate(GameResource.Load("Prefabs/UI/ThanksGame")) as GameObject;
        }
        transition.name = "ThanksObj";
        LGame.IsPaused = true;
        LGame.InDrama = true;

        // Renaming the new instance to ThanksObj lets CloseThanksPlay and later OpenThanksPlay
        // calls find it by name.
        transition.GetComponent<ThanksPlayCtr>().Open = true;
    }

    public static void CloseThanksPlay()
    {
        var transition = GameObject.Find("ThanksObj");
        if (transition == null)
            return;
        LGame.IsPaused = false;
        LGame.InDrama = false;
        LGateShare.Instance.CloseGate();
        SceneManager.LoadScene("StartScenUI");

        GameObject.Destroy(transition);
    }
}
