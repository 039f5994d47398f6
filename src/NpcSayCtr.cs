/*
 * Shows an NPC line as story text and plays its voice clip from the named object. It then destroys
 * itself, and the text, once the clip's length has passed in real time.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class NpcSayCtr : MonoBehaviour {
    public string SayContent;
    public string SaySound;
    public string SayObjName;
    public float SaySoundLength;
    public GameObject SayObj;
    public string OneEventID;
    private float CurrentPlayTime;
	// Use this for initialization
	void Start () {
        StorySayUICtr.PlayStorySay(SayContent, null, null);
        var sayTarget =  GameObject.Find(SayObjName);
        Sound.NpcSay(SaySound, sayTarget);
        SaySoundLength = StorySayUICtr.StoryTime("SoundClips/NpcSay/", SaySound);
        CurrentPlayTime = 0F;
        // Lengths under 0.8 s are raised to a full second; a length of exactly 0.8 s is kept.
        if (SaySoundLength < 0.8f)
        {
            SaySoundLength = 1;
        }
    }
	
	// Update is called once per frame
	void Update () {
        CurrentPlayTime += RealTime.deltaTime;
        if (CurrentPlayTime > SaySoundLength)
        {
            CurrentPlayTime = 0;
            StorySayUICtr.DestoryText();
            Destroy(this.gameObject);


        }
	}
}
