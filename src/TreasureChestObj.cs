using UnityEngine;
using Assets.Scripts.Model.Logic;

public class TreasureChestObj : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Every frame returns early while the game is stopped; no other per-frame work is done
		// here.
		if (LGame.IsStop)
		{
			return;
		}
	}

}
