/*
 * Moves the player to playerTransformVect3 when a Player-tagged collider not named with "_Goust"
 * enters. The moved object is the one found by tag in Start, not necessarily the entering
 * collider.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

public class TransformTrigger : MonoBehaviour  {
	private GameObject player;
	public Vector3 playerTransformVect3;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		if(player == null)
		{
			Debug.Log("Transform can not find player");
			return;
		}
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

        if (collider.tag == "Player" && !collider.gameObject.name.Contains("_Goust")) {
			player.transform.position = playerTransformVect3;
		}
	}
}
