/*
 * Runs the ending sequence. After a countdown a skip tip appears, and from then on confirm ends
 * the sequence early. Otherwise it ends once accumulated time passes 143. Ending loads the start
 * scene.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnddingCtr : MonoBehaviour {

    Animator animator;
    float time;
    bool isEnd;

    public Text SkipTip;

    public float ShowSkipTime;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        time = 0;
        SkipTip.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        ShowSkipTime -= RealTime.deltaTime;
        if (ShowSkipTime <= 0)
            SkipTip.gameObject.SetActive(true);

        // The counter grows until it passes 143, so End runs on the first frame after that.
        if (time <= 143)
            time += RealTime.deltaTime;
        else
            End();

        SkipKeyDown();
    }

    void End()
    {
        // Timeout and skip can both call End in the same Update, and this guard keeps the scene
        // from loading twice.
        if (isEnd)
            return;
        isEnd = true;
        time = 0;
        Destroy(this.gameObject);
        SceneManager.LoadScene("StartScenUI");
    }
    void SkipKeyDown()
    {
        if (!SkipTip.gameObject.activeInHierarchy)
            return;
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            End();
        }
            
    }

    
}
