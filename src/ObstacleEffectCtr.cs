/*
 * Spawns a hit-effect prefab at the contact point when something collides with this object,
 * provided it is named "ObstacleLift" or "ObstacleRight". The prefab name comes from the
 * ObstacleTrigger on the parent object, which Update re-reads each frame. OnCollisionEnter spawns
 * only once a shared timer has reached zero, while OnCollisionStay spawns whenever the object has
 * no children. All three callbacks do nothing while LGame.IsStop is set, and any exception during
 * loading or instantiation is caught and logged instead of propagating.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ObstacleEffectCtr : MonoBehaviour
{
	private string LiftEffectName;
	private string RightEffectName;

	private GameObject Father;


	private float time;
	private bool GoTime;

	void Start()
	{
		// The object must have a parent, and that parent needs an ObstacleTrigger for Update to
		// read the effect names.
		Father = gameObject.transform.parent.gameObject;
	}

	// Update is called once per frame
	void Update()
	{
		if (LGame.IsStop)
			return;
		// Re-read every frame, so a changed name on the trigger is used by the next collision.
		LiftEffectName = Father.GetComponent<ObstacleTrigger>().LeftEffectName;
		RightEffectName = Father.GetComponent<ObstacleTrigger>().RightEffectName;
		// The timer counts down only after a collision has set GoTime, and it is never clamped, so
		// any value at or below zero allows a new spawn.
		if(GoTime)
		time -= Time.deltaTime;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (LGame.IsStop)
			return;
		GoTime = true;
		if (time <= 0 && GoTime == true)
		{
			if (gameObject.name == "ObstacleLift")
			{
				try
				{
					// A name X loads "Prefabs/Effects/X"; spawning here restarts a 0.4 second wait
					// before the next OnCollisionEnter spawn.
					GameObject temp = Instantiate(RENNETIXResource.Load("Prefabs/Effects/" + LiftEffectName)) as GameObject;
					time = 0.4f;
					if (temp != null)
					{
						// Parenting the effect to this object raises childCount, which blocks
						// OnCollisionStay from spawning another copy.
						temp.transform.SetParent(gameObject.transform);
						temp.transform.position = collision.contacts[0].point;
					}
					else
					{
						Debug.Log("Can not Instantiate LiftEffect in Prefabs/Effects/");
					}
				}
				catch
				{
					Debug.Log("Creat LiftEffect error");
				}

			}
			else if (gameObject.name == "ObstacleRight")
			{
				try
				{
					GameObject temp = Instantiate(RENNETIXResource.Load("Prefabs/Effects/" + RightEffectName)) as GameObject;

					if (temp != null)
					{
						temp.transform.SetParent(gameObject.transform);
						temp.transform.position = collision.contacts[0].point;
					}
					else
					{
						Debug.Log("Can not Instantiate RightEffect in Prefabs/Effects/");
					}
				}
				catch
				{
					Debug.Log("Creat RightEffect error");
				}
			}
		}
	}

	void OnCollisionStay(Collision collision)
	{
		if (LGame.IsStop)
			return;
		// childCount <= 0 limits this to one effect at a time while contact lasts, so a new one
		// appears only after the previous child is gone.
		if (gameObject.name == "ObstacleLift" && gameObject.transform.childCount <= 0)
		{
			try
			{
				GameObject temp = Instantiate(RENNETIXResource.Load("Prefabs/Effects/" + LiftEffectName)) as GameObject;
				time = 0.4f;
				if (temp != null)
				{
					temp.transform.SetParent(gameObject.transform);
					temp.transform.position = collision.contacts[0].point;
				}
				else
				{
					Debug.Log("Can not Instantiate LiftEffect in Prefabs/Effects/");
				}

			}
			catch
			{
				Debug.Log("Creat LiftEffect error");
			}
		}
		else if (gameObject.name == "ObstacleRight" && gameObject.transform.childCount <= 0)
		{
			try
			{
				GameObject temp = Instantiate(RENNETIXResource.Load("Prefabs/Effects/" + RightEffectName)) as GameObject;

				if (temp != null)
				{
					temp.transform.SetParent(gameObject.transform);
					temp.transform.position = collision.contacts[0].point;
				}
				else
				{
					Debug.Log("Can not Instantiate RightEffect in Prefabs/Effects/");
				}

			}
			catch
			{
				Debug.Log("Creat RightEffect error");
			}
		}
	}
}
