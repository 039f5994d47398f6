/*
 * Trigger volume that tells each child NPCBorn with an empty npc list to spawn. It fires when a
 * Player-tagged collider whose name lacks "_Goust" enters, or stays inside while InRangeTrigger is
 * set. Each firing starts a cooldown of CoolingTime seconds, counted down in Update, and after
 * LimitEffCount firings the component removes itself.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;

public class NPCBornTrigger : MonoBehaviour {
    public bool InAreaRandomPos = false;
    public float CoolingTime;
    public bool InRangeTrigger = false;
    float CurrentCoolingTime = 0;
    int CurrentTriggerCount = 0;
    //敌人生成次数限制值
    public int LimitEffCount = 1;
    void Start()
    {
        // Makes sure a BoxCollider exists, sets it as a trigger, and moves the object to the
        // ObstacleTrigger layer by casting the GameLevel value.
        BoxCollider bc = GetComponent<BoxCollider>();
        if (bc == null)
        {
            bc = gameObject.AddComponent<BoxCollider>();
        }
        bc.isTrigger = true;
        gameObject.layer = (int)GameLevel.ObstacleTrigger;
    }

    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }
        // The counter keeps falling below zero; any value at or below zero lets the next contact
        // fire.
        CurrentCoolingTime -= Time.deltaTime;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (LGame.IsStop)
        {
            return;
        }
        if (CurrentCoolingTime > 0)
        {
            return;
        }
        if (collider.tag == "Player" && !collider.gameObject.name.Contains("_Goust"))
        {
                Born();
        }
    }

    void OnTriggerStay(Collider other)
    {
	    if (LGame.IsStop)
	    {
		    return;
	    }
	    if (CurrentCoolingTime > 0)
	    {
		    return;
	    }
        if (!InRangeTrigger)
        {
            return;
        }
	    
	    if (other.tag == "Player" && !other.gameObject.name.Contains("_Goust"))
	    {
		    Born();
	    }
    }

    void OnDisable()
    {
        CoolingTime = 0f;
    }

    void Born()
    {
        NPCBorn[] spawners = gameObject.GetComponentsInChildren<NPCBorn>();
        for (int i = 0; i < spawners.Length; i++)
        {
            // Spawners that still hold spawned objects are left alone.
            if (spawners[i].npc == null || spawners[i].npc.Count == 0)
            {
                spawners[i].canCreate = true;
            }
        }
        CurrentCoolingTime = CoolingTime;
        CurrentTriggerCount++;
        if (CurrentTriggerCount >= LimitEffCount)
        {
            // Only this component is destroyed, so the collider and child spawners remain; with
            // LimitEffCount 1, the first firing removes it.
            Destroy(this);
        }
    }

}
