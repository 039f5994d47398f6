/*
 * Plays one UI sound clip. It loads the clip from a resource path, attaches it to a new object and
 * plays it after a delay. The object is parented under a listener chosen at call time: the second
 * child of "StartSecene" if that object exists, otherwise the weather sound listener, or, when
 * that listener is inactive, the first child of the language-specific mission-fail clone. The
 * caller gets back the sound object, or null when the clip cannot be loaded.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using Lemon;
using Assets.Scripts.Model.DAL;

public class UISoundCtr : MonoBehaviour {
	private GameObject MainCamera;
	// Use this for initialization
	void Start () {
		//初始化相机
		MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		// If no object carries the MainCamera tag, an object named "Camera" is used instead.
		if (MainCamera == null)
		{
			MainCamera = GameObject.Find("Camera");
		}
	}
	// Update is called once per frame
	void Update () {
	}

	//播放多语言格斗士名字音效
	public GameObject PlayUISoundClip(string soundName,float soundTime = 0f,string address = "SoundClips/UISoundClips/")
	{
		// The object is created before the clip is loaded, so on a failed load it is destroyed
		// again and null is returned.
		GameObject soundObeject = new GameObject();					
		AudioClip sound = Sound.GetAudioClip(address+soundName);
		if(sound == null)
		{
			Debug.Log("Load Sound Clip:"+soundName+" failed!");			
			Destroy(soundObeject);
			return null;
		}
		//#Note: Only use for StartSecene Open and UI Click
		GameObject RootObj = GameObject.Find ("StartSecene");
		if(RootObj!=null)
		{
			RootObj = RootObj.transform.GetChild(1).gameObject;
		}
		else
		{
			RootObj = LWeather.GetSoundListener();
			if(!RootObj.activeInHierarchy)
			{
				RootObj = GameObject.Find ("MissionFails_"+LGame.CurrentLanguage+"(Clone)").transform.GetChild(0).gameObject;
			}
		}

		soundObeject.transform.parent = RootObj.transform;
		soundObeject.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		soundObeject.transform.localRotation = new Quaternion(0.0f,0.0f,0.0f,0.0f);
		soundObeject.AddComponent<SoundCtr>();
		soundObeject.name = "SoundEffObj";
		AudioSource audio = soundObeject.AddComponent<AudioSource>();
		audio.clip = sound;
        // The effective volume is the main volume times the effect volume; for example, 0.8 and
        // 0.5 give 0.4.
        audio.volume = (float)SingletonBase<GameSettingManager>.Instance.GameSetting.MainVolume * (float)SingletonBase<GameSettingManager>.Instance.GameSetting.EffetVolume;
		// The delay is in seconds, and the default of 0 plays the clip at once.
		audio.PlayDelayed(soundTime);
		return soundObeject ;
	}
}
