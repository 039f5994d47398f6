/*
 * Starts a story sequence when the player enters. It clones the PlotRoot prefab held by the UIPool
 * on "UI Root", attaches a PlotRootCtr carrying PlotNumber, and destroys this trigger so it fires
 * once. Leaving the volume turns off Blur on the level camera. Timeout freezes the given player by
 * disabling its PlayerController and setting TimeOut in its state. It does the same to NPC-tagged
 * objects, skipping names containing "Caster".
 */
using UnityEngine;
using DG.Tweening;
using System;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;

public class PlotTrigger : MonoBehaviour {
	public int PlotNumber;
	private GameObject player;
	private PlayerController pc;
	private GameObject[] npcs;
	private Vector3 nowSpeed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (LGame.IsStop)
        {
            return;
        }
	}

	void OnTriggerEnter(Collider collider)
	{
        if (LGame.IsStop)
        {
            return;
        }

        if (collider.tag == "Player" && !collider.gameObject.name.Contains("_Goust"))
		{
			GameObject UIRoot = GameObject.Find("UI Root").gameObject;
			GameObject plotrootobj = GameObject.Instantiate(UIRoot.GetComponent<UIPool>().PlotRoot) as GameObject;
			plotrootobj.name = "plotRoot(Clone)";
			plotrootobj.AddComponent<PlotRootCtr>();
			plotrootobj.GetComponent<PlotRootCtr>().plotN = PlotNumber;
			GameObject.Destroy(this.gameObject);
		}
	}

	//离开该扇区就关闭camera的模糊效果
	void OnTriggerExit(Collider collider)
	{
        if (LGame.IsStop)
        {
            return;
        }

        if (collider.tag == "Player" && !collider.gameObject.name.Contains("_Goust"))
		{
			GameObject camera = LWeather.GetGateCamera();
			camera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
		}
	}

	public void Timeout(GameObject ga)
	{
		player = ga.gameObject;
		pc = ga.GetComponent<PlayerController>();
		ga.gameObject.GetComponent<CharCtr>().GetCharStateParams().TimeOut = true;
		// The player's TimeOut flag is set either way, but NPCs are frozen only when the passed
		// object has a PlayerController.
		if(pc != null)
		{
			pc.enabled = false;
			npcs = GameObject.FindGameObjectsWithTag("NPC");
			if(npcs != null)
			{
				for(int i = 0; i < npcs.Length; i++)
				{
					if(npcs[i].name.Contains("Caster"))
						continue;
					npcs[i].GetComponent<AIContorller>().enabled = false;
					npcs[i].GetComponent<CharCtr>().GetCharStateParams().TimeOut = true;
				}
			}
		}
	}
}
