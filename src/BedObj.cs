/*
 * Holds a public IsBeTaken flag for bed occupancy; Start and Update do no work.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using Lemon;
using Assets.Scripts.Model.DAL;

public class BedObj : MonoBehaviour {
    public bool IsBeTaken = false;

	void Start () {
	}
	

	void Update () {
        if (LGame.IsStop)
        {
            return;
        }
	}
}
