/*
 * Stops this object's collider from colliding with NPCs and, when it is a character part, with
 * players whose IgnoreCharColliderLastTime is above zero. Each Update scans the tagged objects,
 * calls Physics.IgnoreCollision once per object and records it in charList. Players whose time has
 * run out get collisions restored and are removed from the list.
 */
using Assets.Scripts.Model.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerStopCtr : MonoBehaviour
{
    private Collider myCollider;
    private List<GameObject> charList = new List<GameObject>();
    public bool isCharPart = false;     //是否为角色部件
    void Start()
    {
        myCollider = GetComponent<Collider>();
        // Sets a fixed layer on start, replacing any layer set in the scene.
        gameObject.layer = 24;
    }

    // Update is called once per frame
    void Update()
    {
        if (LGame.IsStop)
            return;

        if (myCollider == null)
            return;
        GameObject[] npcs = GameObject.FindGameObjectsWithTag("NPC");
        for (int i = 0; i < npcs.Length; i++)
        {
            // NPCs whose name contains _Caster keep colliding with this object.
            if (npcs[i].name.Contains("_Caster")) continue;
            GameObject go = npcs[i];
            // charList makes sure each object's collision is ignored only once.
            if (charList.Contains(go))
                continue;
            charList.Add(go);

            Collider otherCollider = go.GetComponent<Collider>();
            if (otherCollider == null)
                continue;
            Physics.IgnoreCollision(myCollider, otherCollider);
        }
        //是角色部件
        if (isCharPart)
        {
            GameObject[] chararry = GameObject.FindGameObjectsWithTag("Player");
            for (int i = 0; i < chararry.Length; i++)
            {
                if (chararry[i].GetComponent<CharCtr>().IgnoreCharColliderLastTime > 0)
                {
                    if (charList.Contains(chararry[i]))
                        continue;
                    charList.Add(chararry[i]);

                    Collider otherCollider = chararry[i].GetComponent<Collider>();
                    if (otherCollider == null)
                        continue;
                    Physics.IgnoreCollision(myCollider, otherCollider);
                }
                else            //只有是角色，角色才能不受阻拦
                {
                    // Restores collision every frame while the time is zero or below. Dropping the
                    // player from charList lets its collision be ignored again once its time
                    // rises.
                    Physics.IgnoreCollision(myCollider, chararry[i].GetComponent<Collider>(), false);
                    if (charList.Contains(chararry[i]))
                        charList.Remove(chararry[i]);
                }
            }
        }
        // Inactive objects are dropped from the list so they are processed again if they become
        // active.
        var negativeCollider = charList.Where(c => c != null && !c.activeSelf).ToList();
        for (int i = 0; i < negativeCollider.Count; i++)
        {
            charList.Remove(negativeCollider[i]);
        }
    }
}
