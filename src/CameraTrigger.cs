/*
 * Makes this object a trigger on the obstacle-trigger layer. While the game runs, a Player-tagged
 * collider entering that is not a ReplisomeObj makes LWeather switch the camera offset to
 * MiddleOffset.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

public class CameraTrigger : MonoBehaviour {

	public Vector3 MiddleOffset = new Vector3(2.5f, 0.9f, 0f);

	// Use this for initialization
	void Start () {
		var box = this.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = this.gameObject.AddComponent<BoxCollider>();
		}
		box.isTrigger = true;
		
		this.gameObject.layer = (int)GameLevel.ObstacleTrigger;
	}

	void OnTriggerEnter(Collider collider)
	{
		if (LGame.IsStop)
		{
			return;
		}

        // 不针对替身进行判定
        if (collider.gameObject.GetComponent<ReplisomeObj>() != null)
        {
            return;
        }

        if (collider.gameObject.tag == "Player")
			LWeather.ChangeCameraOffset(MiddleOffset);
	}

}
