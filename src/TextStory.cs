/*
 * Shows one story line through StorySayUICtr when the object starts, then waits the length of the
 * voice clip, with a floor of 1 second. After that it lets the speaker's NPC talk again, clears
 * the text and destroys itself.
 */
using UnityEngine;


public class TextStory : MonoBehaviour {

	public string SayContent;
	
	public string SaySound;
	
	public string SayObjName;

    public float SaySoundLength = 0.0f;

   public GameObject SayObj;

   public string OneEventID;

    private float CurrentPlayTime = 0;

	void Start () {

		StorySayUICtr.PlayStorySay (SayContent, SaySound, SayObjName);

        SaySoundLength = StorySayUICtr.StoryTime(SaySound);

        CurrentPlayTime = 0.0f;

        // A clip under 0.8 seconds is shown for a full second.
        if (SaySoundLength < 0.8f)
        {
            SaySoundLength = 1.0f;
        }
	}

	void Update () {

        CurrentPlayTime += RealTime.deltaTime;

        if (CurrentPlayTime > SaySoundLength)
        {
            CurrentPlayTime = 0.0f;
            if(SayObj != null&&  SayObj.GetComponent<AIContorller>() != null)
            {
                SayObj.GetComponent<AIContorller>().imNPC.SetTalk(true);
            }
			
			
            StorySayUICtr.DestoryText();

            Destroy(gameObject);
        }
        

	}
}
