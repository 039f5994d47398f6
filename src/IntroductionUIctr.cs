/*
 * Each Enter-style UI input plays a click sound and enables a TweenAlpha fade. Only the first such
 * press clears all in-memory status and enters the "Depulate" gate at the origin.
 */
using UnityEngine;
using Lemon;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;

public class IntroductionUIctr : MonoBehaviour {
    private bool oneKey;
    private UISoundCtr UISoundCtr;
    // Use this for initialization
    void Start () {
        oneKey = false;
        UISoundCtr = gameObject.GetComponent<UISoundCtr>();
    }
    
    // Update is called once per frame
    void Update()
    {
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down) == true)
        {
            UISoundCtr.PlayUISoundClip("click-load", 0, "SoundClips/UISoundClips/");
			gameObject.GetComponent<TweenAlpha> ().enabled = true;
            // oneKey latches, so later presses replay the sound and the fade but do not enter the
            // gate again.
            if (oneKey == false)
            {
                oneKey = true;
                SingletonBase<StatusManager>.Instance.ClearMemoryAllStatus();
                LMapStatus.EnterGate("Depulate", Vector3.zero); 
            }
        }
    }
}
