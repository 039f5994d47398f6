using UnityEngine;
using Assets.Scripts.Model.DAL;
using Lemon;

public class BossHpUICrt : MonoBehaviour {

    public GameObject BoosObj;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // A destroyed or deactivated boss ends the display. Destroy is deferred, so the music call
        // still runs.
        if (BoosObj != null && BoosObj.activeInHierarchy)
        {
            return;
        }

        Destroy(this.gameObject);

        Sound.PlayBackGroundMusic(SingletonBase<StatusManager>.Instance.GStatus.BackGroundMusic, 2.0f, true);
	}
}
