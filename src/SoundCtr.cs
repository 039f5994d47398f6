/*
 * Pauses its AudioSource while LGame.IsStop is true and resumes it afterwards, then, unless
 * SharedBattleCtr.FixWaitTime is positive, destroys the object after lasttime seconds of RealTime
 * or, when lasttime is not positive, once playback ends. On destruction it takes itself out of the
 * GlobalSoundSettings playing list.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class SoundCtr : MonoBehaviour {

	public  float lasttime;

	private float currentLastTime;

    void Start () {

	}

	void Update () {
        if(LGame.IsStop) {
            var s = gameObject.GetComponent<AudioSource>();
            if(s != null) {
                s.Pause();
            }
            return;
        }

        var source = gameObject.GetComponent<AudioSource>();
        if(source != null && !source.isPlaying) {
            source.UnPause();
        }

        if (SharedBattleCtr.FixWaitTime > 0) {
            return;
        }

        if (source == null || source.clip == null)
        {
            Debug.Log("have no sound source! destroy object");
            Destroy(gameObject);
            return;
        }

        if (lasttime > 0)
        {
			// Zero means the countdown has not started yet, so it is loaded from lasttime on the
			// first counting frame.
			if(currentLastTime==0){
				currentLastTime = lasttime;
			}
			currentLastTime -= RealTime.deltaTime;
			if (currentLastTime <=0) {
				Destroy(gameObject);
			}
        }
        else
        {
            if (!source.isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }

	void OnDestroy()
	{
        // Without an object named SoundCtr there is no list to clean up.
        GameObject obj = GameObject.Find("SoundCtr");
        if (obj == null)
        {
            return;
        }
		GlobalSoundSettings soundMgr = obj.GetComponent<GlobalSoundSettings> ();
		if(soundMgr.GetPlayingSounds().Contains(gameObject.gameObject))
			soundMgr.GetPlayingSounds().Remove(gameObject.gameObject);	
	}
}
